/*
 * Keeps window-wide navigation state: the page shown now and the one before it, a sub-category
 * name, an accent colour, and a first-load flag for each main page.
 * BasePageCustomWizard.Page_Loaded moves PageNameCurrent into PageNameLast before overwriting it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LockdownSetting;


namespace LockdownSetting
{
    /// <summary>環境設定情報格納クラス</summary>
    public class EnvSettingsMgr
    {
        public string PageNameLast { get; set; } = "";
        public string PageNameCurrent { get; set; } = "";
        public string PageNameSubCategory { get; set; } = "";
        public Color OSAccentColor { get; set; } = Colors.Transparent;
        public Dictionary<string, bool> dicPageLoadedFirstTime = new Dictionary<string, bool>();

        public EnvSettingsMgr()
        {
            // Every main page starts flagged true. Indexer assignment adds or overwrites, so a
            // repeated key would not throw.
            dicPageLoadedFirstTime[PageManagerClass.PageMain.Starting] = true;
            dicPageLoadedFirstTime[PageManagerClass.PageMain.DiskProtection] = true;
            dicPageLoadedFirstTime[PageManagerClass.PageMain.StartupSettings] = true;
            dicPageLoadedFirstTime[PageManagerClass.PageMain.KeybordLimitation] = true;
            dicPageLoadedFirstTime[PageManagerClass.PageMain.SettingsList] = true;
            dicPageLoadedFirstTime[PageManagerClass.PageMain.Option] = true;
            dicPageLoadedFirstTime[PageManagerClass.PageMain.Verifi] = true;
            dicPageLoadedFirstTime[PageManagerClass.PageMain.OtherSettings] = true;
        }
    }
}
