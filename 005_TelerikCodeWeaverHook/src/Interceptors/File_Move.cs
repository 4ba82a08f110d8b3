namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Redirects a <see cref="System.IO.File.Move(string, string) "/> call with concrete implementation
    /// when the hook is injected.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class File_Move
    {
        /// <summary>
        /// A delegate to the Move method
        /// </summary>
        public static ActionEx2<string, string> wrapper = 
            typeof(File).GetMethod("Move", new Type[] { typeof(string), typeof(string) })
                .CreateDelegate(typeof(ActionEx2<string, string>)) as ActionEx2<string, string>;

        /// <summary>
        /// A method to replace the Move method with.
        /// </summary>
        public static ActionEx2<string, string> injectedAction = wrapper;

        /// <summary>
        /// The intercepted method.
        /// </summary>
        public static MethodInfo methodInfo = typeof(File).GetMethod("Move",
            new Type[] { typeof(string), typeof(string) });

        /// <summary>
        /// Executes our implementation of the <see cref="System.IO.File.Move(string, string) "/> method
        /// </summary>
        public static void Execute(string sourceFileName, string destFileName)
        {
            // The check comes before anything touches the file system. A mocked Move reaches
            // File.Move only while injectedAction is still wrapper.
            if (Bindings.IsMocked(methodInfo))
            {
                // The arguments keep their order, source first and destination second, for both
                // delegates.
                injectedAction(sourceFileName, destFileName);
                // Without this return the real File.Move would also run after the replacement, so
                // a mocked move would still change the file system.
                return;
            }

            // Unmocked calls always go to the real Move.
            wrapper(sourceFileName, destFileName);
        }
    }
}
