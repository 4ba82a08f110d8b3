/*
 * Ten sealed binder classes, one for each count of extra parameters from none to nine, each hold
 * an expression over a target of type T that returns TRet. A binder is built internally with an
 * InjectionType, which is passed to the WeaverInjectionBase constructor, and with a FlowControl
 * that defaults to ExecuteAndStop when none is given. StartReplace is the one public step. It
 * compiles the stored expression into a delegate and hands it, with the caller's replacement of
 * the same delegate type, to the inherited InjectInterceptorInternal, then returns whatever object
 * that call produces.
 */
using System.Linq.Expressions;
using System.ComponentModel;

namespace Telerik.CodeWeaver.Hook
{
    /// <summary>
    /// Binder for a target that takes only the instance T. The replacement given to StartReplace
    /// has the same InputInjectFunc&lt;T, TRet&gt; shape as the stored expression.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        /// <summary>
        /// Used when no flow control is chosen: flowControl is fixed to ExecuteAndStop, while the
        /// three-argument overload above stores whatever the caller passes.
        /// </summary>
        internal FuncBinder(Expression<InputInjectFunc<T, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, TRet> injectedAction)
        {
            // Both constructors store an expression of exactly this type, so the as-cast gets it
            // back; a null expr would make Compile throw. The expression is compiled again on
            // every StartReplace call, not cached.
            var targetDelegate = (expr as Expression<InputInjectFunc<T, TRet>>).Compile();

            return InjectInterceptorInternal<T, InputInjectFunc<T, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for a target with one argument T1 besides the instance T. Its replacement delegate
    /// must match InputInjectFunc&lt;T, T1, TRet&gt;.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        internal FuncBinder(Expression<InputInjectFunc<T, T1, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, TRet> injectedAction)
        {
            // T is passed to InjectInterceptorInternal separately from the full delegate type, and
            // every binder in this file uses the same split.
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, TRet>>).Compile();

            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for targets with two arguments, T1 and T2, after the instance T.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, T2, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, T2, TRet> injectedAction)
        {
            // Compiling turns the stored lambda into a callable delegate of the same type as
            // injectedAction, so target and replacement line up parameter for parameter.
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, T2, TRet>>).Compile();

            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, T2, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for targets with three arguments. Apart from the arity, its constructors and
    /// StartReplace match the other binders in this file.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, T2, T3, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, T2, T3, TRet> injectedAction)
        {
            // If Compile throws, for example on a null expr, the exception reaches the caller,
            // because StartReplace has no handler.
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, T2, T3, TRet>>).Compile();

            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, T2, T3, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for targets with four arguments, T1 to T4, plus the instance T.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, T2, T3, T4, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, T2, T3, T4, TRet> injectedAction)
        {
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, T2, T3, T4, TRet>>).Compile();

            // The object returned by the base call goes back to the caller without any change.
            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, T2, T3, T4, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for targets with five arguments, whose replacement is an InputInjectFunc with seven
    /// type arguments in all.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, T2, T3, T4, T5, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        /// <summary>
        /// flowControl comes from the base class and is set before any StartReplace call can use
        /// it.
        /// </summary>
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, T2, T3, T4, T5, TRet> injectedAction)
        {
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, TRet>>).Compile();

            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, T2, T3, T4, T5, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for targets with six arguments after the instance T.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, T2, T3, T4, T5, T6, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, T2, T3, T4, T5, T6, TRet> injectedAction)
        {
            // The delegate type in the cast, in Compile's result and in injectedAction is the same
            // InputInjectFunc, so the generic call below type-checks without any conversion.
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, TRet>>).Compile();

            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, T2, T3, T4, T5, T6, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for targets with seven arguments, T1 to T7.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, T2, T3, T4, T5, T6, T7, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet> injectedAction)
        {
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet>>).Compile();

            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for targets with eight arguments after the instance T.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet> injectedAction)
        {
            // As in every binder here, the same expression compiled twice gives two distinct
            // delegates, because nothing is cached.
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet>>).Compile();

            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, TRet>>(targetDelegate, injectedAction);
        }
    }

    /// <summary>
    /// Binder for the largest supported arity, nine arguments T1 to T9 plus the instance T.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class FuncBinder<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet> : WeaverInjectionBase
    {
        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>> expr, InjectionType injectionType, FlowControl flowControl)
            : base(injectionType)
        {
            this.expr = expr;
            this.flowControl = flowControl;
        }

        internal FuncBinder(Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
            flowControl = FlowControl.ExecuteAndStop;
        }

        public object StartReplace(InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet> injectedAction)
        {
            var targetDelegate = (expr as Expression<InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>>).Compile();

            // The replacement is not checked or wrapped here; it goes straight to
            // InjectInterceptorInternal with the compiled target.
            return InjectInterceptorInternal<T, InputInjectFunc<T, T1, T2, T3, T4, T5, T6, T7, T8, T9, TRet>>(targetDelegate, injectedAction);
        }
    }
}
