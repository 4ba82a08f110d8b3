namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Auto-generated implementation of the File.AppendText method.
    /// DO NOT modify this code manually as it might damage the assembly.
    /// </summary>
    /// <returns>The untouched implementation of this method.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_AppendText
    {
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static FuncEx<System.String,
                             System.IO.StreamWriter> wrapper;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static FuncEx<System.String,
                             System.IO.StreamWriter> injectedAction;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static MethodInfo methodInfo;
        static File_AppendText()
        {
            // The single string parameter chooses the AppendText overload that takes only a path.
            methodInfo = typeof(System.IO.File).GetMethod("AppendText",
                                                          new Type[] { typeof(System.String) });
            // Both delegates start bound to the real method until injectedAction is reassigned.
            injectedAction = wrapper = (FuncEx<System.String,
            System.IO.StreamWriter>)Delegate.CreateDelegate(typeof(FuncEx<System.String,
                                                                          System.IO.StreamWriter>), methodInfo);
        }
        /// <summary>
        /// Runs the assembled delegate created and renews the linking between
        /// the interceptor and the interceptee.
        /// </summary>
        /// <param name="path">The method parameter.</param>
        /// <returns>The untouched implementation of this method.</returns>
        public static System.IO.StreamWriter Execute(System.String path)
        {
            // When mocking is on, the writer returned comes only from the replacement, which may
            // return any writer or null.
            if (Bindings.IsMocked(methodInfo))
            {
                return injectedAction(path);
            }
            // When mocking is off, the real call opens the file and the caller owns the returned
            // writer.
            return wrapper(path);
        }
    }
}
