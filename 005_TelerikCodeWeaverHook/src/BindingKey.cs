/*
 * Holds a module GUID, a MethodDef number and an app-domain id, together with a settable injection
 * type, and renders them as colon-separated strings whose GUID part has braces and upper-case hex.
 */
using System;

namespace Telerik.CodeWeaver.Hook
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class BindingKey
	{
		internal BindingKey(Guid mvid, int methodDef, int appDomainId)
		{
			MVID = mvid;
			MethodDef = methodDef;
			AppDomainId = appDomainId;
		}

		internal Guid MVID
		{
			get;
			private set;
		}

		internal int MethodDef
		{
			get;
			private set;
		}

		internal int AppDomainId
		{
			get;
			private set;
		}

		internal InjectionType InjectionType
		{
			get;
			set;
		}

		/// <summary>
		/// The short form leaves out InjectionType, so keys that differ only in it give the same
		/// string; ToString appends it as an integer.
		/// </summary>
		internal string ToShortString()
		{
			return string.Format("{0}:{1}:{2}", MVID.ToString("B").ToUpper(), MethodDef, AppDomainId);
		}

		public override string ToString()
		{
			return string.Format("{0}:{1}:{2}:{3}", MVID.ToString("B").ToUpper(), MethodDef, AppDomainId, (int)InjectionType);
		}
	}
}
