namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Auto-generated implementation of the File.Encrypt method.
    /// DO NOT modify this code manually as it might damage the assembly.
    /// </summary>
    /// <returns>The untouched implementation of this method.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_Encrypt
    {
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static ActionEx2<System.String> wrapper;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static ActionEx2<System.String> injectedAction;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static MethodInfo methodInfo;
        static File_Encrypt()
        {
            // This MethodInfo is the key Bindings uses to decide whether encryption is mocked.
            methodInfo = typeof(System.IO.File).GetMethod("Encrypt",
                                                          new Type[] { typeof(System.String) });
            // Both delegates start bound to the real method until injectedAction is reassigned.
            injectedAction = wrapper = (ActionEx2<System.String>)Delegate.CreateDelegate(typeof(ActionEx2<System.String>), methodInfo);
        }
        /// <summary>
        /// Runs the assembled delegate created and renews the linking between
        /// the interceptor and the interceptee.
        /// </summary>
        /// <param name="path">The method parameter.</param>
        /// <returns>The untouched implementation of this method.</returns>
        public static void Execute(System.String path)
        {
            // When mocking is on, no real encryption happens, because only the replacement runs.
            if (Bindings.IsMocked(methodInfo))
            {
                injectedAction(path);
            } else
            
                wrapper(path);
            
            }

    }
}
