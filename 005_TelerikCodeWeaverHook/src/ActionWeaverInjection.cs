/*
 * Nine sealed generic classes, one for each count of one to nine action parameters, follow one
 * pattern on top of WeaverInjectionBase. A constructor takes an expression in either the
 * InputInjectAction or the ActionEx2 form. It stores that expression in the inherited expr field
 * and hands the injection type to the base constructor. Inject later reads that injection type to
 * wrap a caller's ActionEx in an InjectEpilogueAction or InjectPrologueAction, whose ordinary
 * parameters end with one of type T. It then passes the wrapper to InjectDelegateInternal with T
 * as the first type argument. InjectDelegate skips the wrapping and forwards a caller-built
 * delegate as it is.
 */
using System.Linq.Expressions;

namespace Telerik.CodeWeaver.Hook
{
	/// <summary>
	/// Handles actions with one parameter; a value of type T is never passed to the caller's action
	/// and only appears as the last ordinary parameter of the wrapper delegates.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class ActionWeaverInjection<T, T1> : WeaverInjectionBase
	{
		/// <summary>
		/// The constructor is internal, so instances can only be created inside this assembly; the
		/// injectionType given here later decides which branch Inject takes.
		/// </summary>
		internal ActionWeaverInjection(Expression<InputInjectAction<T, T1>> expr, InjectionType injectionType) : base(injectionType)
		{
			this.expr = expr;
		}

		/// <summary>
		/// Stores the expression the same way as the other constructor, but accepts an ActionEx2
		/// expression, whose type arguments do not include T.
		/// </summary>
		internal ActionWeaverInjection(Expression<ActionEx2<T1>> expr, InjectionType injectionType) : base(injectionType)
		{
			this.expr = expr;
		}

		/// <summary>
		/// Both handled branches build the wrapper before calling InjectDelegateInternal, so the
		/// delegate handed on has T after the action's inputs and never the bare ActionEx.
		/// </summary>
		public void Inject(ActionEx<T1> injectedAction)
		{
			switch (injectionType)
			{
				case InjectionType.Epilogue:

					// The epilogue wrapper takes (t1, t) and forwards only t1; the T value is
					// dropped, and the action's result does not become a skip flag.
					InjectEpilogueAction<T, T1> action = (t1, t) => injectedAction(t1);
					// The type arguments are T and the wrapper's own delegate type, the same call
					// shape that InjectDelegate uses with a caller-chosen delegate type.
					InjectDelegateInternal<T, InjectEpilogueAction<T, T1>>(action);
					break;

				case InjectionType.Prologue:

					// The prologue wrapper writes the action's result to skipOldMethodBody, so an
					// action that returns true sets that out flag to true for whoever invokes the
					// wrapper.
					InjectPrologueAction<T, T1> prologueAction = (T1 t1, T t, out bool skipOldMethodBody) => 
						skipOldMethodBody = injectedAction(t1);
					InjectDelegateInternal<T, InjectPrologueAction<T, T1>>(prologueAction);
					break;

				default:
					// Any injection type other than Epilogue or Prologue ends here with a
					// WeaverException that names the value, and nothing reaches
					// InjectDelegateInternal.
					throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
			}
		}

		/// <summary>
		/// This method wraps and checks nothing: the delegate reaches InjectDelegateInternal
		/// unchanged, so any check of its shape can only happen inside that method.
		/// </summary>
		public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
		{
			InjectDelegateInternal<T, TDelegate>(targetDelegate);
		}
	}

	/// <summary>
	/// Two-parameter variant with the same two constructors, the same switch and the same
	/// pass-through InjectDelegate as the one-parameter class.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class ActionWeaverInjection<T, T1, T2> : WeaverInjectionBase
	{
		internal ActionWeaverInjection(Expression<InputInjectAction<T, T1, T2>> expr, InjectionType injectionType) : base(injectionType)
		{
			this.expr = expr;
		}

		internal ActionWeaverInjection(Expression<ActionEx2<T1, T2>> expr, InjectionType injectionType) : base(injectionType)
		{
			this.expr = expr;
		}

		/// <summary>
		/// The switch is the same as in the one-parameter Inject; only the number of forwarded
		/// inputs grows to two.
		/// </summary>
		public void Inject(ActionEx<T1, T2> injectedAction)
		{
			switch (injectionType)
			{
				case InjectionType.Epilogue:

					// T stays last in the parameter list.
					InjectEpilogueAction<T, T1, T2> action = (t1, t2, t) => injectedAction(t1, t2);
					InjectDelegateInternal<T, InjectEpilogueAction<T, T1, T2>>(action);
					break;

				case InjectionType.Prologue:

					// The order is (t1, t2, t, out skipOldMethodBody): the out flag takes the
					// action's result, and t is not passed on.
					InjectPrologueAction<T, T1, T2> prologueAction = (T1 t1, T2 t2, T t, out bool skipOldMethodBody) =>
						skipOldMethodBody = injectedAction(t1, t2);
					InjectDelegateInternal<T, InjectPrologueAction<T, T1, T2>>(prologueAction);
					break;

				default:
					throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
			}
		}

		public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
		{
			InjectDelegateInternal<T, TDelegate>(targetDelegate);
		}
	}

