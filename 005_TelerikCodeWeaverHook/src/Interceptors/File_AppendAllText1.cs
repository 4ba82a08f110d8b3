namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Auto-generated implementation of the File.AppendAllText method.
    /// DO NOT modify this code manually as it might damage the assembly.
    /// </summary>
    /// <returns>The untouched implementation of this method.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_AppendAllText1
    {
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static ActionEx2<System.String,
                       System.String> wrapper;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static ActionEx2<System.String,
                       System.String> injectedAction;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static MethodInfo methodInfo;
        static File_AppendAllText1()
        {
            // The two-string parameter list chooses the overload without an encoding.
            methodInfo = typeof(System.IO.File).GetMethod("AppendAllText",
                                                          new Type[] { typeof(System.String), typeof(System.String) });
            // Both delegates start bound to the real method until injectedAction is reassigned.
            injectedAction = wrapper = (ActionEx2<System.String,
            System.String>)Delegate.CreateDelegate(typeof(ActionEx2<System.String,
                                                                    System.String>), methodInfo);
        }
        /// <summary>
        /// Runs the assembled delegate created and renews the linking between
        /// the interceptor and the interceptee.
        /// </summary>
        /// <param name="path">The method parameter.</param>
        /// <param name="contents">The method parameter.</param>
        /// <returns>The untouched implementation of this method.</returns>
        public static void Execute(System.String path, System.String contents)
        {
            // Exactly one of the two delegates runs on each call, depending on whether mocking is
            // active.
            if (Bindings.IsMocked(methodInfo))
            {
                // The arguments are forwarded unchanged to the replacement.
                injectedAction(path, contents);
            } else
            
                wrapper(path, contents);
            
            }

    }
}
