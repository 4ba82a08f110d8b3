/*
 * Sends text to the Windows debugger output through kernel32 OutputDebugString and swallows any
 * exception from that call, so a failed write is dropped silently.
 */
using System;
using System.Runtime.InteropServices;

namespace Telerik.CodeWeaver.Hook
{
	static class DebugConsole
	{
		#region p/invoke

		[DllImport("kernel32.dll", EntryPoint = "OutputDebugString")]
		private static extern void OutputDebugString(string lpOutputString);
		#endregion

		internal static void Write(string s)
		{
			try
			{
				DebugConsole.OutputDebugString(s);
			}
			catch
			{
			}
		}

		internal static void WriteLine(string s)
		{
			DebugConsole.Write(s + Environment.NewLine);
		}
	}
}
