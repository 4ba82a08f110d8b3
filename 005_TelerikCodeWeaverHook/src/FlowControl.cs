namespace Telerik.CodeWeaver.Hook
{
	/// <summary>
	/// Whether the original method body still runs after the injected code.
	/// </summary>
	public enum FlowControl
	{
		ExecuteAndContinue,
		ExecuteAndStop
	}
}
