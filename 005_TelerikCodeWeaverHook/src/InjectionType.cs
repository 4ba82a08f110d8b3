using System;

namespace Telerik.CodeWeaver.Hook
{
	/// <summary>
	/// Where an injection runs; TypeMask selects Prologue or Epilogue, and Safe marks the safe
	/// variant of either.
	/// </summary>
	[Flags]
	public enum InjectionType
	{
		Prologue = 1,
		Epilogue = 2,
		TypeMask = Prologue | Epilogue,
		Safe = 4
	}
}