	/// <summary>
	/// Three-parameter variant; only the arity of ActionEx, ActionEx2 and the two wrapper delegate
	/// types changes.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class ActionWeaverInjection<T, T1, T2, T3> : WeaverInjectionBase
	{
		internal ActionWeaverInjection(Expression<InputInjectAction<T, T1, T2, T3>> expr, InjectionType injectionType) : base(injectionType)
		{
			this.expr = expr;
		}

		internal ActionWeaverInjection(Expression<ActionEx2<T1, T2, T3>> expr, InjectionType injectionType) :
			base(injectionType)
		{
			this.expr = expr;
		}

		public void Inject(ActionEx<T1, T2, T3> injectedAction)
		{
			switch (injectionType)
			{
				case InjectionType.Epilogue:

					// For three inputs the epilogue order is (t1, t2, t3, t), and the action's
					// result is not used as a skip flag.
					InjectEpilogueAction<T, T1, T2, T3> action = (t1, t2, t3, t) => injectedAction(t1, t2, t3);
					InjectDelegateInternal<T, InjectEpilogueAction<T, T1, T2, T3>>(action);
					break;

				case InjectionType.Prologue:

					// For three inputs the prologue order is (t1, t2, t3, t, out
					// skipOldMethodBody).
					InjectPrologueAction<T, T1, T2, T3> prologueAction = (T1 t1, T2 t2, T3 t3, T t, out bool skipOldMethodBody) =>
						skipOldMethodBody = injectedAction(t1, t2, t3);
					InjectDelegateInternal<T, InjectPrologueAction<T, T1, T2, T3>>(prologueAction);
					break;

				default:
					throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
			}
		}

		public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
		{
			InjectDelegateInternal<T, TDelegate>(targetDelegate);
		}
	}

	/// <summary>
	/// Four-parameter variant of the same pattern, with the T value in fifth position in both
	/// wrappers.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class ActionWeaverInjection<T, T1, T2, T3, T4> : WeaverInjectionBase
	{
		internal ActionWeaverInjection(Expression<InputInjectAction<T, T1, T2, T3, T4>> expr, InjectionType injectionType) : base(injectionType)
		{
			this.expr = expr;
		}

		internal ActionWeaverInjection(Expression<ActionEx2<T1, T2, T3, T4>> expr, InjectionType injectionType) :
			base(injectionType)
		{
			this.expr = expr;
		}

		public void Inject(ActionEx<T1, T2, T3, T4> injectedAction)
		{
			switch (injectionType)
			{
				case InjectionType.Epilogue:

					InjectEpilogueAction<T, T1, T2, T3, T4> action = (t1, t2, t3, t4, t) => injectedAction(t1, t2, t3, t4);
					InjectDelegateInternal<T, InjectEpilogueAction<T, T1, T2, T3, T4>>(action);
					break;

				case InjectionType.Prologue:

					// The four inputs are forwarded in order, and the returned value becomes
					// skipOldMethodBody exactly as in the smaller variants.
					InjectPrologueAction<T, T1, T2, T3, T4> prologueAction = (T1 t1, T2 t2, T3 t3, T4 t4, T t, out bool skipOldMethodBody) =>
						skipOldMethodBody = injectedAction(t1, t2, t3, t4);
					InjectDelegateInternal<T, InjectPrologueAction<T, T1, T2, T3, T4>>(prologueAction);
					break;

				default:
					throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
			}
		}

		public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
		{
			InjectDelegateInternal<T, TDelegate>(targetDelegate);
		}
	}

