/*
 * Static helpers that check web addresses and Windows paths, and that clean a list of URL entries
 * with per-item display times for the rotating browser. ReMakeUrlList uses IsStartWithUrlScheme to
 * decide which entries are kept, and uses MAX_URLS and the display-time limits to cap the list and
 * correct times. IsValidWindowsPath and IsValidURL are independent checks that return false
 * instead of throwing.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace LockdownSetting
{
    [Serializable]
    public class CustomWEBBrowserSettings
    {
        // INIファイルセットアップ用定数
        private const string INI_FILE_NAME = "CustomBrowser.ini";
        private const string INI_SECTION_DEFAULT = "Default";
        private const string INI_KEY_DISPLAY_TIME = "DisplayTime";
        private const string INI_SECTION_URLS = "URLs";
        private const string INI_KEY_URL = "URL{0}";

        /// <summary>
        /// Limits applied by ReMakeUrlList: at most 60 input entries are examined, and display
        /// seconds are kept only within 1 to 60 inclusive.
        /// </summary>
        public const int MAX_URLS = 60; // 最大URL登録数
        public const int MIN_DISPLAY_TIME = 1; // 最小表示時間
        public const int MAX_DISPLAY_TIME = 60; // 最大表示時間
        /// <summary>
        /// IsStartWithUrlScheme accepts this prefix, and ReMakeUrlList removes it, so a folder
        /// given as a file URL is stored as a bare path.
        /// </summary>
        public const string STR_FILE_SCHEME = "file://"; // フォルダパスでファイルスキーマ付きのチェック

        public CustomWEBBrowserSettings(ObservableCollection<CustomWEBBrowserSettingViewModel> customWEBBrowserSettingDataCollection, string customBrowserPath)
        {            
        }

        public CustomWEBBrowserSettings(ApplicationSettingsData applicationSettingsData)
        {
        }

        /// <summary>
        /// Returns a new collection and leaves the input unchanged. A null input gives null. Any
        /// exception, such as a null URIData reaching the scheme check, also makes the whole call
        /// return null.
        /// </summary>
        public static ObservableCollection<CustomWEBBrowserSettingViewModel> ReMakeUrlList(ObservableCollection<CustomWEBBrowserSettingViewModel> customWEBBrowserSettingViewModels, int defaultDisplayTime)
        {
            try
            {
                if (null == customWEBBrowserSettingViewModels)
                {
                    return null;
                }

                ObservableCollection<CustomWEBBrowserSettingViewModel> data = new ObservableCollection<CustomWEBBrowserSettingViewModel>();
                data.Clear();

                // Every input item is counted, including ones later dropped, so only the first
                // MAX_URLS input entries are ever examined.
                int i = 0;
                foreach (var item in customWEBBrowserSettingViewModels)
                {
                    i++;
                    if (i > MAX_URLS)
                    {
                        break;
                    }

                    string uridata = item.URIData;
                    int dispSec = item.DisplaySec;
                    if (IsStartWithUrlScheme(uridata))
                    {
                        if (uridata.StartsWith(STR_FILE_SCHEME, StringComparison.OrdinalIgnoreCase))
                        {
                            // ファイルスキーマが付いている場合
                            uridata = uridata.Substring(STR_FILE_SCHEME.Length);
                        }

                        // 表示秒数の設定値確認
                        if (dispSec < MIN_DISPLAY_TIME)
                        {
                            // Out-of-range times fall back to defaultDisplayTime, which is used as
                            // given. With a default of 10, a DisplaySec of 0 or 75 becomes 10,
                            // while 30 is kept.
                            dispSec = defaultDisplayTime;
                        }
                        else if (dispSec > MAX_DISPLAY_TIME)
                        {
                            dispSec = defaultDisplayTime;
                        }

                        // URIとdisplaysecはそのままセットする
                        data.Add(new CustomWEBBrowserSettingViewModel() { URIData = uridata, DisplaySec = dispSec });
                    }
                }

                return data;
            }
            catch (Exception)
            {
            }
            return null;
        }

        private void MakeUrlList(string iniFilePath)
        {
        }

        public void SaveUrlList(ObservableCollection<CustomWEBBrowserSettingViewModel> cstmWEBBSData)
        {
        }

        public static bool IsStartWithUrlScheme(string url)
        {
            string[] urlSchemes = new string[] { @"http://", @"https://", STR_FILE_SCHEME }; // "file://"はフォルダパスでファイルスキーマ付きのチェック
            foreach (var item in urlSchemes)
            {
                if (url.StartsWith(item ,StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsValidWindowsPath(string path)
        {
            //Windowsファイルパス検査
            try
            {
                // Characters not allowed in a file name, including the directory separator and the
                // colon, are escaped for use inside a character class, so no path segment may
                // contain them.
                var invalidFileNameChars = new string(Path.GetInvalidFileNameChars());
                invalidFileNameChars = Regex.Escape(invalidFileNameChars);

                string directorySeparatorChar = Regex.Escape(Path.DirectorySeparatorChar.ToString());
                path = Utils.ExpandFilePath(path);
                // The pattern needs a drive letter or a leading separator, followed by one or more
                // separator-plus-name segments, and ignores case. For example, C:\Users\Public and
                // \\server\share match. C:\ and C:Users do not, because at least one non-empty
                // segment after a separator is required.
                if (Regex.IsMatch(path,
                        string.Format(@"\A(?:[a-z]:|{1})(?:{1}[^{0}]+)+\z", invalidFileNameChars,
                            directorySeparatorChar),
                            RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from Utils.ExpandFilePath, is written to the debug
                // output and reported as an invalid path.
                Debug.WriteLine(string.Format("CustomWEBBrowserSettings.IsValidWindowsPath {0}", e.Message));
            }
            return false;
        }

        public static bool IsValidURL(string url)
        {
            //URL検査
            try
            {
                // The match is anchored at both ends: an optional leading s, then http or https,
                // then :// and one or more characters from the listed set. A space or any other
                // character makes it false.
                if (Regex.IsMatch(url, @"\As?https?://[-_.!~*'()a-zA-Z0-9;/?:@&=+$,%#]+\z"))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(string.Format("CustomWEBBrowserSettings.IsValidURL {0}", e.Message));
            }
            return false;
        }
    }
}
