/*
 * Eight sealed classes, for targets with none to seven arguments besides an instance of type T,
 * register code that runs with a method's return value. Each stores an expression, either an
 * InputInjectFunc that includes T or a FuncEx without it, in the inherited expr field, and passes
 * the InjectionType to WeaverInjectionBase. Inject adapts a FuncEpilogue, which sees only the
 * arguments and the return value, into an InjectEpilogueFunc that also accepts the instance, then
 * registers it through the inherited InjectDelegateInternal. InjectDelegate skips that adaptation
 * and registers any delegate the caller supplies.
 */
using System.ComponentModel;
using System.Linq.Expressions;

namespace Telerik.CodeWeaver.Hook
{
    /// <summary>
    /// Epilogue for a target with no arguments. Its adapter takes (T t, TRet returnValue); in every
    /// other class here the arguments come before t.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncEpilogueWeaverInjection<T, TRet> : WeaverInjectionBase
    {
        internal FuncEpilogueWeaverInjection(Expression<InputInjectFunc<T, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        /// <summary>
        /// This overload takes a FuncEx that has no T parameter, while the one above takes an
        /// expression that includes the instance; either kind is kept in expr.
        /// </summary>
        internal FuncEpilogueWeaverInjection(Expression<FuncEx<TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(FuncEpilogue<TRet> injectedAction)
        {
            // The lambda ignores the instance t and forwards only returnValue; whatever
            // injectedAction returns becomes the adapter's result.
            var injectedFunction = new InjectEpilogueFunc<T, TRet>((T t, TRet returnValue) =>
            {
                return injectedAction(returnValue);
            });

            InjectDelegateInternal<T, InjectEpilogueFunc<T, TRet>>(injectedFunction);
        }

        /// <summary>
        /// TargetDelegate has no constraint, so any type compiles here; whether it fits the target
        /// is decided only inside InjectDelegateInternal.
        /// </summary>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Epilogue for a target with one argument. The adapter takes t1 first, then the instance t and
    /// the return value, the order that every class with arguments uses.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncEpilogueWeaverInjection<T, T1, TRet> : WeaverInjectionBase
    {
        internal FuncEpilogueWeaverInjection(Expression<InputInjectFunc<T, T1, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal FuncEpilogueWeaverInjection(Expression<FuncEx<T1, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(FuncEpilogue<T1, TRet> injectedAction)
        {
            // Only t1 and returnValue reach injectedAction, so the epilogue can read the argument
            // but not the instance.
            var injectedFunction = new InjectEpilogueFunc<T, T1, TRet>((T1 t1, T t, TRet returnValue) =>
            {
                return injectedAction(t1, returnValue);
            });

            InjectDelegateInternal<T, InjectEpilogueFunc<T, T1, TRet>>(injectedFunction);
        }

        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Epilogue for targets with two arguments, T1 and T2.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncEpilogueWeaverInjection<T, T1, T2, TRet> : WeaverInjectionBase
    {
        internal FuncEpilogueWeaverInjection(Expression<InputInjectFunc<T, T1, T2, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal FuncEpilogueWeaverInjection(Expression<FuncEx<T1, T2, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(FuncEpilogue<T1, T2, TRet> injectedAction)
        {
            // Example of the reordering: a call with arguments a and b on instance x that returns
            // r invokes the adapter as (a, b, x, r), which calls injectedAction(a, b, r).
            var injectedFunction = new InjectEpilogueFunc<T, T1, T2, TRet>((T1 t1, T2 t2, T t, TRet returnValue) =>
            {
                return injectedAction(t1, t2, returnValue);
            });

            InjectDelegateInternal<T, InjectEpilogueFunc<T, T1, T2, TRet>>(injectedFunction);
        }

        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Epilogue for targets with three arguments; its FuncEpilogue takes T1, T2, T3 and TRet.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncEpilogueWeaverInjection<T, T1, T2, T3, TRet> : WeaverInjectionBase
    {
        internal FuncEpilogueWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal FuncEpilogueWeaverInjection(Expression<FuncEx<T1, T2, T3, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(FuncEpilogue<T1, T2, T3, TRet> injectedAction)
        {
            var injectedFunction = new InjectEpilogueFunc<T, T1, T2, T3, TRet>((T1 t1, T2 t2, T3 t3, T t, TRet returnValue) =>
            {
                return injectedAction(t1, t2, t3, returnValue);
            });

            // The first type argument T is passed to InjectDelegateInternal alongside the
            // adapter's own delegate type, as in each class here.
            InjectDelegateInternal<T, InjectEpilogueFunc<T, T1, T2, T3, TRet>>(injectedFunction);
        }

        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Epilogue for targets with four arguments, T1 to T4.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncEpilogueWeaverInjection<T, T1, T2, T3, T4, TRet> : WeaverInjectionBase
    {
        internal FuncEpilogueWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal FuncEpilogueWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(FuncEpilogue<T1, T2, T3, T4, TRet> injectedAction)
        {
            var injectedFunction = new InjectEpilogueFunc<T, T1, T2, T3, T4, TRet>((T1 t1, T2 t2, T3 t3, T4 t4, T t, TRet returnValue) =>
            {
                return injectedAction(t1, t2, t3, t4, returnValue);
            });

            // Inject returns nothing, so the caller gets no handle from this registration, unlike
            // StartReplace in the binders.
            InjectDelegateInternal<T, InjectEpilogueFunc<T, T1, T2, T3, T4, TRet>>(injectedFunction);
        }

        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Epilogue for targets with five arguments after the instance.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncEpilogueWeaverInjection<T, T1, T2, T3, T4, T5, TRet> : WeaverInjectionBase
    {
        internal FuncEpilogueWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal FuncEpilogueWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, T5, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(FuncEpilogue<T1, T2, T3, T4, T5, TRet> injectedAction)
        {
            // The adapter's parameter list is five arguments, then t, then returnValue, and must
            // stay in that order to match InjectEpilogueFunc.
            var injectedFunction = new InjectEpilogueFunc<T, T1, T2, T3, T4, T5, TRet>((T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T t, TRet returnValue) =>
            {
                return injectedAction(t1, t2, t3, t4, t5, returnValue);
            });

            InjectDelegateInternal<T, InjectEpilogueFunc<T, T1, T2, T3, T4, T5, TRet>>(injectedFunction);
        }

        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Epilogue for targets with six arguments, T1 to T6.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncEpilogueWeaverInjection<T, T1, T2, T3, T4, T5, T6, TRet> : WeaverInjectionBase
    {
        internal FuncEpilogueWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal FuncEpilogueWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, T5, T6, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(FuncEpilogue<T1, T2, T3, T4, T5, T6, TRet> injectedAction)
        {
            var injectedFunction = new InjectEpilogueFunc<T, T1, T2, T3, T4, T5, T6, TRet>((T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T t, TRet returnValue) =>
            {
                return injectedAction(t1, t2, t3, t4, t5, t6, returnValue);
            });

            InjectDelegateInternal<T, InjectEpilogueFunc<T, T1, T2, T3, T4, T5, T6, TRet>>(injectedFunction);
        }

        /// <summary>
        /// A delegate passed here is registered as is, without the instance-dropping wrapper that
        /// Inject builds.
        /// </summary>
        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Epilogue for the largest arity here, seven arguments T1 to T7.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncEpilogueWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, TRet> : WeaverInjectionBase
    {
        internal FuncEpilogueWeaverInjection(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal FuncEpilogueWeaverInjection(Expression<FuncEx<T1, T2, T3, T4, T5, T6, T7, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(FuncEpilogue<T1, T2, T3, T4, T5, T6, T7, TRet> injectedAction)
        {
            var injectedFunction = new InjectEpilogueFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet>((T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T t, TRet returnValue) =>
            {
                // All seven arguments and the return value are forwarded in their original order,
                // and t is left out.
                return injectedAction(t1, t2, t3, t4, t5, t6, t7, returnValue);
            });

            InjectDelegateInternal<T, InjectEpilogueFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet>>(injectedFunction);
        }

        public void InjectDelegate<TargetDelegate>(TargetDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TargetDelegate>(targetDelegate);
        }
    }
}
