namespace Telerik.CodeWeaver.Hook.Interceptors
{
    using System;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Auto-generated implementation of the DateTime.Now property.
    /// DO NOT modify this code manually as it might damage the assembly.
    /// </summary>
    /// <returns>The untouched implementation of this method.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DateTime_Now
    {
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        internal static FuncEx<System.DateTime>
        wrapper;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        internal static FuncEx<System.DateTime>
        injectedAction;
        /// <summary>
        /// Don't use this data member.
        /// </summary>
        internal static MethodInfo methodInfo;
        static DateTime_Now()
        {
            // This MethodInfo is the key that Bindings.IsMocked looks up, so it must be the same
            // getter object that mocking registers.
            methodInfo = typeof(DateTime).GetProperty("Now").GetGetMethod();
            // Both fields start at the real getter, so a call still returns the actual time before
            // any injection is installed. The property is looked up again instead of reusing
            // methodInfo.
            injectedAction = wrapper = (FuncEx<System.DateTime>)Delegate.CreateDelegate(typeof(FuncEx<System.DateTime>), typeof(DateTime).GetProperty("Now").GetGetMethod());
        }
        /// <summary>
        /// Runs the assembled delegate created and renews the linking between
        /// the interceptor and the interceptee.
        /// </summary>
        /// <returns>The untouched implementation of this method.</returns>
        public static System.DateTime Execute()
        {
            // The mocked check is made on every call, so switching mocking off restores the real
            // time even if injectedAction was replaced.
            if (Bindings.IsMocked(methodInfo))
            {
                // When mocking is on, the getter result comes entirely from the injected delegate.
                return injectedAction();
            }
            // When mocking is off, the real getter is called directly, bypassing injectedAction.
            return wrapper();
        }
    }
}
