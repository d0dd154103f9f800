/*
 * Static helpers used by the window code. ExpandFilePath swaps the %EXECUTEPATH% token for the
 * folder that GetExecutePath returns, then expands environment variables. HideSystemMenu rewrites
 * a window's style through NativeMethods. ReadIntFromIni builds on ReadStringFromIni, which reads
 * INI values through GetPrivateProfileString. isSupportedImage compares a file's first bytes
 * against a list of signature prefixes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace CustomBrowser
{
    public class Utils
    {

        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// MIVOLIX Directアプリケーションフォルダー名
        /// </summary>
        private const string MIVOLIX_DIRECT_APP_FOLDER = "MIVOLIX DIRECT";

        /// <summary>
        /// The %EXECUTEPATH% token is replaced before environment expansion, so it is never handed
        /// to ExpandEnvironmentVariables as a variable name. Null or empty input is returned
        /// unchanged.
        /// </summary>
        public static string ExpandFilePath(string filePath)
        {
            if (!String.IsNullOrEmpty(filePath))
            {
                // ファイルパスに %EXECUTEPATH% を含んでいるなら、実行フォルダのパスに置き換える
                if (filePath.Contains("%EXECUTEPATH%"))
                {
                    filePath = filePath.Replace("%EXECUTEPATH%", GetExecutePath());
                }

                // 上記以外のファイルパスに含まれる環境変数の展開
                filePath = Environment.ExpandEnvironmentVariables(filePath);
            }

            return filePath;
        }

        /// <summary>
        /// Reads the current style, clears only the WS_SYSMENU bit and writes the result back, so
        /// every other style bit is kept. For example, a style value of 0x16CF0000 becomes
        /// 0x16C70000.
        /// </summary>
        public static void HideSystemMenu(IntPtr hWnd)
        {
            // ウィンドウのスタイルに、WS_SYSMENUを除いた値を設定する
            var style = NativeMethods.GetWindowLong(hWnd, GWL_STYLE);
            style = style & ~WS_SYSMENU;
            NativeMethods.SetWindowLong(hWnd, GWL_STYLE, style);
        }

        /// <summary>
        /// Uses the entry assembly, so the result is the folder of the launched executable rather
        /// than the folder of the assembly holding this class.
        /// </summary>
        public static string GetExecutePath()
        {
            return System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// A missing key yields the empty default text, which fails TryParse, so defaultValue comes
        /// back (-1 unless given). Non-numeric text and values outside the Int32 range also return
        /// defaultValue.
        /// </summary>
        public static int ReadIntFromIni(
            string section,
            string key,
            string filePath,
            Int32 defaultValue = -1)
        {
            string readText =  ReadStringFromIni(section, key, filePath, "", 4096);
            Int32 readValue = 0;
            if (Int32.TryParse(readText, out readValue))
                return readValue;
            return defaultValue;
        }

        /// <summary>
        /// The StringBuilder's capacity is passed as the buffer size, so values longer than the
        /// buffer are cut off by the API. defaultValue is copied in when the section or key is
        /// absent.
        /// </summary>
        public static string ReadStringFromIni(
            string section,
            string key,
            string filePath,
            string defaultValue="",
            Int32 maxLength = 4096)
        {
            StringBuilder sb = new StringBuilder(maxLength);
            NativeMethods.GetPrivateProfileString(section, key, defaultValue, sb, maxLength, filePath);
            return sb.ToString();
        }

        /// <summary>
        /// 画像ファイルを判定
        /// 対応画像ファイルはBMP/JPEG/PNG/GIF
        /// ファイルが対応画像ファイルの場合はtrueを戻す
        /// 対応外画像ファイル又は処理に失敗時はfalseを戻す
        /// </summary>
        public static bool isSupportedImage(string path)
        {
            // Any failure to open or read the file, such as a missing path or a file locked by
            // another process, reaches the empty catch and yields false.
            try
            {
                Boolean isImage = false;
                
                #region "画像ファイルを判定"
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        // 先頭から最大８バイト分処理する
                        fs.Seek(0, SeekOrigin.Begin);
                        // Prefixes are upper-case hex text and are matched by exact string
                        // equality against the bytes read so far. Entries of different lengths
                        // therefore match after different byte counts.
                        List<string> listHeader = new List<string>(){ "424D", "FFD8", "89504E470D0A1A0A", "474946"};
                        var headerHex = new StringBuilder(16);

                        // 以下の処理で取得した16進値を比較し、画像ファイルかどうかを判定する
                        for (int i = 0; i < 8 ; i++)
                        {
                            int b = fs.ReadByte();
                            if (b >= 0)
                            {
                                headerHex.Append(b.ToString("X2"));
                            }
                            // Checked after every byte, and each byte adds two hex digits. A
                            // four-digit entry matches after two bytes, and the sixteen-digit
                            // entry only after all eight bytes. A file that ends first stops the
                            // loop with no match.
                            isImage = listHeader.Any(x => x == headerHex.ToString());
                            if (isImage || b < 0)
                                break;
                        }
                        fs.Close();

                    }
                #endregion

                return isImage;
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
