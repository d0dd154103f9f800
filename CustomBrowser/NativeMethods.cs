/*
 * Declares Win32 imports for reading and writing a window's long values and for reading a key from
 * an INI-style profile file.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CustomBrowser
{
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Unicode selects the wide-character entry point; the value lands in returnValue, capped
        /// at size characters.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetPrivateProfileString(string section, string key,
        string defaultValue, StringBuilder returnValue, int size, string filePath);
    }
}