	/// <summary>
	/// Five-parameter variant; as in the others, an unhandled injection type throws WeaverException
	/// before anything is injected.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class ActionWeaverInjection<T, T1, T2, T3, T4, T5> : WeaverInjectionBase
	{
		internal ActionWeaverInjection(Expression<InputInjectAction<T, T1, T2, T3, T4, T5>> expr, InjectionType injectionType) : base(injectionType)
		{
			this.expr = expr;
		}

		internal ActionWeaverInjection(Expression<ActionEx2<T1, T2, T3, T4, T5>> expr, InjectionType injectionType) :
			base(injectionType)
		{
			this.expr = expr;
		}

		public void Inject(ActionEx<T1, T2, T3, T4, T5> injectedAction)
		{
			switch (injectionType)
			{
				case InjectionType.Epilogue:
					
					InjectEpilogueAction<T, T1, T2, T3, T4, T5> action = (t1, t2, t3, t4, t5, t) => injectedAction(t1, t2, t3, t4, t5);
					InjectDelegateInternal<T, InjectEpilogueAction<T, T1, T2, T3, T4, T5>>(action);
					break;

				case InjectionType.Prologue:

					// Here the wrapper has six ordinary parameters, five inputs and then T, plus
					// the out flag.
					InjectPrologueAction<T, T1, T2, T3, T4, T5> prologueAction = (T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T t, out bool skipOldMethodBody) =>
						skipOldMethodBody = injectedAction(t1, t2, t3, t4, t5);
					InjectDelegateInternal<T, InjectPrologueAction<T, T1, T2, T3, T4, T5>>(prologueAction);
					break;

				default:
					throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
			}
		}

		public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
		{
			InjectDelegateInternal<T, TDelegate>(targetDelegate);
		}
	}

	/// <summary>
	/// Six-parameter variant of the same pattern.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class ActionWeaverInjection<T, T1, T2, T3, T4, T5, T6> : WeaverInjectionBase
	{
		internal ActionWeaverInjection(Expression<InputInjectAction<T, T1, T2, T3, T4, T5, T6>> expr,
			InjectionType injectionType) : base(injectionType)
		{
			this.expr = expr;
		}

		internal ActionWeaverInjection(Expression<ActionEx2<T1, T2, T3, T4, T5, T6>> expr, InjectionType injectionType)
			: base(injectionType)
		{
			this.expr = expr;
		}

		public void Inject(ActionEx<T1, T2, T3, T4, T5, T6> injectedAction)
		{
			switch (injectionType)
			{
				case InjectionType.Epilogue:

					// For six inputs the epilogue wrapper has seven parameters; the seventh, of
					// type T, is ignored.
					InjectEpilogueAction<T, T1, T2, T3, T4, T5, T6> action = (t1, t2, t3, t4, t5, t6, t) => injectedAction(t1, t2, t3, t4, t5, t6);
					InjectDelegateInternal<T, InjectEpilogueAction<T, T1, T2, T3, T4, T5, T6>>(action);
					break;

				case InjectionType.Prologue:

					InjectPrologueAction<T, T1, T2, T3, T4, T5, T6> prologueAction = (T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T t, out bool skipOldMethodBody) =>
						skipOldMethodBody = injectedAction(t1, t2, t3, t4, t5, t6);
					InjectDelegateInternal<T, InjectPrologueAction<T, T1, T2, T3, T4, T5, T6>>(prologueAction);
					break;

				default:
					throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
			}
		}

		public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
		{
			InjectDelegateInternal<T, TDelegate>(targetDelegate);
		}
	}

