namespace Telerik.CodeWeaver.Hook
{
    using System.Linq.Expressions;
    using System.ComponentModel;

    /// <summary>
    /// Represents an object through which a method's body can be replaced.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the getter to replace.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class GetterStaticBinder<T, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetterStaticBinder&lt;T,TRet&gt;"/> class.
        /// </summary>
        internal GetterStaticBinder(Expression<FuncEx<TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            // This binder only accepts a static, parameterless getter expression; there is no
            // instance form.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="injectedAction">The action that will replace the original method's body.</param>
        public object StartReplace(FuncEx<TRet> injectedAction)
        {
            // The cast restores the expression type stored by the constructor.
            var expr = this.expr as Expression<FuncEx<TRet>>;
            // The compiled getter is passed to the interceptor as the original implementation. No
            // type is passed, so the binding uses T.
            var original = expr.Compile();
            return this.InjectInterceptorInternal<T, FuncEx<TRet>>(original, injectedAction);
        }
    }
}
