/*
 * Holds the constants and static read-only properties shared across the tool: XAML page file names
 * used as navigation targets, window titles, left-menu labels, and dialog messages. Nested static
 * classes group these by screen. Each property returns a literal on every access, and no state is
 * kept.
 */
using System;

namespace LockdownSetting
{
    /// <summary>
    /// Has only constants and nested static classes, so nothing here needs an instance.
    /// </summary>
    public class PageManagerClass
    {
        /// <summary>
        /// 画面遷移を行う時、必要とする遅延ミリ秒
        /// </summary>
        public const int INT_NAVIGATE_DELAY_MSEC = 100;

        /// <summary>
        /// 各所で参照するメニュー数の定義
        /// </summary>
        public const int INT_OPTION_COUNT_MAX = 7;

        /// <summary>
        /// 本体・定義
        /// </summary>
        public static class PageMain
        {
            public static string Title { get { return "MIVOLIX Direct Lockdown Setting Tool"; } }
            /// <summary>
            /// Relative XAML file names of the main pages, e.g. "PageMainDiskProtection.xaml" for
            /// the disk-protection page.
            /// </summary>
            public static string Starting { get { return "PageMainStarting.xaml"; } }
            public static string DiskProtection { get { return "PageMainDiskProtection.xaml"; } }
            public static string StartupSettings { get { return "PageMainStartupSettings.xaml"; } }
            public static string KeybordLimitation { get { return "PageMainKeybordLimitation.xaml"; } }
            public static string SettingsList { get { return "PageMainSettingsList.xaml"; } }
            public static string Option { get { return "PageMainOption.xaml"; } }
            public static string Verifi { get { return "PageMainVerifi.xaml"; } }
            public static string OtherSettings { get { return "PageMainOtherSettings.xaml"; } }
            public static class Menu
            {
                /// <summary>
                /// Numbered in MainMenuN order: the disk-protection page selects MainMenu1 (Text1),
                /// and the verification page selects MainMenu7 (Text7).
                /// </summary>
                public static string Text1 { get { return "ディスクの保護"; } }
                public static string Text2 { get { return "起動時の設定"; } }
                public static string Text3 { get { return "キーボード制限"; } }
                public static string Text4 { get { return "その他の設定"; } }
                public static string Text5 { get { return "設定の確認"; } }
                public static string Text6 { get { return "オプション機能"; } }
                public static string Text7 { get { return "検証"; } }
            }

            /// <summary>
            /// Both margins return 10.
            /// </summary>
            public static int CustomWizardMarginTop { get { return 10; } }
            public static int CustomWizardMarginLeft { get { return 10; } }
        }

        /// <summary>
        /// インポート用・定義
        /// </summary>
        public static class SettingsImport
        {
            public static string Title { get { return "インポート"; } }
            /// <summary>
            /// Environment.NewLine splits the subtitle into two lines.
            /// </summary>
            public static string SubTitle { get { return "以下のユーザーが存在しません。" + Environment.NewLine + "インポートを完了するためにはユーザーを作成してください。"; } }
            public static string CannotMsg1 { get { return "ユーザー数が1名のみのため、インポートを中止します。"; } }
            /// <summary>
            /// Also two lines, joined by Environment.NewLine.
            /// </summary>
            public static string CannotMsg2 { get { return "ユーザーの作成を行うことができませんでした。" + Environment.NewLine + "インポートを中止します。"; } }
        }

        /// <summary>
        /// 自動ログオン用・定義
        /// </summary>
        public static class SettingsAutoLogon
        {
            public static string Title { get { return "自動ログオンユーザーのパスワード入力"; } }
            /// <summary>
            /// Two lines joined by Environment.NewLine, matching the import subtitle's layout.
            /// </summary>
            public static string SubTitle { get { return "以下のユーザーで自動ログオンを有効にします。" + Environment.NewLine + "パスワードを入力してください。"; } }
        }

        /// <summary>
        /// キーボードの制限用・定義
        /// </summary>
        public static class KeyboardLimitation
        {
            public static string Title { get { return "キーボードの制限"; } }
            /// <summary>
            /// File names of the keyboard-limitation sub-pages.
            /// </summary>
            public static string KeySelect { get { return "PageKLKeySelect.xaml"; } }
            public static string UserSettings { get { return "PageKLUserSettings.xaml"; } }
        }

        /// <summary>
        /// 起動時のカスタム設定用・定義
        /// </summary>
        public static class CustomSettings
        {
            public static string Title { get { return "起動時のカスタム設定"; } }
            /// <summary>
            /// File names of the custom startup sub-pages.
            /// </summary>
            public static string SelectApplication { get { return "PageCSSelectApplication.xaml"; } }
            public static string ContentsToCustomBrowser { get { return "PageCSSetContentsToCustomBrowser.xaml"; } }
            public static string RebootOrShutdown { get { return "PageCSRebootOrShutdown.xaml"; } }
            public static string UserSettings { get { return "PageCSUserSettings.xaml"; } }
        }

        /// <summary>
        /// 下位ページ共通
        /// </summary>
        public static class Common
        {
            /// <summary>
            /// Returns the same text as `CustomSettings.Title`.
            /// </summary>
            public static string Title { get { return "起動時のカスタム設定"; } }
            public static string UserNameAndPassword { get { return "PageCMUserNameAndPassword.xaml"; } }
        }

        /// <summary>
        /// カスタムバルーン呼出し側
        /// </summary>
        public static class CustomWizardCallers
        {
            /// <summary>
            /// Each caller identifier is identical to its property name.
            /// </summary>
            public static string Desktop { get { return "Desktop"; } }
            public static string CustomBrowser { get { return "CustomBrowser"; } }
            public static string Application { get { return "Application"; } }
            public static string KeyboardLimitation { get { return "KeyboardLimitation"; } }
        }
    }
}