    /// <summary>
    /// Seven-parameter variant; the epilogue wrapper takes eight parameters, seven inputs followed
    /// by the T value.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class ActionWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7> : WeaverInjectionBase
    {
        internal ActionWeaverInjection(Expression<InputInjectAction<T, T1, T2, T3, T4, T5, T6, T7>> expr,
            InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal ActionWeaverInjection(Expression<ActionEx2<T1, T2, T3, T4, T5, T6, T7>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(ActionEx<T1, T2, T3, T4, T5, T6, T7> injectedAction)
        {
            switch (injectionType)
            {
                case InjectionType.Epilogue:

                    InjectEpilogueAction<T, T1, T2, T3, T4, T5, T6, T7> action = (t1, t2, t3, t4, t5, t6, t7, t) => injectedAction(t1, t2, t3, t4, t5, t6, t7);
                    InjectDelegateInternal<T, InjectEpilogueAction<T, T1, T2, T3, T4, T5, T6, T7>>(action);
                    break;

                case InjectionType.Prologue:

                    // The prologue wrapper for seven inputs sets skipOldMethodBody from the
                    // action's result and ignores t.
                    InjectPrologueAction<T, T1, T2, T3, T4, T5, T6, T7> prologueAction = (T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T t, out bool skipOldMethodBody) =>
                        skipOldMethodBody = injectedAction(t1, t2, t3, t4, t5, t6, t7);
                    InjectDelegateInternal<T, InjectPrologueAction<T, T1, T2, T3, T4, T5, T6, T7>>(prologueAction);
                    break;

                default:
                    throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
            }
        }

        public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Eight-parameter variant; the prologue wrapper takes nine ordinary parameters plus the out
    /// flag.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class ActionWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, T8> : WeaverInjectionBase
    {
        internal ActionWeaverInjection(Expression<InputInjectAction<T, T1, T2, T3, T4, T5, T6, T7, T8>> expr,
            InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal ActionWeaverInjection(Expression<ActionEx2<T1, T2, T3, T4, T5, T6, T7, T8>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(ActionEx<T1, T2, T3, T4, T5, T6, T7, T8> injectedAction)
        {
            switch (injectionType)
            {
                case InjectionType.Epilogue:

                    InjectEpilogueAction<T, T1, T2, T3, T4, T5, T6, T7, T8> action = (t1, t2, t3, t4, t5, t6, t7, t8, t) => injectedAction(t1, t2, t3, t4, t5, t6, t7, t8);
                    InjectDelegateInternal<T, InjectEpilogueAction<T, T1, T2, T3, T4, T5, T6, T7, T8>>(action);
                    break;

                case InjectionType.Prologue:

                    // The eight inputs keep their order; only the T value sits between them and
                    // the out flag.
                    InjectPrologueAction<T, T1, T2, T3, T4, T5, T6, T7, T8> prologueAction = (T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T8 t8, T t, out bool skipOldMethodBody) =>
                        skipOldMethodBody = injectedAction(t1, t2, t3, t4, t5, t6, t7, t8);
                    InjectDelegateInternal<T, InjectPrologueAction<T, T1, T2, T3, T4, T5, T6, T7, T8>>(prologueAction);
                    break;

                default:
                    throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
            }
        }

        public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TDelegate>(targetDelegate);
        }
    }

    /// <summary>
    /// Nine-parameter variant, the largest parameter count among these classes.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class ActionWeaverInjection<T, T1, T2, T3, T4, T5, T6, T7, T8, T9> : WeaverInjectionBase
    {
        internal ActionWeaverInjection(Expression<InputInjectAction<T, T1, T2, T3, T4, T5, T6, T7, T8, T9>> expr,
            InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        internal ActionWeaverInjection(Expression<ActionEx2<T1, T2, T3, T4, T5, T6, T7, T8, T9>> expr, InjectionType injectionType)
            : base(injectionType)
        {
            this.expr = expr;
        }

        public void Inject(ActionEx<T1, T2, T3, T4, T5, T6, T7, T8, T9> injectedAction)
        {
            switch (injectionType)
            {
                case InjectionType.Epilogue:

                    // The epilogue wrapper takes ten parameters, and only the first nine reach the
                    // action.
                    InjectEpilogueAction<T, T1, T2, T3, T4, T5, T6, T7, T8, T9> action = (t1, t2, t3, t4, t5, t6, t7, t8, t9, t) => injectedAction(t1, t2, t3, t4, t5, t6, t7, t8, t9);
                    InjectDelegateInternal<T, InjectEpilogueAction<T, T1, T2, T3, T4, T5, T6, T7, T8, T9>>(action);
                    break;

                case InjectionType.Prologue:

                    // The prologue wrapper, as in every variant, turns the action's return value
                    // into skipOldMethodBody.
                    InjectPrologueAction<T, T1, T2, T3, T4, T5, T6, T7, T8, T9> prologueAction = (T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T8 t8, T9 t9, T t, out bool skipOldMethodBody) =>
                        skipOldMethodBody = injectedAction(t1, t2, t3, t4, t5, t6, t7, t8, t9);
                    InjectDelegateInternal<T, InjectPrologueAction<T, T1, T2, T3, T4, T5, T6, T7, T8, T9>>(prologueAction);
                    break;

                default:
                    throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
            }
        }

        public void InjectDelegate<TDelegate>(TDelegate targetDelegate)
        {
            InjectDelegateInternal<T, TDelegate>(targetDelegate);
        }
    }
}
