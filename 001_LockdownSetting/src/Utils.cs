using System;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Management;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;
using System.Windows.Media;
using Microsoft.Win32;

namespace LockdownSetting {
	public class Utils {

		private const int GWL_STYLE = -16;
		private const long WS_SYSMENU = 0x00080000L;

		private const int REG_VALUE_DISABLED = 0;
		private const int REG_VALUE_ENABLED  = 1;

		private const string REG_KEY_TOASTBALLOON = @"SOFTWARE\Microsoft\Windows\CurrentVersion\PushNotifications";
		private const string REG_EN_TOASTBALLOON  = "ToastEnabled";

		private const string REG_KEY_USBSTORAGE = @"Software\Policies\Microsoft\Windows\RemovableStorageDevices";
		private const string REG_EN_USBSTORAGE  = "Deny_All";

		private const string REG_KEY_AUTOLOGON            = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon";
		private const string REG_EN_AUTOADMINLOGON        = "AutoAdminLogon";
		private const string REG_EN_DEFAULTUSERNAME       = "DefaultUserName";
		private const string REG_EN_DEFAULTPASSWORD       = "DefaultPassword";
		private const string REG_EN_DEFAULTDOMAINNAME     = "DefaultDomainName";

		public static string ExpandFilePath(string filePath) {
			if (string.IsNullOrEmpty(filePath) == false) {
				if (filePath.Contains("%EXECUTEPATH%")) {
					filePath = filePath.Replace("%EXECUTEPATH%", Utils.GetExecutePath());
				}
				filePath = Environment.ExpandEnvironmentVariables(filePath);
			}
			return filePath;
		}

		public static void HideSystemMenu(IntPtr hWnd) {

			int dwStyle = NativeMethods.GetWindowLong(hWnd, GWL_STYLE);
			dwStyle &= ~(int)WS_SYSMENU;
			NativeMethods.SetWindowLong(hWnd, GWL_STYLE, dwStyle);
		}

		public static List<DriveInfo> GetFixedDrives() {
			var DriveList = new List<DriveInfo>();
			foreach (var d in DriveInfo.GetDrives()) {
				if (d.DriveType == DriveType.Fixed && d.IsReady) {
					DriveList.Add(d);
				}
			}
			return DriveList;
		}

