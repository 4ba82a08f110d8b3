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
    public static class File_AppendAllText0
    {
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static ActionEx2<System.String,
                       System.String,
                       System.Text.Encoding> wrapper;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static ActionEx2<System.String,
                       System.String,
                       System.Text.Encoding> injectedAction;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static MethodInfo methodInfo;
        static File_AppendAllText0()
        {
            // The exact parameter types choose the overload with an Encoding argument, and the
            // same MethodInfo identifies this overload in Bindings.
            methodInfo = typeof(System.IO.File).GetMethod("AppendAllText",
                                                          new Type[] { typeof(System.String), typeof(System.String), typeof(System.Text.Encoding) });
            // Both delegates start bound to the real method, so calls pass through until a
            // replacement is assigned to injectedAction.
            injectedAction = wrapper = (ActionEx2<System.String,
            System.String,
            System.Text.Encoding>)Delegate.CreateDelegate(typeof(ActionEx2<System.String,
                                                                    System.String,
                                                                    System.Text.Encoding>), methodInfo);
        }
        /// <summary>
        /// Runs the assembled delegate created and renews the linking between
        /// the interceptor and the interceptee.
        /// </summary>
        /// <param name="path">The method parameter.</param>
        /// <param name="contents">The method parameter.</param>
        /// <param name="encoding">The method parameter.</param>
        /// <returns>The untouched implementation of this method.</returns>
        public static void Execute(System.String path, System.String contents, System.Text.Encoding encoding)
        {
            // Whether the call is mocked is decided per call; only injectedAction runs when it is
            // mocked, and only the real call runs otherwise.
            if (Bindings.IsMocked(methodInfo))
            {
                // The arguments are forwarded unchanged, including a null encoding.
                injectedAction(path, contents, encoding);
            } else
            
                wrapper(path, contents, encoding);
            
            }

    }
}
