/*
 * Escapes text for single-quoted WQL string literals and declares user32 window-long and kernel32
 * INI profile imports.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace LockdownSetting {
	public partial class Utils {

		private static string EscapeWql(string value) {
			if (value == null) {
				return string.Empty;
			}
			// Backslashes are doubled before quotes are escaped, so the backslash added for a
			// quote is not doubled again; a'b becomes a\'b.
			return value.Replace("\\", "\\\\").Replace("'", "\\'");
		}
	}

	internal static class NativeMethods {
		[DllImport("user32.dll")]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		/// <summary>
		/// Unicode marshalling binds the wide-character variants of the profile functions.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Unicode)]
		internal static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnValue, int size, string filePath);

		[DllImport("kernel32", CharSet = CharSet.Unicode)]
		internal static extern int WritePrivateProfileString(string section, string key, string value, string filePath);
	}
}
