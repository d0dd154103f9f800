/*
 * Holds a flat set of public read-write boolean flags, one per settings area (thin-client
 * settings, notification list, option, verification and custom browser). Each flag starts out
 * true, and the class has no behaviour of its own, so callers read or clear the flags one by one.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Markup;
using System.Xml.Schema;
using System.Management;
using System.Management.Instrumentation;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace LockdownSetting
{
    //2020.05.18 とりあえず機能確認用
    public class InitializeResults {
        // シンクライアント設定
        public bool DiskProtection { get; set; } = true;        // ディスク保護解除
        public bool StartupSettings { get; set; } = true;       // 起動設定
        public bool KeybordLimitation { get; set; } = true;     // キーボード機能抑止
        public bool OtherSettings { get; set; } = true;         // その他設定

        // 通知情報
        public bool SettingsList { get; set; } = true;           // 設定一覧

        // オプション
        public bool Option { get; set; } = true;

        // 検証
        public bool Verifi { get; set; } = true;                // 検証

        /// <summary>
        /// Sits outside the grouped sections above but, like every other flag here, is initialised
        /// to true.
        /// </summary>
        public bool CustomBrowser { get; set; } = true;         // カスタムブラウザ

    }
}
