/*
 * Exposes the base InjectDelegateInternal for an explicitly given MethodBase and any
 * MulticastDelegate, with no type argument and no wrapping.
 */
using System;
using System.Reflection;

namespace Telerik.CodeWeaver.Hook
{
	public class DirectInjector : WeaverInjectionBase
	{
		internal DirectInjector(InjectionType injectionType) : base(injectionType)
		{
		}

		public void InjectDelegate(MethodBase targetMethod,MulticastDelegate injection)
		{
			this.InjectDelegateInternal(targetMethod, injection);
		}
	}
}
