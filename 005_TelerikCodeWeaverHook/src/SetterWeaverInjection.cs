/*
 * Registers a prologue for a property setter in which the injected function's result decides the
 * flow: true skips the original setter body, and false lets it run.
 */
using System;
namespace Telerik.CodeWeaver.Hook
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class SetterWeaverInjection<T, TValue> : WeaverInjectionBase
	{
		private int methodDef;

		internal SetterWeaverInjection(int methodDef, InjectionType injectionType) : 
			base(injectionType)
		{
			if (methodDef == default(int))
			{
				throw new ArgumentException("invalid parameter", "methodDef");
			}

			this.methodDef = methodDef;
		}

		public void Inject(Func<TValue, bool> injectedAction)
		{
			var injectedActionWrapper = new InjectPrologueAction<T, TValue>((TValue value, T t, out bool skipOldMethodBody) =>
			{
				// The instance argument t is dropped, so the function sees only the value being
				// assigned.
				skipOldMethodBody = injectedAction(value);
			});

			this.InjectDelegateInternal<T, InjectPrologueAction<T, TValue>>(injectedActionWrapper, this.methodDef);
		}
	}
}
