/*
 * Reads and changes Windows machine state for a WPF settings tool. It covers path expansion,
 * window style changes, drive discovery through WMI, text and INI file I/O, process launching,
 * local user management through the WinNT directory provider, and HKLM registry switches for
 * notifications, USB storage, driver updates, code integrity and automatic logon. Each registry
 * switch pairs an IsEnabled reader with a SetEnabled writer, and both use the key and value-name
 * constants at the end of the class and the 0/1 values REG_VALUE_DISABLED and REG_VALUE_ENABLED.
 * Writers change the 64-bit registry view on a 64-bit OS and then always the 32-bit view, while
 * readers open only the view matching the OS bitness. The text readers and writers, the USB drive
 * queries and the process launchers swallow exceptions, whereas every method taking a Window
 * reports failures in an error box owned by that window before returning its fallback value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Management;
using System.Diagnostics;
using System.Windows.Media;
using Microsoft.Win32;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.DirectoryServices;
using System.Security.Principal;
using System.Text;

namespace LockdownSetting
{
    /// <summary>
    /// wpf Core
    /// </summary>
    public partial class Utils
    {
        /// <summary>
        /// Replaces the %EXECUTEPATH% token with the entry assembly's folder before expanding
        /// ordinary environment variables, so a real environment variable of that name never takes
        /// its place. For example, "%EXECUTEPATH%\data\%COMPUTERNAME%.txt" run from C:\App on
        /// machine PC01 becomes "C:\App\data\PC01.txt". The token match is case-sensitive because
        /// Contains and Replace compare ordinally. Null or empty input is returned unchanged.
        /// </summary>
        public static string ExpandFilePath(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                // %EXECUTEPATH%を置き換えて環境変数を展開
                if (filePath.Contains("%EXECUTEPATH%"))
                {
                    filePath = filePath.Replace("%EXECUTEPATH%", GetExecutePath());
                }
                // Expansion runs after the substitution, so any %VAR% text inside the substituted
                // folder path is expanded as well.
                filePath = Environment.ExpandEnvironmentVariables(filePath);
            }
            return filePath;
        }

        /// <summary>
        /// GWL_STYLE (-16) is the GetWindowLong index of the window style, and WS_SYSMENU is the
        /// style bit that gives a window its system menu and caption buttons.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;

        /// <summary>
        /// システムメニューの無効化
        /// </summary>
        /// <param name="hWnd"></param>
        public static void HideSystemMenu(IntPtr hWnd)
        {
            // Read-modify-write of the style clears only the WS_SYSMENU bit and keeps every other
            // style bit; for example, a style of 0x16CF0000 becomes 0x16C70000. hWnd must already
            // be a valid native window handle.
            int windowStyle = NativeMethods.GetWindowLong(hWnd, GWL_STYLE);
            windowStyle &= ~WS_SYSMENU;

            NativeMethods.SetWindowLong(hWnd, GWL_STYLE, windowStyle);
        }

        /// <summary>
        /// 取得可能なドライブ一覧を返却
        /// </summary>
        /// <returns></returns>
        public static List<DriveInfo> GetFixedDrives()
        {
            // Keeps only drives reporting DriveType.Fixed and IsReady, so a fixed volume that
            // cannot be read at the time of the call is left out. Size and label properties of the
            // returned entries were readable when the list was built.
            List<DriveInfo> ret = new List<DriveInfo>();
            foreach (var drive in DriveInfo.GetDrives())
            {
                if ((DriveType.Fixed == drive.DriveType) && drive.IsReady)
                {
                    ret.Add(drive);
                }
            }
            return ret;
        }

        /// <summary>
        /// 外付けUSBディスクのドライブ一覧を返却
        /// </summary>
        /// <returns></returns>
        public static List<string> GetExternalUsbDiskDrives()
        {
            // Walks WMI associations from disk drive to partition to logical disk and collects
            // each volume name with a trailing backslash. For example, a USB disk holding volumes
            // E: and F: yields "E:\" and "F:\". Any WMI failure ends the walk silently and returns
            // whatever was collected up to that point, possibly an empty list.
            List<string> ret = new List<string>();

            try
            {
                // The namespace path names the local machine explicitly. Each searcher and each
                // result collection is released by its own using block, including the nested ones
                // below.
                using (var searcher = new ManagementObjectSearcher(@"\\" + Environment.MachineName + @"\root\CIMV2", "select DeviceID, MediaType, InterfaceType from Win32_DiskDrive"))
                using (var diskDrives = searcher.Get())
                foreach (ManagementObject diskDrive in diskDrives)
                {
                    // Convert.ToString turns a missing (null) property into an empty string, so a
                    // disk without MediaType or InterfaceType fails the match below instead of
                    // throwing. Lowercasing makes the substring tests case-insensitive, so
                    // "External hard disk media" together with "USB" matches.
                    var mediaType = Convert.ToString(diskDrive["MediaType"]).ToLower();
                    var interfaceType = Convert.ToString(diskDrive["InterfaceType"]).ToLower();

                    //Get usb Drives
                    if (mediaType.Contains("external") && interfaceType.Contains("usb"))
                    {
                        //Find all partitions on all Drives
                        var partitionQuery = string.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition", diskDrive["DeviceID"]);
                        // The partition query above doubles its braces because string.Format would
                        // otherwise read them as placeholders. It selects the partitions
                        // associated with this drive's DeviceID.
                        using (var partitionSearcher = new ManagementObjectSearcher(@"\\" + Environment.MachineName + @"\root\CIMV2", partitionQuery))
                        using (var partitions = partitionSearcher.Get())
                        foreach (ManagementObject partition in partitions)
                        {
                            if (partition != null)
                            {
                                //find Logical Drives
                                var logicalDiskQuery = string.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass = Win32_LogicalDiskToPartition", partition["DeviceID"]);
                                // The second hop goes from each partition to the logical disks it
                                // holds; a partition without a volume returns no rows here.
                                using (var logicalDiskSearcher = new ManagementObjectSearcher(@"\\" + Environment.MachineName + @"\root\CIMV2", logicalDiskQuery))
                                using (var disks = logicalDiskSearcher.Get())
                                foreach (ManagementObject disk in disks)
                                {
                                    if (disk != null)
                                    {
                                        // Name has the "E:" form, and a null Name throws here,
                                        // which ends the whole walk in the catch. The backslash
                                        // appended below gives the "E:\" form that DriveInfo.Name
                                        // also uses.
                                        string driveLetter = disk["Name"].ToString();
                                        if (!string.IsNullOrEmpty(driveLetter))
                                        {
                                            ret.Add(driveLetter + @"\");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// 指定したドライブが、外付けのUSBハードディスクかを判定する
        /// </summary>
        /// <param name="driveLetter"></param>
        /// <returns></returns>
        public static bool IsExternalUsbDisk(string driveLetter)
        {
            // Repeats the three-hop WMI walk of GetExternalUsbDiskDrives but returns at the first
            // logical disk whose Name equals driveLetter, ignoring case. Because Name has the "E:"
            // form, passing "e:" matches while "E:\" does not. No match, or any exception, yields
            // false.
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"\\" + Environment.MachineName + @"\root\CIMV2", "select DeviceID, MediaType, InterfaceType from Win32_DiskDrive"))
                using (var diskDrives = searcher.Get())
                foreach (ManagementObject diskDrive in diskDrives)
                {
                    var mediaType = Convert.ToString(diskDrive["MediaType"]).ToLower();
                    var interfaceType = Convert.ToString(diskDrive["InterfaceType"]).ToLower();

                    //Get usb Drives
                    if (mediaType.Contains("external") && interfaceType.Contains("usb"))
                    {
                        //Find all partitions on all Drives
                        var partitionQuery = string.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition", diskDrive["DeviceID"]);
                        using (var partitionSearcher = new ManagementObjectSearcher(@"\\" + Environment.MachineName + @"\root\CIMV2", partitionQuery))
                        using (var partitions = partitionSearcher.Get())
                        foreach (ManagementObject partition in partitions)
                        {
                            if (partition != null)
                            {
                                //find Logical Drives
                                var logicalDiskQuery = string.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass = Win32_LogicalDiskToPartition", partition["DeviceID"]);
                                using (var logicalDiskSearcher = new ManagementObjectSearcher(@"\\" + Environment.MachineName + @"\root\CIMV2", logicalDiskQuery))
                                using (var disks = logicalDiskSearcher.Get())
                                foreach (ManagementObject disk in disks)
                                {
                                    if (disk != null && 0 == string.Compare(driveLetter, disk["Name"].ToString(), true))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// 実行形態を返却
        /// </summary>
        /// <returns></returns>
        public static string GetExecutePath()
        {
            // Returns the folder of the entry executable without a trailing backslash, for example
            // "C:\App" for "C:\App\Tool.exe". ExpandFilePath substitutes this value for
            // %EXECUTEPATH%.
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// テキスト読込(非同期)
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static async Task<string> ReadTextAsync(string filePath)
        {
            // Any error, such as a missing file, denied access or a null path, is swallowed and
            // the empty string is returned, so an unreadable file and an empty file look alike to
            // the caller. The StreamReader reads UTF-8 unless a byte order mark names another
            // encoding.
            string ret = string.Empty;

            try
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    ret = await sr.ReadToEndAsync();
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// テキスト読込(非同期)
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public static async Task<string> ReadTextAsync(string filePath, Encoding enc)
        {
            // Even with an explicit encoding, a byte order mark in the file takes precedence over
            // enc, because this StreamReader constructor detects BOMs by default.
            string ret = string.Empty;

            try
            {
                using (StreamReader sr = new StreamReader(filePath, enc))
                {
                    ret = await sr.ReadToEndAsync();
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Shift-JISでテキスト読込(非同期)
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static async Task<string> ReadSJISTextAsync(string filePath)
        {
            // The shift_jis lookup is evaluated as an argument before ReadTextAsync's try block
            // runs. If that encoding is unavailable, the exception reaches the caller instead of
            // becoming an empty string.
            return await ReadTextAsync(filePath, Encoding.GetEncoding("shift_jis"));
        }

        /// <summary>
        /// UTF8でテキスト読込(非同期)
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static async Task<string> ReadUTF8TextAsync(string filePath)
        {
            return await ReadTextAsync(filePath, Encoding.UTF8);
        }

        /// <summary>
        /// テキスト読込
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReadText(string filePath)
        {
            // Synchronous counterpart of ReadTextAsync, with the same BOM detection and the same
            // empty-string result on any failure.
            string ret = string.Empty;

            try
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    ret = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// テキスト読込
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public static string ReadText(string filePath, Encoding enc)
        {
            // Synchronous counterpart of the encoding overload; a BOM in the file still overrides
            // enc.
            string ret = string.Empty;

            try
            {
                using (StreamReader sr = new StreamReader(filePath, enc))
                {
                    ret = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Shift-JISでテキスト読込
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReadSJISText(string filePath)
        {
            // As in ReadSJISTextAsync, a failing shift_jis lookup is thrown to the caller rather
            // than turned into an empty string.
            return ReadText(filePath, Encoding.GetEncoding("shift_jis"));
        }

        /// <summary>
        /// UTF8でテキスト読込
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReadUTF8Text(string filePath)
        {
            return ReadText(filePath, Encoding.UTF8);
        }

        /// <summary>
        /// テキスト書込(非同期)
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="append">true:追記 / false:上書き</param>
        /// <returns></returns>
        public static async Task<bool> WriteTextAsync(string text, string filePath, bool append)
        {
            // Creates the file if it is absent, and append false truncates an existing file first.
            // Without an explicit encoding, StreamWriter writes UTF-8 with no byte order mark. The
            // result becomes true once WriteAsync completes inside the using block, and stays
            // false on any exception such as a bad path, denied access or a locked file.
            bool ret = false;

            try
            {
                using (StreamWriter sw = new StreamWriter(filePath, append))
                {
                    await sw.WriteAsync(text);
                    ret = true;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// テキスト書込(非同期)
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="append"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public static async Task<bool> WriteTextAsync(string text, string filePath, bool append, Encoding enc)
        {
            // With Encoding.UTF8 the writer emits a BOM when it starts at position 0, that is, for
            // a new or overwritten file. It emits none when appending to a non-empty file.
            bool ret = false;

            try
            {
                using (StreamWriter sw = new StreamWriter(filePath, append, enc))
                {
                    await sw.WriteAsync(text);
                    ret = true;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Shift-JISでテキスト書込(非同期)
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="append"></param>
        /// <returns></returns>
        public static async Task<bool> WriteSJISTextAsync(string text, string filePath, bool append = false)
        {
            // append defaults to false, so a call without it overwrites the file. The encoding
            // lookup runs before WriteTextAsync's try block, so its failure reaches the caller.
            return await WriteTextAsync(text, filePath, append, Encoding.GetEncoding("shift_jis"));
        }

        /// <summary>
        /// UTF8でテキスト書込(非同期)
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="append"></param>
        /// <returns></returns>
        public static async Task<bool> WriteUTF8TextAsync(string text, string filePath, bool append = false)
        {
            return await WriteTextAsync(text, filePath, append, Encoding.UTF8);
        }

        /// <summary>
        /// テキスト書込
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="append">true:追記 / false:上書き</param>
        /// <returns></returns>
        public static bool WriteText(string text, string filePath, bool append)
        {
            // Synchronous counterpart of the encoding-less WriteTextAsync: UTF-8 without BOM, true
            // on completion and false on any exception.
            bool ret = false;

            try
            {
                using (StreamWriter sw = new StreamWriter(filePath, append))
                {
                    sw.Write(text);
                    ret = true;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// テキスト書込
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="append"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public static bool WriteText(string text, string filePath, bool append, Encoding enc)
        {
            // Synchronous counterpart of the encoding overload, with the same BOM behaviour for
            // UTF-8 at the start of a file.
            bool ret = false;

            try
            {
                using (StreamWriter sw = new StreamWriter(filePath, append, enc))
                {
                    sw.Write(text);
                    ret = true;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Shift-JISでテキスト書込
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="append"></param>
        /// <returns></returns>
        public static bool WriteSJISText(string text, string filePath, bool append = false)
        {
            // A failing shift_jis lookup escapes to the caller here too, because it is evaluated
            // before WriteText's try block.
            return WriteText(text, filePath, append, Encoding.GetEncoding("shift_jis"));
        }

        /// <summary>
        /// UTF8でテキスト書込
        /// </summary>
        /// <param name="text"></param>
        /// <param name="filePath"></param>
        /// <param name="append"></param>
        /// <returns></returns>
        public static bool WriteUTF8Text(string text, string filePath, bool append = false)
        {
            return WriteText(text, filePath, append, Encoding.UTF8);
        }

        /// <summary>
        /// プロセス実行
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="parameter"></param>
        public static void ExecProcess(string filePath, string parameter)
        {
            // Launch failures such as a missing file are swallowed. The started Process is not
            // kept, so the caller cannot wait for the child or read its exit code.
            try
            {
                Process.Start(filePath, parameter);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 背景プロセス実行
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="parameter"></param>
        public static void ExecBackgroundProcess(string filePath, string parameter)
        {
            try
            {
                // UseShellExecute false is required for CreateNoWindow to take effect. It also
                // means filePath must name an executable rather than a document to be opened
                // through a file association.
                Process.Start(new ProcessStartInfo
                {
                    FileName = filePath,
                    Arguments = parameter,
                    CreateNoWindow = true,
                    UseShellExecute = false,
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// システム再起動(サインオフを実施せずに突然強制再起動させることが可能)
        /// </summary>
        public static void RebootSystem()
        {
            // Restarts with -r and no delay (-t 0). The method returns as soon as shutdown.exe is
            // started and reports nothing if the launch fails.
            ExecBackgroundProcess("shutdown.exe", "-r -t 0");
        }

        /// <summary>
        /// Iniファイルから数値情報を読み出し
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="filePath"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int ReadIntFromIni(string section, string key, string filePath, int defaultValue = -1)
        {
            // Reads the key as text with "" as the INI default, so a missing key and a stored
            // number can be told apart. For example, "42" returns 42, while a missing key, "" or
            // "abc" returns defaultValue (-1 unless given). A value outside the Int32 range such
            // as "3000000000" also fails TryParse and falls back.
            string readText = ReadStringFromIni(section, key, filePath, "");
            int readValue = 0;
            if (int.TryParse(readText, out readValue))
            {
                return readValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Iniファイルから文字列を読み出し
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="filePath"></param>
        /// <param name="defaultValue"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
        public static string ReadStringFromIni(string section, string key, string filePath, string defaultValue = "", int maxLength = 4096)
        {
            // The buffer holds maxLength characters including the terminator, so longer values
            // come back cut to maxLength-1 characters. defaultValue is returned when the section
            // or key is absent, and the character count returned by the API is ignored.
            StringBuilder readOutput = new StringBuilder(maxLength);
            NativeMethods.GetPrivateProfileString(section, key, defaultValue, readOutput, maxLength, filePath);
            return readOutput.ToString();
        }

        /// <summary>
        /// Iniファイルに数値情報を書き込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="filePath"></param>
        public static void WriteIntToIni(string section, string key, int value, string filePath)
        {
            // The value is stored as decimal text so that ReadIntFromIni can parse it back with
            // int.TryParse.
            string valueText = $"{value}";
            WriteStringToIni(section, key, valueText, filePath);
        }

        /// <summary>
        /// Iniファイルに文字列を書き込み
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="filePath"></param>
        public static void WriteStringToIni(string section, string key, string value, string filePath)
        {
            // WritePrivateProfileString creates the file, section and key as needed. Its success
            // result is not passed back to the caller.
            NativeMethods.WritePrivateProfileString(section, key, value, filePath);
        }

        /// <summary>
        /// OSのアクセントカラー取得
        /// </summary>
        /// <returns></returns>
        public static System.Windows.Media.Color GetOSAccentColor()
        {
            try
            {
                // Registry.GetValue returns the supplied default 0 when the value name is missing
                // and null when the key itself is missing. The unboxing cast below throws on null,
                // and the catch then falls through to the fallback color, just as a stored 0 does.
                Object RegValue = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", @"AccentColor", 0);
                int colorValue = (int)RegValue;
                if (0 != colorValue)
                {
                    // The code treats the DWORD as 0xAABBGGRR. GetBytes on little-endian Windows
                    // puts the lowest byte first, so bytes[0] is red and bytes[3] is alpha; for
                    // example, 0x80302010 gives a=0x80, b=0x30, g=0x20, r=0x10.
                    byte[] bytes = System.BitConverter.GetBytes(colorValue);
                    byte a = bytes[3];
                    byte b = bytes[2];
                    byte g = bytes[1];
                    byte r = bytes[0];
                    return System.Windows.Media.Color.FromArgb(a, r, g, b);
                }
            }
            catch (Exception)
            {
            }
            // 取得失敗した場合はWindowsのデフォルトカラーを使う
            return System.Windows.Media.Color.FromArgb(0xff, 0x00, 0x78, 0xd7);
        }

        /// <summary>
        /// ユーザー一覧を返却する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="bGetAD"></param>
        /// <returns></returns>
        public static List<string> GetUserList(Window owner, bool bGetAD = false)
        {
            // Lists accounts whose Domain equals the machine name, that is, local accounts. The
            // machine name passes through EscapeWql before being placed inside the quoted WQL
            // condition. On any exception the method shows an error box and returns null rather
            // than an empty list, so callers must test for null.
            try
            {
                List<string> ret = new List<string>();
                using (ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(
                    new SelectQuery("Win32_UserAccount",
                    "Domain='" + EscapeWql(Environment.MachineName) + "'")))
                {
                    foreach (ManagementObject currentObj in objSearcher.Get())
                    {
                        var disabled = currentObj["Disabled"] as bool?;
                        // Comparing a bool? to false is true only when the property is present and
                        // false. Disabled accounts, and entries lacking the property, are skipped.
                        if (disabled.HasValue && false == disabled)
                        {
                            ret.Add(currentObj["Name"].ToString());
                        }
                    }
                }
                // With bGetAD the signed-in user is looked up by UserDomainName and UserName and
                // added under the same enabled rule. When that user is itself a local account,
                // UserDomainName equals the machine name and the name can appear twice in the
                // list.
                if (bGetAD)
                {
                    using (ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(
                        new SelectQuery("Win32_UserAccount",
                        "Domain='" + EscapeWql(Environment.UserDomainName) + "' AND Name='" + EscapeWql(Environment.UserName) +  "'")))
                    {
                        foreach (ManagementObject currentObj in objSearcher.Get())
                        {
                            var disabled = currentObj["Disabled"] as bool?;
                            if (disabled.HasValue && false == disabled)
                            {
                                ret.Add(currentObj["Name"].ToString());
                            }
                        }
                    }
                }

                // The list is returned only when every query succeeded; a failure in the second
                // query discards the local names gathered before it.
                return ret;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "ユーザーの作成に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        /// <summary>
        /// ユーザーを作成する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <param name="AdminRight"></param>
        /// <returns></returns>
        public static bool CreateUser(Window owner, string UserName, string Password, bool AdminRight)
        {
            try
            {
                // An empty or null name returns false without any message box.
                if (string.IsNullOrEmpty(UserName))
                {
                    return false;
                }

                // Binds to the local machine through the WinNT provider. Children.Add creates a
                // pending user entry that does not exist on the system until CommitChanges.
                using (DirectoryEntry localComputer = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer"))
                using (DirectoryEntry NewUser = localComputer.Children.Add(UserName, "user"))
                {
                    // The password and an empty Description are set on the pending entry and saved
                    // by CommitChanges. Any rejection by the system, such as an existing name or a
                    // password refused by policy, throws and ends in the error box with false.
                    NewUser.Invoke("SetPassword", new object[] { Password });
                    NewUser.Invoke("Put", new object[] { "Description", "" });
                    NewUser.CommitChanges();

                    // Group membership is added only after the commit, because the group's Add
                    // needs the user's ADsPath to resolve to an existing account. Administrators
                    // get only the Administrators group and other users only the Users group. A
                    // failure here leaves the committed account in place while the method returns
                    // false.
                    if (AdminRight)
                    {
                        using (DirectoryEntry group = localComputer.Children.Find("Administrators", "group"))
                        {
                            if (group != null)
                            {
                                group.Invoke("Add", new object[] { NewUser.Path });
                            }
                        }
                    }
                    else
                    {
                        using (DirectoryEntry group = localComputer.Children.Find("Users", "group"))
                        {
                            if (group != null)
                            {
                                group.Invoke("Add", new object[] { NewUser.Path });
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "ユーザーの作成に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// ユーザーを削除する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public static bool DeleteUser(Window owner, string UserName)
        {
            try
            {
                // An empty or null name returns false without any message box.
                if (string.IsNullOrEmpty(UserName))
                {
                    return false;
                }

                // Shows the name and asks for confirmation; any answer other than Yes returns
                // false without touching accounts.
                if (MessageBoxResult.Yes != MessageBox.Show(owner, "以下のユーザーを削除します" + Environment.NewLine + Environment.NewLine + UserName,
                    "ユーザー削除", MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    return false;
                }

                // Children.Find without a class name matches a child of any class with that name.
                // It throws when none exists, which ends in the error box with false.
                using (DirectoryEntry localComputer = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer"))
                using (DirectoryEntry RemoveUser = localComputer.Children.Find(UserName))
                {
                    localComputer.Children.Remove(RemoveUser);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "ユーザーの削除に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// ユーザーのSIDを返却する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public static string GetUserSID(Window owner, string UserName)
        {
            try
            {
                // An empty or null name returns null without any message box.
                if (string.IsNullOrEmpty(UserName))
                {
                    return null;
                }

                string SID = "";

                using (DirectoryEntry localComputer = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer"))
                using (DirectoryEntry User = localComputer.Children.Find(UserName))
                {
                    // objectSid holds the binary SID. SecurityIdentifier reads it from offset 0,
                    // and ToString gives the "S-1-5-…" string form. A missing user or property
                    // ends in the error box with null.
                    SID = new SecurityIdentifier((byte[])User.Properties["objectSid"].Value, 0).ToString();
                }

                return SID;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "ユーザー情報の取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }

        /// <summary>
        /// トースト・バルーン通知の状態を返却する
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static bool IsEnabledToastBalloon(Window owner)
        {
            try
            {
                // Starts true, so a missing key or a missing ToastEnabled value counts as enabled.
                // Only a stored 0 turns the result false, and any other number such as 2 still
                // counts as enabled.
                bool enabled = true;
                // Choosing the view by OS bitness lets a 32-bit process on 64-bit Windows read the
                // native 64-bit hive instead of the redirected one.
                RegistryView regView = RegistryView.Registry32;
                if (Environment.Is64BitOperatingSystem)
                {
                    regView = RegistryView.Registry64;
                }

                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView))
                {
                    if (rgDef != null)
                    {
                        // The key is opened writable although it is only read, so a process
                        // without write access to HKLM throws here and the catch reports it.
                        using (RegistryKey rgSB = rgDef.OpenSubKey(REG_KEY_TOASTBALLOON, true))
                        {
                            if (rgSB != null)
                            {
                                // The Int32 cast requires a DWORD value; a value of another type
                                // throws and ends in the catch.
                                Int32 intVal = (Int32)rgSB.GetValue(REG_EN_TOASTBALLOON, REG_VALUE_ENABLED);
                                if (REG_VALUE_DISABLED == intVal)
                                {
                                    enabled = false;
                                }
                                // Close and the enclosing using both release the key; the second
                                // release does nothing.
                                rgSB.Close();
                            }
                        }
                    }
                }

                return enabled;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "トースト・バルーン通知の状態取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // After the error box the result is true, the same as the not-configured default.
            return true;
        }

        /// <summary>
        /// USBストレージデバイスの状態を返却する
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static bool IsEnabledUSBStorage(Window owner)
        {
            try
            {
                // Deny_All has the inverted meaning: a missing key, a missing value or 0 counts as
                // enabled. Only a stored 1 reports USB storage as disabled, and other numbers
                // count as enabled.
                bool enabled = true;
                RegistryView regView = RegistryView.Registry32;
                if (Environment.Is64BitOperatingSystem)
                {
                    regView = RegistryView.Registry64;
                }

                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView))
                {
                    if (rgDef != null)
                    {
                        using (RegistryKey rgUSB = rgDef.OpenSubKey(REG_KEY_USBSTORAGE, true))
                        {
                            if (rgUSB != null)
                            {
                                Int32 intVal = (Int32)rgUSB.GetValue(REG_EN_USBSTORAGE, REG_VALUE_DISABLED);
                                if (REG_VALUE_ENABLED == intVal)
                                {
                                    enabled = false;
                                }
                                rgUSB.Close();
                            }
                        }
                    }
                }

                return enabled;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "USBストレージデバイスの状態取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return true;
        }

        /// <summary>
        /// ドライバ配信設定の状態を返却する
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static bool IsEnabledDriverDelivery(Window owner)
        {
            try
            {
                // Starts false, so a missing key or value, or any number other than 1, reads as
                // false. Only ExcludeWUDriversInQualityUpdate equal to 1 reads as true. After an
                // exception the method returns true following the error box, not the false used
                // for a missing key.
                bool enabled = false;
                RegistryView regView = RegistryView.Registry32;
                if (Environment.Is64BitOperatingSystem)
                {
                    regView = RegistryView.Registry64;
                }

                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView))
                {
                    if (rgDef != null)
                    {
                        using (RegistryKey rgWD = rgDef.OpenSubKey(REG_KEY_DRIVER_DELIVERY, true))
                        {
                            if (rgWD != null)
                            {
                                Int32 intVal = (Int32)rgWD.GetValue(REG_EN_DRIVER_DELIVERY, REG_VALUE_DISABLED);
                                if (REG_VALUE_ENABLED == intVal)
                                {
                                    enabled = true;
                                }
                                rgWD.Close();
                            }
                        }
                    }
                }

                return enabled;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "ドライバ配信設定の状態取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return true;
        }

        /// <summary>
        /// ドライバ配信設定を変更する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="bEnabled"></param>
        /// <returns></returns>
        public static bool SetEnabledDriverDelivery(Window owner, bool bEnabled)
        {
            try
            {
                // On a 64-bit OS the value is written to the 64-bit view first, and the 32-bit
                // view is written on every OS, so both views hold the same DWORD after a
                // successful call. For example, bEnabled true writes 1 to both views.
                if (Environment.Is64BitOperatingSystem)
                {
                    // 64bit
                    using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    {
                        if (rgDef != null)
                        {
                            // CreateSubKey opens the key for writing and creates any missing part
                            // of the path, so the policy key need not exist beforehand.
                            using (RegistryKey rgWD = rgDef.CreateSubKey(REG_KEY_DRIVER_DELIVERY))
                            {
                                if (rgWD != null)
                                {
                                    Int32 intVal = REG_VALUE_DISABLED;
                                    if (bEnabled)
                                    {
                                        intVal = REG_VALUE_ENABLED;
                                    }
                                    // RegistryValueKind.DWord stores a 32-bit number, which is
                                    // what the Int32 cast in IsEnabledDriverDelivery expects.
                                    rgWD.SetValue(REG_EN_DRIVER_DELIVERY, intVal, RegistryValueKind.DWord);
                                    rgWD.Close();
                                }
                            }
                        }
                    }
                }
                // 32bit
                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    if (rgDef != null)
                    {
                        using (RegistryKey rgWD = rgDef.CreateSubKey(REG_KEY_DRIVER_DELIVERY))
                        {
                            if (rgWD != null)
                            {
                                Int32 intVal = REG_VALUE_DISABLED;
                                if (bEnabled)
                                {
                                    intVal = REG_VALUE_ENABLED;
                                }
                                rgWD.SetValue(REG_EN_DRIVER_DELIVERY, intVal, RegistryValueKind.DWord);
                                rgWD.Close();
                            }
                        }
                    }
                }
                // True means both writes went through. If the 32-bit write throws after the 64-bit
                // one succeeded, the 64-bit value stays changed while false is returned.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "ドライバ配信設定に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// セキュリティー設定の状態を返却する
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static bool IsEnabledVBSSecurity(Window owner)
        {
            try
            {
                // Starts false, so only Enabled equal to 1 under the
                // HypervisorEnforcedCodeIntegrity key reads as true; a missing key, a missing
                // value or 0 reads as false. After an exception the error box is shown and true is
                // returned.
                bool enabled = false;
                RegistryView regView = RegistryView.Registry32;
                if (Environment.Is64BitOperatingSystem)
                {
                    regView = RegistryView.Registry64;
                }

                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView))
                {
                    if (rgDef != null)
                    {
                        using (RegistryKey rgWD = rgDef.OpenSubKey(REG_KEY_VBSSECURITY, true))
                        {
                            if (rgWD != null)
                            {
                                Int32 intVal = (Int32)rgWD.GetValue(REG_EN_VBSSECURITY, REG_VALUE_DISABLED);
                                if (REG_VALUE_ENABLED == intVal)
                                {
                                    enabled = true;
                                }
                                rgWD.Close();
                            }
                        }
                    }
                }

                return enabled;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "セキュリティー設定の状態取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return true;
        }

        /// <summary>
        /// セキュリティー設定を変更する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="bEnabled"></param>
        /// <returns></returns>
        public static bool SetEnabledVBSSecurity(Window owner, bool bEnabled)
        {
            try
            {
                // Uses the same two-view write order as SetEnabledDriverDelivery. bEnabled true
                // writes 1 and false writes 0 as a DWORD under the code integrity scenario key,
                // creating the key if needed.
                if (Environment.Is64BitOperatingSystem)
                {
                    // 64bit
                    using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    {
                        if (rgDef != null)
                        {
                            using (RegistryKey rgWD = rgDef.CreateSubKey(REG_KEY_VBSSECURITY))
                            {
                                if (rgWD != null)
                                {
                                    Int32 intVal = REG_VALUE_DISABLED;
                                    if (bEnabled)
                                    {
                                        intVal = REG_VALUE_ENABLED;
                                    }
                                    rgWD.SetValue(REG_EN_VBSSECURITY, intVal, RegistryValueKind.DWord);
                                    rgWD.Close();
                                }
                            }
                        }
                    }
                }
                // 32bit
                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    if (rgDef != null)
                    {
                        using (RegistryKey rgWD = rgDef.CreateSubKey(REG_KEY_VBSSECURITY))
                        {
                            if (rgWD != null)
                            {
                                Int32 intVal = REG_VALUE_DISABLED;
                                if (bEnabled)
                                {
                                    intVal = REG_VALUE_ENABLED;
                                }
                                rgWD.SetValue(REG_EN_VBSSECURITY, intVal, RegistryValueKind.DWord);
                                rgWD.Close();
                            }
                        }
                    }
                }
                // A failure in the 32-bit write after a successful 64-bit write leaves the views
                // different while false is returned.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "セキュリティー設定に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// トースト・バルーン通知の設定を変更する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="bEnabled"></param>
        /// <returns></returns>
        public static bool SetEnabledToastBalloon(Window owner, bool bEnabled)
        {
            try
            {
                // ToastEnabled uses the direct mapping, writing 1 when bEnabled is true and 0 when
                // it is false, first to the 64-bit view on a 64-bit OS and then to the 32-bit
                // view.
                if (Environment.Is64BitOperatingSystem)
                {
                    // 64bit
                    using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    {
                        if (rgDef != null)
                        {
                            using (RegistryKey rgSB = rgDef.CreateSubKey(REG_KEY_TOASTBALLOON))
                            {
                                if (rgSB != null)
                                {
                                    Int32 intVal = REG_VALUE_DISABLED;
                                    if (bEnabled)
                                    {
                                        intVal = REG_VALUE_ENABLED;
                                    }
                                    rgSB.SetValue(REG_EN_TOASTBALLOON, intVal, RegistryValueKind.DWord);
                                    rgSB.Close();
                                }
                            }
                        }
                    }
                }
                // 32bit
                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    if (rgDef != null)
                    {
                        using (RegistryKey rgSB = rgDef.CreateSubKey(REG_KEY_TOASTBALLOON))
                        {
                            if (rgSB != null)
                            {
                                Int32 intVal = REG_VALUE_DISABLED;
                                if (bEnabled)
                                {
                                    intVal = REG_VALUE_ENABLED;
                                }
                                rgSB.SetValue(REG_EN_TOASTBALLOON, intVal, RegistryValueKind.DWord);
                                rgSB.Close();
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "トースト・バルーン通知の設定に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// USBストレージデバイスの設定を変更する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="bEnabled"></param>
        /// <returns></returns>
        public static bool SetEnabledUSBStorage(Window owner, bool bEnabled)
        {
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    // 64bit
                    using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    {
                        if (rgDef != null)
                        {
                            using (RegistryKey rgUSB = rgDef.CreateSubKey(REG_KEY_USBSTORAGE))
                            {
                                if (rgUSB != null)
                                {
                                    // The mapping is inverted: bEnabled true writes Deny_All = 0
                                    // and false writes 1, which IsEnabledUSBStorage reads back as
                                    // enabled and disabled respectively.
                                    Int32 intVal = REG_VALUE_ENABLED;
                                    if (bEnabled)
                                    {
                                        intVal = REG_VALUE_DISABLED;
                                    }
                                    rgUSB.SetValue(REG_EN_USBSTORAGE, intVal, RegistryValueKind.DWord);
                                    rgUSB.Close();
                                }
                            }
                        }
                    }
                }
                // 32bit
                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    if (rgDef != null)
                    {
                        using (RegistryKey rgUSB = rgDef.CreateSubKey(REG_KEY_USBSTORAGE))
                        {
                            if (rgUSB != null)
                            {
                                Int32 intVal = REG_VALUE_ENABLED;
                                if (bEnabled)
                                {
                                    intVal = REG_VALUE_DISABLED;
                                }
                                rgUSB.SetValue(REG_EN_USBSTORAGE, intVal, RegistryValueKind.DWord);
                                rgUSB.Close();
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "USBストレージデバイスの設定に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }


        /// <summary>
        /// 自動ログオンの状態を返却する
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static bool IsEnabledAutoLogon(Window owner)
        {
            try
            {
                // Starts false, so a missing Winlogon key reads as disabled.
                bool enabled = false;
                RegistryView regView = RegistryView.Registry32;
                if (Environment.Is64BitOperatingSystem)
                {
                    regView = RegistryView.Registry64;
                }

                using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView))
                {
                    if (rgDef != null)
                    {
                        using (RegistryKey rgAL = rgDef.OpenSubKey(REG_KEY_AUTOLOGON, true))
                        {
                            if (rgAL != null)
                            {
                                // AutoAdminLogon is read as a string that defaults to "0" when the
                                // value is missing, and only exactly "1" counts as enabled. If the
                                // value is stored as a DWORD, the string cast throws, the error
                                // box appears and false is returned.
                                string strVal = (string)rgAL.GetValue(REG_EN_AUTOADMINLOGON, REG_VALUE_DISABLED.ToString());
                                if (strVal == REG_VALUE_ENABLED.ToString())
                                {
                                    enabled = true;
                                }
                                rgAL.Close();
                            }
                        }
                    }
                }

                return enabled;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "自動ログオンの状態取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        /// <summary>
        /// 自動ログオンの設定を変更する
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="bEnabled"></param>
        /// <returns></returns>
        public static bool SetEnabledAutoLogon(Window owner, string username, string password, bool bEnabled)
        {
            try
            {
                // Enabling requires a non-empty username; otherwise InvalidDataException lands in
                // the catch and shows the error box. The three values are written as REG_SZ, and a
                // null password makes SetValue throw before the 32-bit view is written.
                if (bEnabled)
                {
                    // 自動ログオンを有効にする
                    if (string.IsNullOrEmpty(username))
                    {
                        throw new InvalidDataException();
                    }
                    if (Environment.Is64BitOperatingSystem)
                    {
                        // 64bit
                        using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                        {
                            if (rgDef != null)
                            {
                                using (RegistryKey rgAL = rgDef.CreateSubKey(REG_KEY_AUTOLOGON))
                                {
                                    if (rgAL != null)
                                    {
                                        // Within each view the order is flag, user name, then
                                        // password, using CreateSubKey so that a missing Winlogon
                                        // key is created.
                                        rgAL.SetValue(REG_EN_AUTOADMINLOGON, REG_VALUE_ENABLED.ToString(), RegistryValueKind.String);
                                        rgAL.SetValue(REG_EN_DEFAULTUSERNAME, username, RegistryValueKind.String);
                                        rgAL.SetValue(REG_EN_DEFAULTPASSWORD, password, RegistryValueKind.String);
                                        rgAL.Close();
                                    }
                                }
                            }
                        }
                    }
                    // 32bit
                    using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        if (rgDef != null)
                        {
                            using (RegistryKey rgAL = rgDef.CreateSubKey(REG_KEY_AUTOLOGON))
                            {
                                if (rgAL != null)
                                {
                                    rgAL.SetValue(REG_EN_AUTOADMINLOGON, REG_VALUE_ENABLED.ToString(), RegistryValueKind.String);
                                    rgAL.SetValue(REG_EN_DEFAULTUSERNAME, username, RegistryValueKind.String);
                                    rgAL.SetValue(REG_EN_DEFAULTPASSWORD, password, RegistryValueKind.String);
                                    rgAL.Close();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // 自動ログオンを無効にする
                    if (Environment.Is64BitOperatingSystem)
                    {
                        // 64bit
                        using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                        {
                            if (rgDef != null)
                            {
                                // Disabling uses OpenSubKey, so nothing is written to a view where
                                // the Winlogon key is absent. DeleteValue with false ignores
                                // values that are already missing, and the flag is set to "0"
                                // rather than deleted.
                                using (RegistryKey rgAL = rgDef.OpenSubKey(REG_KEY_AUTOLOGON, true))
                                {
                                    if (rgAL != null)
                                    {
                                        rgAL.DeleteValue(REG_EN_DEFAULTUSERNAME, false);
                                        rgAL.DeleteValue(REG_EN_DEFAULTPASSWORD, false);
                                        rgAL.SetValue(REG_EN_AUTOADMINLOGON, REG_VALUE_DISABLED.ToString(), RegistryValueKind.String);
                                        rgAL.Close();
                                    }
                                }
                            }
                        }
                    }
                    // 32bit
                    using (RegistryKey rgDef = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        if (rgDef != null)
                        {
                            using (RegistryKey rgAL = rgDef.OpenSubKey(REG_KEY_AUTOLOGON, true))
                            {
                                if (rgAL != null)
                                {
                                    rgAL.DeleteValue(REG_EN_DEFAULTUSERNAME, false);
                                    rgAL.DeleteValue(REG_EN_DEFAULTPASSWORD, false);
                                    rgAL.SetValue(REG_EN_AUTOADMINLOGON, REG_VALUE_DISABLED.ToString(), RegistryValueKind.String);
                                    rgAL.Close();
                                }
                            }
                        }
                    }
                }

                {
                    // 設定されたか確認
                    int nCounter = 0;
                    // Sleeps 500 ms before each check, so even an immediate match costs one
                    // interval. nCounter reaches 11 on the eleventh pass and throws
                    // InvalidOperationException, so the method gives up after 10 checks and about
                    // 5.5 s of blocking the calling thread. Each check calls IsEnabledAutoLogon,
                    // which shows its own error box and returns false on a read failure, so when
                    // disabling, a read error counts as a match.
                    do
                    {
                        nCounter++;
                        System.Threading.Thread.Sleep(INT_AUTOLOGON_SET_CHECK_INTV_MSEC);
                        if (INT_AUTOLOGON_SET_CHECK_MAX_COUNT < nCounter)
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    while (IsEnabledAutoLogon(owner) != bEnabled);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "自動ログオンの設定に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// 物理メモリ容量を返却する
        /// </summary>
        /// <returns></returns>
        public static long GetPhysicalMemoryGB()
        {
            try
            {
                // TotalVisibleMemorySize is in KB and is divided by 1048576 (1024×1024) with
                // truncation. For example, 16,658,364 KB gives 15, not 16. Only the first instance
                // is read, and a parse failure or any query failure yields 0.
                long memory = 0;

                using (var mc = new ManagementClass("Win32_OperatingSystem"))
                using (var moc = mc.GetInstances())
                {
                    foreach (var item in moc)
                    {
                        try
                        {
                            // 単位がKB
                            memory = long.Parse(item["TotalVisibleMemorySize"].ToString());
                        }
                        catch (Exception)
                        {
                            memory = 0;
                        }

                        // foreach does not dispose the objects it yields, so the instance is
                        // released by hand before leaving the loop.
                        item.Dispose();

                        break;
                    }
                }

                // GBに変換
                memory = memory / 1048576;
                return (int)memory;
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// システムが存在するディスク領域の利用可能な空きサイズを返却する
        /// </summary>
        /// <returns></returns>
        public static long GetSystemDriveAvailableFreeSizeGB()
        {
            try
            {
                // Takes the root of the system directory, for example "C:\" from
                // "C:\Windows\system32", which has the same "C:\" form as DriveInfo.Name. A
                // missing root or an unmatched drive returns 0.
                string systemDriveRoot = Path.GetPathRoot(System.Environment.SystemDirectory);
                if (string.IsNullOrEmpty(systemDriveRoot))
                {
                    return 0;
                }
                
                // The == comparison is case-sensitive, so the roots must match exactly as both
                // APIs report them.
                var target = DriveInfo.GetDrives().FirstOrDefault(x => (x.Name == systemDriveRoot));
                if (null == target)
                {
                    return 0;
                }

                // GBに変換
                return (int)(target.AvailableFreeSpace / 1073741824);
            }
            catch (Exception)
            {
            }

            return 0;
        }

        #region 共通
        ///////////////////////////////////////////////////////////////////////////////////////////
        // 機能：共通
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Registry 上の値
        /// </summary>
        private const int REG_VALUE_DISABLED = 0;
        /// <summary>
        /// Together with REG_VALUE_DISABLED, these are stored as DWORD data by the SetEnabled
        /// methods. Through ToString they also serve as the "0" and "1" strings of AutoAdminLogon.
        /// </summary>
        private const int REG_VALUE_ENABLED = 1;
        #endregion

        #region トースト・バルーン通知
        ///////////////////////////////////////////////////////////////////////////////////////////
        // 機能：トースト・バルーン通知
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Registry のキー
        /// </summary>
        private const string REG_KEY_TOASTBALLOON = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\PushNotifications";
        /// <summary>
        /// ToastEnabled reads as enabled when absent; only 0 disables it.
        /// </summary>
        private const string REG_EN_TOASTBALLOON = "ToastEnabled";
        #endregion

        #region USBストレージデバイス
        ///////////////////////////////////////////////////////////////////////////////////////////
        // 機能：USBストレージデバイス
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Registry のキー
        /// </summary>
        private const string REG_KEY_USBSTORAGE = @"Software\Policies\Microsoft\Windows\RemovableStorageDevices";
        /// <summary>
        /// Deny_All set to 1 denies removable storage access, so the stored number is the opposite
        /// of what IsEnabledUSBStorage returns.
        /// </summary>
        private const string REG_EN_USBSTORAGE = @"Deny_All";
        #endregion

        #region 自動ログオンユーザー
        ///////////////////////////////////////////////////////////////////////////////////////////
        // 機能：自動ログオンユーザー
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Registry のキー
        /// </summary>
        private const string REG_KEY_AUTOLOGON = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon";
        /// <summary>
        /// AutoAdminLogon holds "1" or "0". The user name and password values below are written
        /// when automatic logon is enabled and deleted when it is disabled.
        /// </summary>
        private const string REG_EN_AUTOADMINLOGON = "AutoAdminLogon";
        private const string REG_EN_DEFAULTUSERNAME = "DefaultUserName";
        private const string REG_EN_DEFAULTPASSWORD = "DefaultPassword";

        /// <summary>
        /// 値が設定される項目の期待値確認用間隔[millisecond]
        /// </summary>
        private const int INT_AUTOLOGON_SET_CHECK_INTV_MSEC = 500;
        /// <summary>
        /// 期待する値が設定されるまで何度試みさせるか
        /// </summary>
        private const int INT_AUTOLOGON_SET_CHECK_MAX_COUNT = 10;
        #endregion

        #region セキュリティー設定
        ///////////////////////////////////////////////////////////////////////////////////////////
        // 機能：ドライバ配信制御
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Registry のキー
        /// </summary>
        private const string REG_KEY_DRIVER_DELIVERY = "SOFTWARE\\Policies\\Microsoft\\Windows\\WindowsUpdate";
        /// <summary>
        /// Only the value 1 makes IsEnabledDriverDelivery report true; SetEnabledDriverDelivery
        /// writes 1 or 0 here as a DWORD.
        /// </summary>
        private const string REG_EN_DRIVER_DELIVERY  = "ExcludeWUDriversInQualityUpdate";
        #endregion

        #region VBSセキュリティー設定
        ///////////////////////////////////////////////////////////////////////////////////////////
        // 機能：VBSセキュリティー設定
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Registry のキー
        /// </summary>
        private const string REG_KEY_VBSSECURITY = "SYSTEM\\CurrentControlSet\\Control\\DeviceGuard\\Scenarios\\HypervisorEnforcedCodeIntegrity";
        /// <summary>
        /// A value of 1 under the HypervisorEnforcedCodeIntegrity scenario key reads as enabled in
        /// IsEnabledVBSSecurity.
        /// </summary>
        private const string REG_EN_VBSSECURITY = "Enabled";
        #endregion
    }
}
