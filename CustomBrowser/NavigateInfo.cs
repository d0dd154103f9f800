/*
 * Builds the rotating list of pages and how long each one stays on screen. The constructor reads
 * LockdownSetting.dat from the executable's folder as XML through LoadAppSettings, clamps the
 * default display time and fills the list with MakeUrlList. Callers then read the current entry
 * with GetUrl and GetTime and move to the next one with Next, which wraps around. _currentIndex is
 * 0 when the list has entries and -1 when it is empty, and each accessor checks it, so an empty
 * list yields "" and the default time. A second MakeUrlList overload builds a list from an INI
 * file's URLs section instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace CustomBrowser
{
    /// <summary>
    /// シーケンス情報の読み込みを行うクラス
    /// </summary>
    public class NavigateInfo
    {
        /// <summary>
        /// シーケンス設定ファイル名
        /// </summary>
        private const String DAT_FILE_NAME = "LockdownSetting.dat";

        /// <summary>
        /// 表示時間容量データのセクション名
        /// </summary>
        private const String INI_SECTION_DEFAULT	   = "Default";

        /// <summary>
        /// 表示時間設定のキー
        /// </summary>
        private const String INI_KEY_DISPLAY_TIME	   = "DisplayTime";

        /// <summary>
        /// URLリストのセクション名
        /// </summary>
        private const String INI_SECTION_URLS				= "URLs";

        /// <summary>
        /// URL設定のキー名
        /// </summary>
        private const String INI_KEY_URL					= "URL{0}";

        /// <summary>
        /// 最大URL数
        /// </summary>
        private const Int32 MAX_URLS						= 60;
        
        /// <summary>
        /// 表示時間デフォルト値
        /// </summary>
        private const Int32 DEF_DISPLAY_TIME				= 30;

        /// <summary>
        /// 表示時間最小値
        /// </summary>
        private const Int32 MIN_DISPLAY_TIME				= 1;

        /// <summary>
        /// 表示時間最大値
        /// </summary>
        private const Int32 MAX_DISPLAY_TIME				= 60;

        /// <summary>
        /// デフォルトの表示時間
        /// </summary>
        private Int32 _defaultDisplayTime = DEF_DISPLAY_TIME;
        
        /// <summary>
        /// URLと表示時間のリスト
        /// </summary>
        private List<NavigateItem> _urlList = new List<NavigateItem>();
        
        /// <summary>
        /// カレントインデックス。URLリストの?番めを指す
        /// </summary>
        private int _currentIndex = -1;
        
    	/// <summary>
    	/// アプリケーション設定データのロックダウンオブジェクト
    	/// </summary>
    	ApplicationSettingsDataForCustomBrowser applicationSettingsDataForCustomBrowser = new ApplicationSettingsDataForCustomBrowser();
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NavigateInfo()
        {
    		// LoadAppSettings reports its own failures and returns null; this catch absorbs
    		// anything else, so the object still ends up usable with its defaults.
    		try
    		{
    			// DATファイルを読み込む
    			applicationSettingsDataForCustomBrowser = LoadAppSettings(System.IO.Path.Combine(Utils.GetExecutePath(), DAT_FILE_NAME));
                
                // Null means the file could not be read, so the list stays empty and _currentIndex
                // stays -1.
                if (applicationSettingsDataForCustomBrowser != null)
                {
    				// デフォルトの表示時間を取得
    				int displayTime = DEF_DISPLAY_TIME;
    				// A non-numeric value such as "abc" falls back to 30.
    				if (Int32.TryParse(applicationSettingsDataForCustomBrowser.CustomWEBBrowserSetting.DefaultDisplayTime, out displayTime) == false)
    					displayTime = DEF_DISPLAY_TIME;
    				// Clamp to 1–60: "90" becomes 60 and "0" becomes 1.
    				displayTime = Math.Max(displayTime, MIN_DISPLAY_TIME);
    				displayTime = Math.Min(displayTime, MAX_DISPLAY_TIME);
    				_defaultDisplayTime = displayTime;
    				// 表示時間が最小値を下回らないようにする
    				_defaultDisplayTime = Math.Max(_defaultDisplayTime, MIN_DISPLAY_TIME);
    				
                    // URLリストを作成
                    MakeUrlList();
                }
            } catch (Exception)
            {
            	// メッセージ画面の表示は不要
            }
        }

        /// <summary>
        /// URLリストを作成
        /// </summary>
        private void MakeUrlList()
        {
    		// DATファイルの読込を試行する
    		try
    		{
    			// Cleared first so each call rebuilds the list from scratch.
    			_urlList.Clear();
    			// 表示する動作の設定値がない場合は、何もしない。
    			if (applicationSettingsDataForCustomBrowser.CustomWEBBrowserSetting == null)
    				return;
                
                // 表示する動作の設定値がないので終了
                var settingData = applicationSettingsDataForCustomBrowser.CustomWEBBrowserSetting.Data;
                // A null Data list leaves the list empty and _currentIndex unchanged.
                if (settingData == null)
    				return;
                    
                // 表示するファイルのパスと表示時間のリストを検索
                foreach (var item in settingData)
    			{
    				// 表示許可ファイル数が最大数（６０）を超えていたならば
    				if (_urlList.Count >= MAX_URLS)
    				{
    					// ６０個目までのリストにする
    					_urlList = _urlList.Take(MAX_URLS).ToList();
    					// Stops once 60 entries have been accepted; any later items in Data are
    					// ignored.
    					break;
    				}
                    
                    // リストから１行で取得
    				string url = item.URIData;
    				// Out-of-range times are replaced by the default, not clamped: with a default
    				// of 30, DisplaySec 0 and 75 both become 30.
    				int displaySec = item.DisplaySec;
    				// Entries without a recognised scheme are skipped and do not count toward the
    				// limit of 60.
    				if (IsStartWithUrlScheme(url))
    				{
    					// DATファイルで設定された表示時間を読み込む処理
    					if (displaySec < MIN_DISPLAY_TIME)
    					{
    						// 表示確認時間がない場合
    						displaySec = _defaultDisplayTime;
    					} else if (MAX_DISPLAY_TIME < displaySec)
    					{
    						// 表示確認時間がMAXを超えていた場合
    						displaySec = _defaultDisplayTime;
    					}
    					
    					_urlList.Add(new NavigateItem(url, displaySec));
    				}
                }

                // 指定されたデータがあるならば、最初からループ
                if (_urlList.Count > 0)
                {
                    // Rotation starts at the first entry; -1 marks an empty list, which GetUrl,
                    // GetTime and Next all treat as having no current item.
                    _currentIndex = 0;
                } else
                {
                    _currentIndex = -1;
                }
    		} catch (Exception)
    		{
    		}
        }
        
        /// <summary>
        /// URLリストを作成
        /// INIファイルを読み込む処理
        /// </summary>
        private void MakeUrlList(string iniFilePath)
        {
            // Replaces any list built earlier.
            _urlList.Clear();
            
            // Reads keys URL1 through URL60 in order; a missing or invalid key is skipped and the
            // loop continues.
            for(int i = 0; i < MAX_URLS; i++)
            {
                string value = Utils.ReadStringFromIni(
                    INI_SECTION_URLS, 
                    String.Format(INI_KEY_URL, i + 1),
                    iniFilePath
                );
                
                // A bare URL line gets the current default display time.
                if (IsStartWithUrlScheme(value))
                {
                    // デフォルトの表示時間を設定する
                    _urlList.Add(new NavigateItem(value, _defaultDisplayTime));
                }
                else
                {
                    // 「表示時間, URL」という表記の場合
                    int sepIndex = value.IndexOf(",");
                    if (sepIndex > 0)
                    {
                        string displaySecText = value.Substring(0, sepIndex).TrimEnd();
                        value = value.Substring(sepIndex + 1).TrimStart();
                        if (IsStartWithUrlScheme(value))
                        {
                            // INIファイルに設定された表示時間を読み込む処理
                            int displaySec = 0;
                            // An unparsable time prefix falls back to the default display time.
                            if ( !Int32.TryParse(displaySecText, out displaySec) )
                            {
                                // 表示確認時間がない場合
                                displaySec = _defaultDisplayTime;
                            }
                            displaySec = Math.Max(displaySec, MIN_DISPLAY_TIME);
                            _urlList.Add(new NavigateItem(value, displaySec));
                        }
                    }
                }
            }
            
            // 指定されたデータがあるならば、最初からループ
            if (_urlList.Count > 0)
            {
                _currentIndex = 0;
            } else
            {
                _currentIndex = -1;
            }
        }
        
        private bool IsStartWithUrlScheme(string url)
        {
            string[] urlSchemes = new string[]{ "http://", "https://", "file://" };
            foreach (string scheme in urlSchemes)
            {
                if (url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// 現在のURLを取得
        /// </summary>
        public String GetUrl()
        {
            // Keeps the index inside the list; with -1 or an empty list this returns "".
            if (_currentIndex >= 0 && _urlList.Count > 0 && _currentIndex < _urlList.Count)
            {
                return _urlList[_currentIndex].Url;
            }
            return "";
        }

        /// <summary>
        /// 現在の表示時間を取得
        /// </summary>
        public int GetTime()
        {
            if (_currentIndex >= 0 && _urlList.Count > 0 && _currentIndex < _urlList.Count)
            {
                return _urlList[_currentIndex].Time;
            }
            // With no current item, the default display time is returned instead.
            return _defaultDisplayTime;
        }
        
        /// <summary>
        /// カレントを次のインデックスに進める
        /// 最後に到達したら、またカレントを最初のインデックスに戻す
        /// </summary>
        public void Next()
        {
            // Does nothing when the list is empty or the index is -1.
            if (_currentIndex >= 0 && _urlList.Count > 0 && _currentIndex < _urlList.Count)
            {
                _currentIndex++;
                // Wraps around: with 3 entries, index 2 becomes 3 and is then reset to 0.
                if (_currentIndex >= _urlList.Count)
                {
                    _currentIndex = 0;
                }
            }
        }
        
        /// <summary>
        /// Counts only accepted entries, which is at most 60 for either loader.
        /// </summary>
        public int GetUrlCount()
        {
            return _urlList.Count;
        }
        
    	/// <summary>
    	/// アプリケーション設定データの読み込み
    	/// アプリケーション設定データが存在しない場合、nullを戻します。
    	/// </summary>
    	ApplicationSettingsDataForCustomBrowser LoadAppSettings(string targetPath)
    	{
    		try
    		{
    			ApplicationSettingsDataForCustomBrowser appSettings = null;
    			
    			// The serializer maps the XML onto the settings classes, using the root name
    			// ApplicationSettingsData.
    			XmlSerializer serializer = new XmlSerializer(typeof(ApplicationSettingsDataForCustomBrowser));
    			using (System.IO.StreamReader streamReader = new System.IO.StreamReader(targetPath,  new System.Text.UTF8Encoding(false)))
    			{
    				// DTD processing is prohibited and no resolver is set, so DTDs and external
    				// entities in the file are not processed.
    				var readerSettings = new System.Xml.XmlReaderSettings
    				{
    					DtdProcessing = System.Xml.DtdProcessing.Prohibit,
    					XmlResolver = null
    				};
    				using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(streamReader, readerSettings))
    				{
    					// The as cast yields null instead of throwing if the result has a
    					// different type.
    					appSettings = serializer.Deserialize(xmlReader) as ApplicationSettingsDataForCustomBrowser;
    				}
    				streamReader.Close();
    			}
    			
    			return appSettings;
    		}
    		catch (Exception ex)
    		{
    			// A missing file or malformed XML shows a message with the path and error text,
    			// and then null is returned.
    			MessageBox.Show(
    				"設定ファイルの読み込みに失敗しました。"
    				+ Environment.NewLine
    				+ "ファイルパス：" + targetPath
    				+ Environment.NewLine
    				+ Environment.NewLine
    				+ ex.Message,
    				"CustomBrowser",
    				MessageBoxButton.OK,
    				MessageBoxImage.Exclamation
    			);
    		}
    		// nullを戻す
    		return null;
    	}
    }

    /// <summary>
    /// URLと表示時間
    /// </summary>
    class NavigateItem
    {
        private string _url = "";
        private int _time;
        
        public string Url
        {
            get { return _url; }
        }

        public int Time
        {
            get { return _time; }
        }
        
        public NavigateItem(string url, int time)
        {
            // URLが file:// で始まっているなら、URLのファイルパスの展開
            if (!String.IsNullOrEmpty(url) && 
                url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)
            ) {
                url = Utils.ExpandFilePath(url);
            }
            
            _url = url;
            _time = time;
        }
    }
}
