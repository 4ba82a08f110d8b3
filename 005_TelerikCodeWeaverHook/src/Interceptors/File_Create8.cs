namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Auto-generated implementation of the File.Create method.
    /// DO NOT modify this code manually as it might damage the assembly.
    /// </summary>
    /// <returns>The untouched implementation of this method.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_Create8
    {
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static FuncEx<System.String,
                             System.Int32,
                             System.IO.FileStream> wrapper;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static FuncEx<System.String,
                             System.Int32,
                             System.IO.FileStream> injectedAction;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        public static MethodInfo methodInfo;
        static File_Create8()
        {
            // The parameters (string, int) choose the Create overload with a buffer size.
            methodInfo = typeof(System.IO.File).GetMethod("Create",
                                                          new Type[] { typeof(System.String), typeof(System.Int32) });
            // Both delegates start bound to the real method until injectedAction is reassigned.
            injectedAction = wrapper = (FuncEx<System.String,
            System.Int32,
            System.IO.FileStream>)Delegate.CreateDelegate(typeof(FuncEx<System.String,
                                                                        System.Int32,
                                                                        System.IO.FileStream>), methodInfo);
        }
        /// <summary>
        /// Runs the assembled delegate created and renews the linking between
        /// the interceptor and the interceptee.
        /// </summary>
        /// <param name="path">The method parameter.</param>
        /// <param name="bufferSize">The method parameter.</param>
        /// <returns>The untouched implementation of this method.</returns>
        public static System.IO.FileStream Execute(System.String path, System.Int32 bufferSize)
        {
            // When mocking is on, the stream comes only from the replacement.
            if (Bindings.IsMocked(methodInfo))
            {
                return injectedAction(path, bufferSize);
            }
            // When mocking is off, the real call runs and the caller must dispose the returned
            // stream.
            return wrapper(path, bufferSize);
        }
    }
}
