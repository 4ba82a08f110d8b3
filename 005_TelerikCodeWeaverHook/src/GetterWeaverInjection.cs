using System.Linq.Expressions;
using System.ComponentModel;

namespace Telerik.CodeWeaver.Hook
{
    #region GetterWeaverInjection<T, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class GetterWeaverInjection<T, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetterWeaverInjection&lt;T,TRet&gt;"/> class.
        /// </summary>
        internal GetterWeaverInjection(Expression<FuncEx<T, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance getter, whose expression receives the T instance.
            this.expr = expr;
        }

        internal GetterWeaverInjection(Expression<FuncEx<TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static getter with no instance argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="injectedAction">The action that will replace the original method's body.</param>
        public void InjectDelegate(InjectPrologueFunc<T, TRet> injectedAction)
        {
            // The caller's prologue sets the out flag itself, unlike the flow-control variant,
            // which derives it.
            this.InjectDelegateInternal<T, InjectPrologueFunc<T, TRet>>(injectedAction);
        }
    }
    #endregion
}
