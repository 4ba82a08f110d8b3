namespace Telerik.CodeWeaver.Hook
{
    using System;
    using System.Linq.Expressions;
    using System.ComponentModel;

    /// <summary>
    /// Represents an object through which a method's body can be replaced.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the method to replace.</typeparam>
    /// <typeparam name="T1">First argument type of the method to replace.</typeparam>
    /// <typeparam name="T2">Second argument type of the method to replace.</typeparam>
    /// <typeparam name="T3">Third argument type of the method to replace.</typeparam>
    /// <typeparam name="T4">Fourth argument type of the method to replace.</typeparam>
    /// <typeparam name="T5">Fifth argument type of the method to replace.</typeparam>
    /// <typeparam name="T6">Sixth argument type of the method to replace.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncStaticBinder<T, T1, T2, T3, T4, T5, T6, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// The type into which the weavers are located.
        /// </summary>
        private Type type;

        /// <summary>
        /// Initializes a new instance of the <see cref="FuncStaticBinder&lt;T,T1,T2,T3,T4,T5,T6,TRet&gt;"/> class.
        /// </summary>
        internal FuncStaticBinder(Expression<FuncEx<T1, T2, T3, T4, T5, T6, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            // Only the expression is kept here; it is compiled later in StartReplace, so a
            // malformed expression fails at that call rather than at construction.
            this.expr = expr;
            this.flowControl = flowControl;
            // With this overload the interceptor is bound to the declaring type T itself; the
            // other overload lets the caller name a different type.
            this.type = typeof (T);
        }

        internal FuncStaticBinder(Expression<FuncEx<T1, T2, T3, T4, T5, T6, TRet>> expr, InjectionType injectionType, FlowControl flowControl, Type type)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
            // The caller supplies the type used for the binding, which need not be T; T still
            // types the InjectInterceptorInternal call in StartReplace.
            this.type = type;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="injectedAction">The action that will replace the original method's body.</param>
        public object StartReplace(FuncEx<T1, T2, T3, T4, T5, T6, TRet> injectedAction)
        {
            // The field holds the expression untyped, so it is cast back to the exact delegate
            // shape given to the constructor. Both constructors store that shape, so the cast does
            // not yield null in practice.
            var expr = this.expr as Expression<FuncEx<T1, T2, T3, T4, T5, T6, TRet>>;
            // Compiling the expression yields a callable delegate for the original call. It is
            // handed over with the replacement so the interceptor can reach the untouched
            // behaviour. Each StartReplace call compiles the expression again.
            var original = expr.Compile();
            // The returned object comes from the base class and is passed through unchanged;
            // callers hold on to it for the lifetime of the replacement.
            return this.InjectInterceptorInternal<T, FuncEx<T1, T2, T3, T4, T5, T6, TRet>>(original, injectedAction, this.type);
        }
    }

    /// <summary>
    /// Represents an object through which a method's body can be replaced.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the method to replace.</typeparam>
    /// <typeparam name="T1">First argument type of the method to replace.</typeparam>
    /// <typeparam name="T2">Second argument type of the method to replace.</typeparam>
    /// <typeparam name="T3">Third argument type of the method to replace.</typeparam>
    /// <typeparam name="T4">Fourth argument type of the method to replace.</typeparam>
    /// <typeparam name="T5">Fifth argument type of the method to replace.</typeparam>
    /// <typeparam name="T6">Sixth argument type of the method to replace.</typeparam>
    /// <typeparam name="T7">Seventh argument type of the method to replace.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncStaticBinder<T, T1, T2, T3, T4, T5, T6, T7, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// The type into which the weavers are located.
        /// </summary>
        private Type type;

        /// <summary>
        /// Initializes a new instance of the <see cref="FuncStaticBinder&lt;T,T1,T2,T3,T4,T5,T6,T7,TRet&gt;"/> class.
        /// </summary>
        internal FuncStaticBinder(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
            // Without an explicit type the binding is made against the declaring type T.
            this.type = typeof (T);
        }

        internal FuncStaticBinder(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, TRet>> expr, InjectionType injectionType, FlowControl flowControl, Type type)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
            // An explicit type overrides T as the binding target, while T still types the
            // injection call.
            this.type = type;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="injectedAction">The action that will replace the original method's body.</param>
        public object StartReplace(FuncEx<T1, T2, T3, T4, T5, T6, T7, TRet> injectedAction)
        {
            // The cast restores the seven-argument expression type stored by either constructor.
            var expr = this.expr as Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, TRet>>;
            // The compiled original goes to the interceptor alongside the replacement, and it is
            // compiled again on every call.
            var original = expr.Compile();
            return this.InjectInterceptorInternal<T, FuncEx<T1, T2, T3, T4, T5, T6, T7, TRet>>(original, injectedAction, this.type);
        }
    }

    /// <summary>
    /// Represents an object through which a method's body can be replaced.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the method to replace.</typeparam>
    /// <typeparam name="T1">First argument type of the method to replace.</typeparam>
    /// <typeparam name="T2">Second argument type of the method to replace.</typeparam>
    /// <typeparam name="T3">Third argument type of the method to replace.</typeparam>
    /// <typeparam name="T4">Fourth argument type of the method to replace.</typeparam>
    /// <typeparam name="T5">Fifth argument type of the method to replace.</typeparam>
    /// <typeparam name="T6">Sixth argument type of the method to replace.</typeparam>
    /// <typeparam name="T7">Seventh argument type of the method to replace.</typeparam>
    /// <typeparam name="T8">Eighth argument type of the method to replace.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncStaticBinder<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// The type into which the weavers are located.
        /// </summary>
        private Type type;

        /// <summary>
        /// Initializes a new instance of the <see cref="FuncStaticBinder&lt;T,T1,T2,T3,T4,T5,T6,T7,T8,TRet&gt;"/> class.
        /// </summary>
        internal FuncStaticBinder(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
            // Without an explicit type the binding is made against the declaring type T.
            this.type = typeof (T);
        }

        internal FuncStaticBinder(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, TRet>> expr, InjectionType injectionType, FlowControl flowControl, Type type)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
            // An explicit type overrides T as the binding target, while T still types the
            // injection call.
            this.type = type;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="injectedAction">The action that will replace the original method's body.</param>
        public object StartReplace(FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, TRet> injectedAction)
        {
            // The cast restores the eight-argument expression type stored by either constructor.
            var expr = this.expr as Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, TRet>>;
            // The compiled original goes to the interceptor alongside the replacement, and it is
            // compiled again on every call.
            var original = expr.Compile();
            return this.InjectInterceptorInternal<T, FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, TRet>>(original, injectedAction, this.type);
        }
    }

    /// <summary>
    /// Represents an object through which a method's body can be replaced.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the method to replace.</typeparam>
    /// <typeparam name="T1">First argument type of the method to replace.</typeparam>
    /// <typeparam name="T2">Second argument type of the method to replace.</typeparam>
    /// <typeparam name="T3">Third argument type of the method to replace.</typeparam>
    /// <typeparam name="T4">Fourth argument type of the method to replace.</typeparam>
    /// <typeparam name="T5">Fifth argument type of the method to replace.</typeparam>
    /// <typeparam name="T6">Sixth argument type of the method to replace.</typeparam>
    /// <typeparam name="T7">Seventh argument type of the method to replace.</typeparam>
    /// <typeparam name="T8">Eighth argument type of the method to replace.</typeparam>
    /// <typeparam name="T9">Ninth argument type of the method to replace.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncStaticBinder<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// The type into which the weavers are located.
        /// </summary>
        private Type type;

        /// <summary>
        /// Initializes a new instance of the <see cref="FuncStaticBinder&lt;T,T1,T2,T3,T4,T5,T6,T7,T8,T9,TRet&gt;"/> class.
        /// </summary>
        internal FuncStaticBinder(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
            // Without an explicit type the binding is made against the declaring type T.
            this.type = typeof (T);
        }

        internal FuncStaticBinder(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>> expr, InjectionType injectionType, FlowControl flowControl, Type type)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
            // An explicit type overrides T as the binding target, while T still types the
            // injection call.
            this.type = type;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="injectedAction">The action that will replace the original method's body.</param>
        public object StartReplace(FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet> injectedAction)
        {
            // The cast restores the nine-argument expression type stored by either constructor.
            var expr = this.expr as Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>>;
            // The compiled original goes to the interceptor alongside the replacement, and it is
            // compiled again on every call.
            var original = expr.Compile();
            return this.InjectInterceptorInternal<T, FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>>(original, injectedAction, this.type);
        }
    }
}
