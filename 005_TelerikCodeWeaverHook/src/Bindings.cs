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

			Dictionary<SignatureKey, object> signatureDelegates = null;
			bindings.TryGetValue(bindingKey, out signatureDelegates);

			if (signatureDelegates != null)
			{
				// Non-generic lookups use the empty-signature key and never touch the cache.
				if (types.Length == 0)
				{
					signatureDelegates.TryGetValue(nonGenericSignatureKey, out value);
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
								new Dictionary<SignatureKey, object>(new SignatureKeyComparer());
						}

						SignatureKey signatureKey = new SignatureKey(types);

						// A delegate bound for these very type arguments is taken as it is. Else, on a
						// cache miss, the open delegate is looked up under the all-void key of the same
						// arity, e.g. (void,void) for two type arguments; with none, there is no delegate.
						if (!signatureDelegates.TryGetValue(signatureKey, out value) && !signatureCache.TryGetValue(signatureKey, out value))
						{
							signatureDelegates.TryGetValue(
								new SignatureKey(Enumerable.Repeat(typeof(void), types.Length).ToArray()), out value);
							var openDelegate = value as MulticastDelegate;
							if (openDelegate == null)
							{
								return null;
							}
						
							var concreteArgs = new List<Type>();
							if (openDelegate.Method.IsGenericMethod)
							{
								var index = 0;
								// Generic method arguments are filled from types in order, so types
								// must hold at least as many entries as the method has generic
								// parameters.
								openDelegate.Method.GetGenericArguments().ToList()
									.ForEach(x => concreteArgs.Add(types[index ++]));
							}
						
							var methodInfo = openDelegate.Method.IsGenericMethod ?
								openDelegate.Method.GetGenericMethodDefinition().MakeGenericMethod(concreteArgs.ToArray()) :
								openDelegate.Method;

							// Mono gives back the TypeBuilder of the generated delegate type here; its
							// CreateType returns the runtime type.
							Type openDelegateType = openDelegate.GetType().GetGenericTypeDefinition();
							if (openDelegateType is System.Reflection.Emit.TypeBuilder builder)
							{
								openDelegateType = builder.CreateType();
							}
							// The delegate type is rebuilt over the full types array, so its generic
							// arity must equal types.Length.
							Type closedDelegateType = openDelegateType.MakeGenericType(types);
							// Binds the closed method's native entry point to the original target,
							// yielding a delegate for this concrete signature.
							value = Activator.CreateInstance(closedDelegateType, openDelegate.Target, methodInfo.MethodHandle.GetFunctionPointer());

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
