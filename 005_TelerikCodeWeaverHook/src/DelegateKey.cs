/*
 * Pairs a target MethodInfo with an injection type; the IEquatable Equals treats two keys as equal
 * only when the methods match by MethodInfo.Equals and the injection types also match.
 */
using System;
using System.Reflection;

namespace Telerik.CodeWeaver.Hook
{
	internal sealed class DelegateKey : IEquatable<DelegateKey>
	{
		internal DelegateKey(MethodInfo targetMethod, InjectionType injectionType)
		{
			this.TargetMethod = targetMethod;
			this.InjectionType = injectionType;
		}

		public MethodInfo TargetMethod
		{
			get;
			private set;
		}

		public InjectionType InjectionType
		{
			get;
			private set;
		}

		public bool Equals(DelegateKey other)
		{
			return this.TargetMethod.Equals(other.TargetMethod) && this.InjectionType.Equals(other.InjectionType);
		}
	}
}
