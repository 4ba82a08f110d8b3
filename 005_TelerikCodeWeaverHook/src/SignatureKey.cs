/*
 * Keys delegates by an ordered list of type arguments. Two keys are equal when they have the same
 * length and the same Type at each position. The comparer hashes a key by summing the hashes of
 * its elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Telerik.CodeWeaver.Hook
{
	internal class SignatureKey : IEquatable<SignatureKey>
	{
		private Type[] parameterTypes;

		public Type[] ParameterTypes
		{
			get { return parameterTypes; }
		}

		internal SignatureKey(Type[] parameterTypes)
		{
			this.parameterTypes = parameterTypes;
		}

		public bool Equals(SignatureKey other)
		{
			if (this.parameterTypes.Length != other.parameterTypes.Length)
				return false;

			for (int i = 0; i < this.parameterTypes.Length; i++)
			{
				if (this.parameterTypes[i] != other.parameterTypes[i])
				{
					return false;
				}
			}

			return true;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append('(');
			bool isComma = false;
			foreach (var type in this.parameterTypes)
			{
				if (isComma)
				{
					sb.Append(',');
				}
				else
				{
					isComma = true;
				}

				// Null entries print as #NULL#, so int and string give (Int32,String), and int and
				// null give (Int32,#NULL#).
				sb.Append(type == null ? "#NULL#" : type.Name);
			}

			sb.Append(')');

			return sb.ToString();
		}
	}

	internal class SignatureKeyComparer : IEqualityComparer<SignatureKey>
	{
		public bool Equals(SignatureKey x, SignatureKey y)
		{
			return x.Equals(y);
		}

		public int GetHashCode(SignatureKey obj)
		{
			int total = 0;

			foreach (var type in obj.ParameterTypes)
			{
				// The sum ignores order, so (int,string) and (string,int) share a hash and are
				// told apart only by Equals.
				total += type == null ? 0 : type.GetHashCode();
			}

			return total;
		}
	}
}
