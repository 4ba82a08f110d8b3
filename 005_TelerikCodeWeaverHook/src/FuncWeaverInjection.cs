namespace Telerik.CodeWeaver.Hook
{
    using System.Linq.Expressions;
    using System.ComponentModel;

    #region FuncWeaverInjection<T, TRet>
    
    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an expression whose delegate also receives the T instance, for
            // instance members.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an expression with no instance argument, for static members.
            // Both forms share the same untyped field.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // TargetDelegate is not constrained, so a delegate shape that does not match the
            // target is not caught at compile time.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where the expression's delegate receives T
            // before T1.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with T1 only, and it shares the field with the
            // instance form.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, T2, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="T2">The second method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, T2, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,T2,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, T2, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where T comes before T1 and T2.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, T2, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with no T argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, T2, T3, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="T2">The second method's parameter type.</typeparam>
    /// <typeparam name="T3">The third method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, T2, T3, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,T2,T3,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where T comes before the three parameters.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, T2, T3, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with no T argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, T2, T3, T4, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="T2">The second method's parameter type.</typeparam>
    /// <typeparam name="T3">The third method's parameter type.</typeparam>
    /// <typeparam name="T4">The fourth method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, T2, T3, T4, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,T2,T3,T4,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where T comes before the four parameters.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with no T argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, T2, T3, T4, T5, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="T2">The second method's parameter type.</typeparam>
    /// <typeparam name="T3">The third method's parameter type.</typeparam>
    /// <typeparam name="T4">The fourth method's parameter type.</typeparam>
    /// <typeparam name="T5">The fifth method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, T2, T3, T4, T5, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,T2,T3,T4,T5,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where T comes before the five parameters.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, T5, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with no T argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, T2, T3, T4, T5, T6, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="T2">The second method's parameter type.</typeparam>
    /// <typeparam name="T3">The third method's parameter type.</typeparam>
    /// <typeparam name="T4">The fourth method's parameter type.</typeparam>
    /// <typeparam name="T5">The fifth method's parameter type.</typeparam>
    /// <typeparam name="T6">The sixth method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, T2, T3, T4, T5, T6, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,T2,T3,T4,T5,T6,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where T comes before the six parameters.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, T5, T6, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with no T argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="T2">The second method's parameter type.</typeparam>
    /// <typeparam name="T3">The third method's parameter type.</typeparam>
    /// <typeparam name="T4">The fourth method's parameter type.</typeparam>
    /// <typeparam name="T5">The fifth method's parameter type.</typeparam>
    /// <typeparam name="T6">The sixth method's parameter type.</typeparam>
    /// <typeparam name="T7">The seventh method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,T2,T3,T4,T5,T6,T7,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where T comes before the seven parameters.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with no T argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="T2">The second method's parameter type.</typeparam>
    /// <typeparam name="T3">The third method's parameter type.</typeparam>
    /// <typeparam name="T4">The fourth method's parameter type.</typeparam>
    /// <typeparam name="T5">The fifth method's parameter type.</typeparam>
    /// <typeparam name="T6">The sixth method's parameter type.</typeparam>
    /// <typeparam name="T7">The seventh method's parameter type.</typeparam>
    /// <typeparam name="T8">The eighth method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,T2,T3,T4,T5,T6,T7,T8,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where T comes before the eight parameters.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with no T argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion

    #region FuncWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>

    /// <summary>
    /// Represents a strongly-typed object through which methods body can be injected.
    /// Do not use this class directly.
    /// </summary>
    /// <typeparam name="T">Declaring type of the methods to change's body.</typeparam>
    /// <typeparam name="T1">The first method's parameter type.</typeparam>
    /// <typeparam name="T2">The second method's parameter type.</typeparam>
    /// <typeparam name="T3">The third method's parameter type.</typeparam>
    /// <typeparam name="T4">The fourth method's parameter type.</typeparam>
    /// <typeparam name="T5">The fifth method's parameter type.</typeparam>
    /// <typeparam name="T6">The sixth method's parameter type.</typeparam>
    /// <typeparam name="T7">The seventh method's parameter type.</typeparam>
    /// <typeparam name="T8">The eighth method's parameter type.</typeparam>
    /// <typeparam name="T9">The ninth method's parameter type.</typeparam>
    /// <typeparam name="TRet">Return value of the method or constructor that is beeing replaced.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet> : WeaverInjectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuncWeaverInjection&lt;T,T1,T2,T3,T4,T5,T6,T7,T8,T9,TRet&gt;"/> class.
        /// </summary>
        internal FuncWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes an instance form, where T comes before the nine parameters.
            this.expr = expr;
        }

        internal FuncWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>> expr, InjectionType injectionType) : base(injectionType)
        {
            // This overload takes a static form with no T argument.
            this.expr = expr;
        }

        /// <summary>
        /// Defines the method body that will execute instead of the original one.
        /// </summary>
        /// <param name="targetDelegate">The delegate that will replace the original method's body.</param>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            // No compile-time check ties TargetDelegate to the target's signature.
            this.InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
    #endregion
}
