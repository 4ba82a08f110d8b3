namespace Telerik.CodeWeaver.Hook
{
    using System.Linq.Expressions;
    using System.ComponentModel;

    #region GetterFlowCtrlWeaverInjection<T, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class GetterFlowCtrlWeaverInjection<T, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetterFlowCtrlWeaverInjection&lt;T,TRet&gt;"/> class.
        /// </summary>
        internal GetterFlowCtrlWeaverInjection(Expression<FuncEx<T, TRet>> expr, InjectionType injectionType, FlowControl flowControl) : base(injectionType)
        {
            this.expr = expr;
            // The flow control is stored so that Inject can decide, on each call, whether the
            // original getter body still runs.
            this.flowControl = flowControl;
        }

        internal GetterFlowCtrlWeaverInjection(Expression<FuncEx<TRet>> expr, InjectionType injectionType, FlowControl flowControl) : base(injectionType)
        {
            this.expr = expr;
            // The static form stores the same flow control as the instance form.
            this.flowControl = flowControl;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="injectedAction">The action that will replace the original method's body.</param>
        public void Inject(FuncEx<TRet> injectedAction)
        {
            // The caller's parameterless function is adapted to the prologue shape. The instance
            // and the out flag are supplied by the hook, and the instance is ignored.
            InjectPrologueFunc<T, TRet> injectedActionWrapper = (T t, out bool skipOldMethodBody) =>
            {
                // The field is read when the getter runs, not when Inject is called. Only
                // ExecuteAndStop skips the original body; every other value lets it run after the
                // injected code.
                skipOldMethodBody = this.flowControl == FlowControl.ExecuteAndStop;
                // Even when the original body is not skipped, the value returned here is still
                // produced on every call.
                return injectedAction();
            };

            // The wrapping lambda captures this instance, so the binder stays reachable for as
            // long as the injection is registered.
            this.InjectDelegateInternal<T, InjectPrologueFunc<T, TRet>>(injectedActionWrapper);
        }
    }
    #endregion
}
