using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telerik.CodeWeaver.Hook
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class Bindings
	{
		/// <summary>
		/// Outer key is the binding key; the inner map holds one delegate per generic signature,
		/// with the open generic stored under a key of typeof(void) repeated once per type
		/// argument.
		/// </summary>
		internal static Dictionary<string, Dictionary<SignatureKey, object>> bindings = new Dictionary<string, Dictionary<SignatureKey, object>>();
		internal static Dictionary<MethodInfo, Type> interceptors = new Dictionary<MethodInfo, Type>();

		/// <summary>
		/// Closed delegates built from open generic ones, kept per binding key and signature so
		/// each instantiation is built only once.
		/// </summary>
		private static Dictionary<string, Dictionary<SignatureKey, object>> bindingsCache = new Dictionary<string, Dictionary<SignatureKey, object>>();
		private readonly static Type[] defaultTypes = new Type[0];
		private readonly static SignatureKey nonGenericSignatureKey = new SignatureKey(defaultTypes);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static MulticastDelegate TryGetDelegate(string bindingKey)
		{
			return TryGetDelegate(bindingKey, defaultTypes);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static MulticastDelegate TryGetDelegate(string bindingKey, Type[] types)
		{
			object value = null;

			Dictionary<SignatureKey, object> delegateR1 = null;
			bindings.TryGetValue(bindingKey, out delegateR1);

			if (delegateR1 != null)
			{
				// Non-generic lookups use the empty-signature key and never touch the cache.
				if (types.Length == 0)
				{
					delegateR1.TryGetValue(nonGenericSignatureKey, out value);
				}
				else
				{
					// Lookups on several threads share the cache, so it is read and filled under its lock.
					lock (bindingsCache)
					{
						Dictionary<SignatureKey, object> signatureCache = null;
						bindingsCache.TryGetValue(bindingKey, out signatureCache);

						if (signatureCache == null)
						{
							bindingsCache[bindingKey] = signatureCache =
								new Dictionary<SignatureKey, object>(new SignatureKeyCompararer());
						}

						SignatureKey signatureKey = new SignatureKey(types);

						// A delegate bound for these very type arguments is taken as it is. Else, on a
						// cache miss, the open delegate is looked up under the all-void key of the same
						// arity, e.g. (void,void) for two type arguments; with none, there is no delegate.
						if (!delegateR1.TryGetValue(signatureKey, out value) && !signatureCache.TryGetValue(signatureKey, out value))
						{
							delegateR1.TryGetValue(
								new SignatureKey(Enumerable.Repeat(typeof(void), types.Length).ToArray()), out value);
							var delegateR0 = value as MulticastDelegate;
							if (delegateR0 == null)
							{
								return null;
							}
						
							var concreteArgs = new List<Type>();
							if (delegateR0.Method.IsGenericMethod)
							{
								var index = 0;
								// Generic method arguments are filled from types in order, so types
								// must hold at least as many entries as the method has generic
								// parameters.
								delegateR0.Method.GetGenericArguments().ToList()
									.ForEach(x => concreteArgs.Add(types[index ++]));
							}
						
							var methodInfo = delegateR0.Method.IsGenericMethod ?
								delegateR0.Method.GetGenericMethodDefinition().MakeGenericMethod(concreteArgs.ToArray()) :
								delegateR0.Method;

							// Mono gives back the TypeBuilder of the generated delegate type here; its
							// CreateType returns the runtime type.
							Type delegateR0Def = delegateR0.GetType().GetGenericTypeDefinition();
							if (delegateR0Def is System.Reflection.Emit.TypeBuilder builder)
							{
								delegateR0Def = builder.CreateType();
							}
							// The delegate type is rebuilt over the full types array, so its generic
							// arity must equal types.Length.
							Type delegateR0Meta = delegateR0Def.MakeGenericType(types);
							// Binds the closed method's native entry point to the original target,
							// yielding a delegate for this concrete signature.
							value = Activator.CreateInstance(delegateR0Meta, delegateR0.Target, methodInfo.MethodHandle.GetFunctionPointer());

							signatureCache[signatureKey] = value;
						}
					}
				}
			}

			return value as MulticastDelegate;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static bool IsMocked(MethodInfo methodInfo)
		{
			Type type = null;
			// A key mapped to null counts as not mocked.
			return interceptors.TryGetValue(methodInfo, out type) && type != null;
		}
	}
}
