/*
 * Defines the XML settings tree that is read from the settings file. The root element
 * ApplicationSettingsData holds one CustomWEBBrowserSetting. That setting keeps the default
 * display time and the browser emulation value as strings, plus a list of Data elements, each
 * pairing a URI with a display time. Property initializers supply 30 and 11000, so XmlSerializer
 * keeps those defaults when the matching elements are absent from the file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CustomBrowser
{
    /// <summary>
    /// アプリケーション設定を保存するクラス
    /// </summary>
    [Serializable]
    [XmlRoot("ApplicationSettingsData")]
    public class ApplicationSettingsDataForCustomBrowser
    {
        /// <summary>
        /// Default display time; NavigateInfo uses the same value when it parses and clamps
        /// DefaultDisplayTime to 1–60.
        /// </summary>
        public const Int32 INT_DEF_DISPLAY_TIME   = 30;

        /// <summary>
        /// ブラウザエミュレーションテーブルの既定値
        /// </summary>
        public const Int32 INT_DEF_BROWSEREMULATION = 11000;
        
        /// <summary>
        /// カスタムWEBブラウザ設定
        /// </summary>
        public CustomWEBBrowserSettingClass CustomWEBBrowserSetting { get; set; } = new CustomWEBBrowserSettingClass();
        
        /// <summary>
        /// カスタムWEBブラウザ設定
        /// </summary>
        [Serializable]
        public class CustomWEBBrowserSettingClass
        {
            /// <summary>
            /// 動作ファイルのパス
            /// </summary>
            public string FilePath { get; set; }

            /// <summary>
            /// デフォルト表示時間　初期値は30秒
            /// </summary>
            public string DefaultDisplayTime { get; set; } = INT_DEF_DISPLAY_TIME.ToString();

            /// <summary>
            /// ブラウザエミュレーションテーブルの値 初期値は11000
            /// </summary>
            public string BrowserEmulation { get; set; } = INT_DEF_BROWSEREMULATION.ToString();
            
            /// <summary>
            /// ファイルパスとブラウザ表示時間のデータ
            /// </summary>
            [XmlElement("Data")]
            public List<CustomWEBBrowserSettingViewModel> Data { get; set; } = new List<CustomWEBBrowserSettingViewModel>();
        }
    }
    /// <summary>
    /// 表示するファイルのパスと表示時間（LockdownSetting が書き込む Data 要素）
    /// </summary>
    [Serializable]
    public class CustomWEBBrowserSettingViewModel
    {
        public string URIData { get; set; }
        /// <summary>
        /// NavigateInfo replaces values below 1 or above 60 with the default display time.
        /// </summary>
        public int DisplaySec { get; set; }
    }
}
