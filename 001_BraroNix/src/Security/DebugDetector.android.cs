using Android.OS;
using System.Diagnostics;
using BraroNix.Exceptions;

namespace BraroNix.Security
{
	/// <summary>Contains methods for detecting of debugging is happening.</summary>
	public static class DebugDetector
	{
		/// <summary>
		/// Determine if debugging is happening on the device via Java
		/// </summary>
		/// <returns><c>true</c>, if debugger is attached, <c>false</c> otherwise.</returns>
		static bool IsNativeDebuggerAttached()
		{
			// This only reports a Java debugger connected to the process.
			return global::Android.OS.Debug.IsDebuggerConnected;
		}

		/// <summary>
		/// Call this method to validate if a debugger is attached. If this method
		/// throws a <see cref="DebuggerException"/>, an attached debugger is detected (either .NET, Java/native or both).
		/// </summary>
		public static void ThrowOnDebuggerAttached()
		{
			// The managed check runs first, so when both debuggers are attached the .NET message
			// is the one reported.
			if (Debugger.IsAttached)
			{
				throw new DebuggerException("A .NET debugger was detected.");
			}

			if (IsNativeDebuggerAttached())
			{
				throw new DebuggerException("A native debugger was detected.");
			}
		}
	}
}