		public static List<string> GetExternalUsbDiskDrives() {
			var DriveList = new List<string>();
			try {
				ManagementObjectSearcher Diskdrives = new ManagementObjectSearcher("\\\\" + System.Environment.MachineName + "\\root\\CIMV2", "select DeviceID, MediaType, InterfaceType from Win32_DiskDrive");
				foreach (ManagementObject Diskdrive in Diskdrives.Get()) {
					string MediaType = Diskdrive["MediaType"].ToString().ToLower();
					string InterfaceType = Diskdrive["InterfaceType"].ToString().ToLower();
					if (MediaType.Contains("external") && InterfaceType.Contains("usb")) {
						ManagementObjectSearcher Partitions = new ManagementObjectSearcher("\\\\" + System.Environment.MachineName + "\\root\\CIMV2", String.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition", Diskdrive["DeviceID"]));
						foreach (ManagementObject Partition in Partitions.Get()) {
							if (Partition != null) {
								ManagementObjectSearcher LogicalDiskDrives = new ManagementObjectSearcher("\\\\" + System.Environment.MachineName + "\\root\\CIMV2", String.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass = Win32_LogicalDiskToPartition", Partition["DeviceID"]));
								foreach (ManagementObject LogicalDiskDrive in LogicalDiskDrives.Get()) {
									if (LogicalDiskDrive != null) {
										string DriveLetter = LogicalDiskDrive["Name"].ToString();
										if (string.IsNullOrEmpty(DriveLetter) == false) {
											DriveList.Add(DriveLetter + "\\");
										}
									}
								}
							}
						}
					}
				}
			} catch (Exception) {
			}
			return DriveList;
		}

		public static bool IsExternalUsbDisk(string driveLetter) {
			try {
				ManagementObjectSearcher Diskdrives = new ManagementObjectSearcher("\\\\" + System.Environment.MachineName + "\\root\\CIMV2", "select DeviceID, MediaType, InterfaceType from Win32_DiskDrive");
				foreach (ManagementObject Diskdrive in Diskdrives.Get()) {
					string MediaType = Diskdrive["MediaType"].ToString().ToLower();
					string InterfaceType = Diskdrive["InterfaceType"].ToString().ToLower();
					if (MediaType.Contains("external") && InterfaceType.Contains("usb")) {
						ManagementObjectSearcher Partitions = new ManagementObjectSearcher("\\\\" + System.Environment.MachineName + "\\root\\CIMV2", String.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} where AssocClass = Win32_DiskDriveToDiskPartition", Diskdrive["DeviceID"]));
						foreach (ManagementObject Partition in Partitions.Get()) {
							if (Partition != null) {
								ManagementObjectSearcher LogicalDiskDrives = new ManagementObjectSearcher("\\\\" + System.Environment.MachineName + "\\root\\CIMV2", String.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} where AssocClass = Win32_LogicalDiskToPartition", Partition["DeviceID"]));
								foreach (ManagementObject LogicalDiskDrive in LogicalDiskDrives.Get()) {
									if (LogicalDiskDrive != null) {
										if (String.Compare(driveLetter, LogicalDiskDrive["Name"].ToString(), true) == 0) {
											return true;
										}
									}
								}
							}
						}
					}
				}
			} catch (Exception) {
			}
			return false;
		}

		public static string GetExecutePath() {
			return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
		}

		public static async Task<string> ReadTextAsync(string filePath) {
			string text = string.Empty;
			try {
				using (StreamReader sr = new StreamReader(filePath)) {
					text = await sr.ReadToEndAsync();
				}
			} catch (Exception) {
			}
			return text;
		}

		public static async Task<string> ReadTextAsync(string filePath, Encoding enc) {
			string text = string.Empty;
			try {
				using (StreamReader sr = new StreamReader(filePath, enc)) {
					text = await sr.ReadToEndAsync();
				}
			} catch (Exception) {
			}
			return text;
		}

		public static async Task<string> ReadSJISTextAsync(string filePath) {
			return await ReadTextAsync(filePath, Encoding.GetEncoding("shift_jis"));
		}

		public static async Task<string> ReadUTF8TextAsync(string filePath) {
			return await ReadTextAsync(filePath, Encoding.UTF8);
		}

		public static string ReadText(string filePath) {
			string text = string.Empty;
			try {
				using (StreamReader sr = new StreamReader(filePath)) {
					text = sr.ReadToEnd();
				}
			} catch (Exception) {
			}
			return text;
		}

		public static string ReadText(string filePath, Encoding enc) {
			string text = string.Empty;
			try {
				using (StreamReader sr = new StreamReader(filePath, enc)) {
					text = sr.ReadToEnd();
				}
			} catch (Exception) {
			}
			return text;
		}

		public static string ReadSJISText(string filePath) {
			return Utils.ReadText(filePath, Encoding.GetEncoding("shift_jis"));
		}

		public static string ReadUTF8Text(string filePath) {
			return Utils.ReadText(filePath, Encoding.UTF8);
		}

		public static async Task<bool> WriteTextAsync(string text, string filePath, bool append) {
			bool done = false;
			try {
				using (StreamWriter sw = new StreamWriter(filePath, append)) {
					await sw.WriteAsync(text);
					done = true;
				}
			} catch (Exception) {
			}
			return done;
		}

		public static async Task<bool> WriteTextAsync(string text, string filePath, bool append, Encoding enc) {
			bool done = false;
			try {
				using (StreamWriter sw = new StreamWriter(filePath, append, enc)) {
					await sw.WriteAsync(text);
					done = true;
				}
			} catch (Exception) {
			}
			return done;
		}

		public static async Task<bool> WriteSJISTextAsync(string text, string filePath, bool append = false) {
			return await WriteTextAsync(text, filePath, append, Encoding.GetEncoding("shift_jis"));
		}

		public static async Task<bool> WriteUTF8TextAsync(string text, string filePath, bool append = false) {
			return await WriteTextAsync(text, filePath, append, Encoding.UTF8);
		}

		public static bool WriteText(string text, string filePath, bool append) {
			bool done = false;
			try {
				using (StreamWriter sw = new StreamWriter(filePath, append)) {
					sw.Write(text);
					done = true;
				}
			} catch (Exception) {
			}
			return done;
		}

		public static bool WriteText(string text, string filePath, bool append, Encoding enc) {
			bool done = false;
			try {
				using (StreamWriter sw = new StreamWriter(filePath, append, enc)) {
					sw.Write(text);
					done = true;
				}
			} catch (Exception) {
			}
			return done;
		}

		public static bool WriteSJISText(string text, string filePath, bool append = false) {
			return Utils.WriteText(text, filePath, append, Encoding.GetEncoding("shift_jis"));
		}

		public static bool WriteUTF8Text(string text, string filePath, bool append = false) {
			return Utils.WriteText(text, filePath, append, Encoding.UTF8);
		}

		public static void ExecProcess(string filePath, string parameter) {
			try {
				Process.Start(filePath, parameter);
			} catch (Exception) {
			}
		}

		public static void ExecBackgroundProcess(string filePath, string parameter) {
			try {
				var psi = new ProcessStartInfo();
				psi.FileName = filePath;
				psi.Arguments = parameter;
				psi.CreateNoWindow = true;
				psi.UseShellExecute = false;
				Process.Start(psi);
			} catch (Exception) {
			}
		}

		public static void RebootSystem() {
			ExecBackgroundProcess("shutdown.exe", "-r -t 0");
		}

		public static int ReadIntFromIni(string section, string key, string filePath, int defaultValue = -1) {
			string value = ReadStringFromIni(section, key, filePath);
			int ret;
			if (int.TryParse(value, out ret)) {
				return ret;
			}
			return defaultValue;
		}

		public static string ReadStringFromIni(string section, string key, string filePath, string defaultValue = "", int maxLength = 4096) {
			var sb = new StringBuilder(maxLength);
			NativeMethods.GetPrivateProfileString(section, key, defaultValue, sb, maxLength, filePath);
			return sb.ToString();
		}

		public static void WriteIntToIni(string section, string key, int value, string filePath) {
			string tmp = string.Format("{0}", value);
			WriteStringToIni(section, key, tmp, filePath);
		}

		public static void WriteStringToIni(string section, string key, string value, string filePath) {
			NativeMethods.WritePrivateProfileString(section, key, value, filePath);
		}

		public static Color GetOSAccentColor() {
			try {
				int HexClr = (int)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\DWM", "AccentColor", 0);
				if (HexClr != 0) {
					byte[] ret = BitConverter.GetBytes(HexClr);
					byte a = ret[3];
					byte b = ret[2];
					byte g = ret[1];
					byte r = ret[0];
					return Color.FromArgb(a, r, g, b);
				}
			} catch (Exception) {
			}
			return Colors.Transparent;
		}

		private static string EscapeWql(string value) {
			if (value == null) {
				return string.Empty;
			}
			return value.Replace("\\", "\\\\").Replace("'", "\\'");
		}

		public static List<string> GetUserList(Window owner, bool bGetAD = false) {
			try {
				var Users = new List<string>();
				using (var WqSearcher = new ManagementObjectSearcher(new SelectQuery("Win32_UserAccount", "Domain='" + EscapeWql(Environment.MachineName) + "'"))) {
					foreach (var Account in WqSearcher.Get()) {
						var disabled = Account["Disabled"] as bool?;
						if (disabled != null) {
							if (disabled == false) {
								Users.Add(Account["Name"].ToString());
							}
						}
					}
				}
				if (bGetAD) {
					using (var WqSearcher = new ManagementObjectSearcher(new SelectQuery("Win32_UserAccount", "Domain='" + EscapeWql(Environment.UserDomainName) + "' AND Name='" + EscapeWql(Environment.UserName) + "'"))) {
						foreach (var Account in WqSearcher.Get()) {
							var disabled = Account["Disabled"] as bool?;
							if (disabled != null) {
								if (disabled == false) {
									Users.Add(Account["Name"].ToString());
								}
							}
						}
					}
				}
				return Users;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "ユーザーの作成に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return null;
		}

		public static bool CreateUser(Window owner, string UserName, string Password, bool AdminRight) {
			try {
				if (string.IsNullOrEmpty(UserName)) {
					return false;
				}

				using (DirectoryEntry AD = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer")) {
					using (DirectoryEntry NewUser = AD.Children.Add(UserName, "user")) {
						NewUser.Invoke("SetPassword", new object[] { Password });
						NewUser.Invoke("Put", new object[] { "Description", "" });
						NewUser.CommitChanges();

						if (AdminRight) {
							using (DirectoryEntry grp = AD.Children.Find("Administrators", "group")) {
								if (grp != null) { grp.Invoke("Add", new object[] { NewUser.Path.ToString() }); }
							}
						} else {
							using (DirectoryEntry grp = AD.Children.Find("Users", "group")) {
								if (grp != null) { grp.Invoke("Add", new object[] { NewUser.Path.ToString() }); }
							}
						}
					}
				}
				return true;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "ユーザーの作成に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return false;
		}

		public static bool DeleteUser(Window owner, string UserName) {
			try {
				if (string.IsNullOrEmpty(UserName)) {
					return false;
				}
				if (MessageBox.Show(owner, "以下のユーザーを削除します" + System.Environment.NewLine +
					System.Environment.NewLine + UserName,
					"ユーザー削除", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) {
					return false;
				}

				using (DirectoryEntry AD = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer")) {
					using (DirectoryEntry User = AD.Children.Find(UserName)) {
						AD.Children.Remove(User);
					}
				}
				return true;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "ユーザーの削除に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return false;
		}

		public static string GetUserSID(Window owner, string UserName) {
			try {
				if (string.IsNullOrEmpty(UserName)) {
					return null;
				}
				string AccountName = "";
				using (DirectoryEntry AD = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer")) {
					using (DirectoryEntry User = AD.Children.Find(UserName)) {
						AccountName = new SecurityIdentifier((byte[])User.Properties["objectSid"].Value, 0).ToString();
					}
				}
				return AccountName;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "ユーザー情報の取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return null;
		}

		public static bool IsEnabledToastBalloon(Window owner) {
			try {
				bool ret = true;
				RegistryView view = RegistryView.Registry32;
				if (System.Environment.Is64BitOperatingSystem) {
					view = RegistryView.Registry64;
				}
				using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view)) {
					if (hkey != null) {
						using (var key = hkey.OpenSubKey(REG_KEY_TOASTBALLOON, true)) {
							if (key != null) {
								if ((int)key.GetValue(REG_EN_TOASTBALLOON, REG_VALUE_ENABLED) == REG_VALUE_DISABLED) {
									ret = false;
								}
								key.Close();
							}
						}
					}
				}
				return ret;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "トースト・バルーン通知の状態取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return true;
		}

		public static bool IsEnabledUSBStorage(Window owner) {
			try {
				bool ret = true;
				RegistryView view = RegistryView.Registry32;
				if (System.Environment.Is64BitOperatingSystem) {
					view = RegistryView.Registry64;
				}
				using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view)) {
					if (hkey != null) {
						using (var key = hkey.OpenSubKey(REG_KEY_USBSTORAGE, true)) {
							if (key != null) {
								if ((int)key.GetValue(REG_EN_USBSTORAGE, REG_VALUE_DISABLED) == REG_VALUE_ENABLED) {
									ret = false;
								}
								key.Close();
							}
						}
					}
				}
				return ret;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "USBストレージデバイスの状態取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return true;
		}

		public static bool SetEnabledToastBalloon(Window owner, bool bEnabled) {
			try {
				if (System.Environment.Is64BitOperatingSystem) {
					using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)) {
						if (hkey != null) {
							using (var key = hkey.CreateSubKey(REG_KEY_TOASTBALLOON)) {
								if (key != null) {
									int buf = REG_VALUE_DISABLED;
									if (bEnabled) {
										buf = REG_VALUE_ENABLED;
									}
									key.SetValue(REG_EN_TOASTBALLOON, buf, RegistryValueKind.DWord);
									key.Close();
								}
							}
						}
					}
				}
				using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {
					if (hkey != null) {
						using (var key = hkey.CreateSubKey(REG_KEY_TOASTBALLOON)) {
							if (key != null) {
								int buf = REG_VALUE_DISABLED;
								if (bEnabled) {
									buf = REG_VALUE_ENABLED;
								}
								key.SetValue(REG_EN_TOASTBALLOON, buf, RegistryValueKind.DWord);
								key.Close();
							}
						}
					}
				}
				return true;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "トースト・バルーン通知の設定に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return false;
		}

		public static bool SetEnabledUSBStorage(Window owner, bool bEnabled) {
			try {
				if (System.Environment.Is64BitOperatingSystem) {
					using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)) {
						if (hkey != null) {
							using (var key = hkey.CreateSubKey(REG_KEY_USBSTORAGE)) {
								if (key != null) {
									int buf = REG_VALUE_DISABLED;
									if (bEnabled == false) {
										buf = REG_VALUE_ENABLED;
									}
									key.SetValue(REG_EN_USBSTORAGE, buf, RegistryValueKind.DWord);
									key.Close();
								}
							}
						}
					}
				}
				using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {
					if (hkey != null) {
						using (var key = hkey.CreateSubKey(REG_KEY_USBSTORAGE)) {
							if (key != null) {
								int buf = REG_VALUE_DISABLED;
								if (bEnabled == false) {
									buf = REG_VALUE_ENABLED;
								}
								key.SetValue(REG_EN_USBSTORAGE, buf, RegistryValueKind.DWord);
								key.Close();
							}
						}
					}
				}
				return true;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "USBストレージデバイスの設定に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return false;
		}

		public static bool IsEnabledAutoLogon(Window owner) {
			try {
				string en_disabled = REG_VALUE_DISABLED.ToString();
				bool bEnabled = false;
				RegistryView view = RegistryView.Registry32;
				if (System.Environment.Is64BitOperatingSystem) {
					view = RegistryView.Registry64;
				}
				using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view)) {
					if (hkey != null) {
						using (var key = hkey.OpenSubKey(REG_KEY_AUTOLOGON, true)) {
							if (key != null) {
								if ((string)key.GetValue(REG_EN_AUTOADMINLOGON, en_disabled) == REG_VALUE_ENABLED.ToString()) {
									bEnabled = true;
								}
								key.Close();
							}
						}
					}
				}
				return bEnabled;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "自動ログオンの状態取得に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return true;
		}

		public static bool SetEnabledAutoLogon(Window owner, string username, string password, bool bEnabled) {
			try {
				if (bEnabled) {
					if (string.IsNullOrEmpty(username)) {
						throw new InvalidDataException();
					}
					if (System.Environment.Is64BitOperatingSystem) {
						using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)) {
							if (hkey != null) {
								using (var key = hkey.CreateSubKey(REG_KEY_AUTOLOGON)) {
									if (key != null) {
										key.SetValue(REG_EN_AUTOADMINLOGON, REG_VALUE_ENABLED.ToString(), RegistryValueKind.String);
										key.SetValue(REG_EN_DEFAULTUSERNAME, username, RegistryValueKind.String);
										key.SetValue(REG_EN_DEFAULTPASSWORD, password, RegistryValueKind.String);
										key.SetValue(REG_EN_DEFAULTDOMAINNAME, System.Environment.MachineName, RegistryValueKind.String);
										key.Close();
									}
								}
							}
						}
					}
					using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {
						if (hkey != null) {
							using (var key = hkey.CreateSubKey(REG_KEY_AUTOLOGON)) {
								if (key != null) {
									key.SetValue(REG_EN_AUTOADMINLOGON, REG_VALUE_ENABLED.ToString(), RegistryValueKind.String);
									key.SetValue(REG_EN_DEFAULTUSERNAME, username, RegistryValueKind.String);
									key.SetValue(REG_EN_DEFAULTPASSWORD, password, RegistryValueKind.String);
									key.SetValue(REG_EN_DEFAULTDOMAINNAME, System.Environment.MachineName, RegistryValueKind.String);
									key.Close();
								}
							}
						}
					}
				} else {
					if (System.Environment.Is64BitOperatingSystem) {
						using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)) {
							if (hkey != null) {
								using (var key = hkey.OpenSubKey(REG_KEY_AUTOLOGON, true)) {
									if (key != null) {
										key.DeleteValue(REG_EN_AUTOADMINLOGON, false);
										key.DeleteValue(REG_EN_DEFAULTUSERNAME, false);
										key.DeleteValue(REG_EN_DEFAULTPASSWORD, false);
										key.DeleteValue(REG_EN_DEFAULTDOMAINNAME, false);
										key.Close();
									}
								}
							}
						}
					}
					using (var hkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {
						if (hkey != null) {
							using (var key = hkey.OpenSubKey(REG_KEY_AUTOLOGON, true)) {
								if (key != null) {
									key.DeleteValue(REG_EN_AUTOADMINLOGON, false);
									key.DeleteValue(REG_EN_DEFAULTUSERNAME, false);
									key.DeleteValue(REG_EN_DEFAULTPASSWORD, false);
									key.Close();
								}
							}
						}
					}
				}
				return true;
			} catch (Exception Error) {
				MessageBox.Show(owner, Error.Message, "自動ログオンの設定に失敗しました", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return false;
		}
	}

	internal static class NativeMethods {
		[DllImport("user32.dll")]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("kernel32", CharSet = CharSet.Unicode)]
		internal static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnValue, int size, string filePath);

		[DllImport("kernel32", CharSet = CharSet.Unicode)]
		internal static extern int WritePrivateProfileString(string section, string key, string value, string filePath);
	}
}
