/*
 * Flattens a reflected Type into a postfix token list: the tokens for element or generic-argument
 * types come first, and the token that combines them follows. Each inner type is converted by a
 * fresh converter whose postfix list is appended here. The local nonterms stack holds the single
 * combining token until the end of the call. For example, List<int> yields the int token and then
 * the List`1 token, and int[,] yields the int token followed by "[2]".
 */
using System;
using System.Collections.Generic;

namespace Telerik.CodeWeaver.Hook.Convert
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	class PostfixConverter
	{
		/// <summary>
		/// The result list, which a parent converter reads after calling Infix2Postfix on a child.
		/// </summary>
		internal List<string> postfix = new List<string>();
		private Stack<string> nonterms = new Stack<string>();

		private string GetAssemblyName(Type type)
		{
			if (!type.IsGenericParameter)
			{
				return type.Assembly.GetName().Name;
			}
			else
			{
				if (type.DeclaringMethod == null)
				{
					return "!";
				}
				else
				{
					return "@";
				}
			}
		}

		private string GetNamespace(Type type)
		{
			if (!type.IsGenericParameter)
			{
				if (!string.IsNullOrEmpty(type.Namespace))
				{
					return type.Namespace + ".";
				}
				else
				{
					return string.Empty;
				}
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Token format is assembly^namespace and name^value-type flag^generic argument count, so
		/// int gives System.Int32 with flag 1 and count 0. A generic parameter uses ! (declared on
		/// a type) or @ (declared on a method) as its assembly part and its index as its name. A
		/// nested type's name chains its declaring types with +.
		/// </summary>
		private string GetTypeName(Type type)
		{
			return string.Format("{0}^{1}{2}^{3}^{4}", GetAssemblyName(type), GetNamespace(type), GetTypeNameHelper(type), type.IsValueType ? "1" : "0", type.IsGenericType? type.GetGenericArguments().Length :0);
		}

		private string GetTypeNameHelper(Type type)
		{
			if (type.IsGenericParameter)
			{
				var arguments = type.DeclaringMethod != null ? type.DeclaringMethod.GetGenericArguments() : type.DeclaringType.GetGenericArguments();
				for (var i = 0; i < arguments.Length; i++)
				{
					if (arguments[i].Equals(type))
					{
						return i.ToString();
					}
				}
			}

			if (!type.IsNested)
				return type.Name;
			return GetTypeNameHelper(type.DeclaringType) + "+" + type.Name;
		}

		internal void Infix2Postfix(Type type)
		{
			if (type.IsGenericType)
			{
				nonterms.Push(GetTypeName(type));
				var arguments = type.GetGenericArguments();
				foreach (var argType in arguments)
				{
					var cnv = new PostfixConverter();
					cnv.Infix2Postfix(argType);
					postfix.AddRange(cnv.postfix);
				}
			}
			else
				if (type.IsByRef)
				{
					nonterms.Push("&");
					var cnv = new PostfixConverter();
					cnv.Infix2Postfix(type.GetElementType());
					postfix.AddRange(cnv.postfix);
				}
				else 
					if (type.IsPointer)
					{
						nonterms.Push("*");
						var cnv = new PostfixConverter();
						cnv.Infix2Postfix(type.GetElementType());
						postfix.AddRange(cnv.postfix);
					}
					else 
						if (type.IsArray)
						{
							nonterms.Push(string.Format("[{0}]", type.GetArrayRank()));
							var cnv = new PostfixConverter();
							cnv.Infix2Postfix(type.GetElementType());
							postfix.AddRange(cnv.postfix);
						}
						else
						{
							postfix.Add(GetTypeName(type));
						}
			// Each call pushes at most one combining token, so this loop emits it after all inner
			// tokens, which gives the postfix order.
			while (nonterms.Count > 0)
			{
				postfix.Add(nonterms.Pop());
			}
		}
	}
}
