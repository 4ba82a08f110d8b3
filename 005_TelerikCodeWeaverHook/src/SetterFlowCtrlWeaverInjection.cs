/*
 * Registers a prologue for a property setter that runs a value-only action. With
 * FlowControl.ExecuteAndStop the original setter body is then skipped; any other flow control
 * value lets the body run.
 */
using System;

namespace Telerik.CodeWeaver.Hook
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class SetterFlowCtrlWeaverInjection<T, TValue> : WeaverInjectionBase
	{
		private int methodDef;

		internal SetterFlowCtrlWeaverInjection(int methodDef, InjectionType injectionType, FlowControl flowControl) : 
			base(injectionType)
		{
			// A zero token is rejected at construction, so Inject always works with a non-zero
			// token.
			if (methodDef == default(int))
			{
				throw new ArgumentException("invalid parameter", "methodDef");
			}

			this.methodDef = methodDef;
			this.flowControl = flowControl;
		}

		public void Inject(ActionEx2<TValue> injectedAction)
		{
			var injectedActionWrapper = new InjectPrologueAction<T, TValue>((TValue value, T t, out bool skipOldMethodBody) =>
				{
					skipOldMethodBody = this.flowControl == FlowControl.ExecuteAndStop;
					injectedAction(value);
				});

			this.InjectDelegateInternal<T, InjectPrologueAction<T, TValue>>(injectedActionWrapper, this.methodDef);
		}
	}
}
