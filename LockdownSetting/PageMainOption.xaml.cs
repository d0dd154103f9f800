
/*
 * Shows the configured option entries as a column of launcher tiles, each of which starts an
 * external program when pressed. Page_Loaded pairs each tile's toggle, grid and detail text block
 * into optionButtons. SetupOptionButton then hides every slot and reveals one per non-null entry
 * in the main window's applicationSettingsData. It returns how many slots it filled, and the
 * loader uses that count to decide whether the scroll bar shows. btnOption_PreviewMouseDown
 * handles a press: it lights the tile, runs the tile's AppPath after a 100 ms dispatcher tick if
 * that file exists, and then restores the tile.
 */
using Microsoft.Win32;

using LockdownSetting;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace LockdownSetting
{
    /// <summary>
    /// PageMainOption.xaml の相互作用ロジック
    /// </summary>
    public partial class PageMainOption : BasePageMain
    {
        /// <summary>
        /// Slot records in on-screen order; SetupOptionButton indexes this list by position, so the
        /// nth non-null settings item lands in the nth record.
        /// </summary>
        private List<OptionButtonClass> optionButtons = new List<OptionButtonClass>();
        public PageMainOption()
        {
            InitializeComponent();
        }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);

                // With click-driven checking off, the checked look is set and cleared only by
                // btnOption_PreviewMouseDown around the launch.
                opt1.CanCheckedChangeByClick = false;
                opt2.CanCheckedChangeByClick = false;
                opt3.CanCheckedChangeByClick = false;
                opt4.CanCheckedChangeByClick = false;
                opt5.CanCheckedChangeByClick = false;
                opt6.CanCheckedChangeByClick = false;
                opt7.CanCheckedChangeByClick = false;

                optionButtons.Add(new OptionButtonClass()
                {
                    grid = gridOpt1,
                    opt = opt1,
                    textBlockDetail = detailOpt1,
                });
                optionButtons.Add(new OptionButtonClass()
                {
                    grid = gridOpt2,
                    opt = opt2,
                    textBlockDetail = detailOpt2,
                });
                optionButtons.Add(new OptionButtonClass()
                {
                    grid = gridOpt3,
                    opt = opt3,
                    textBlockDetail = detailOpt3,
                });
                optionButtons.Add(new OptionButtonClass()
                {
                    grid = gridOpt4,
                    opt = opt4,
                    textBlockDetail = detailOpt4,
                });
                optionButtons.Add(new OptionButtonClass()
                {
                    grid = gridOpt5,
                    opt = opt5,
                    textBlockDetail = detailOpt5,
                });
                optionButtons.Add(new OptionButtonClass()
                {
                    grid = gridOpt6,
                    opt = opt6,
                    textBlockDetail = detailOpt6,
                });
                optionButtons.Add(new OptionButtonClass()
                {
                    grid = gridOpt7,
                    opt = opt7,
                    textBlockDetail = detailOpt7,
                });

                if (this.ViewModel != null)
                {
                    NavigationWindowMain navigationWindowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    if(navigationWindowMain != null)
                    {
                        // This page has no subcategory, so the shared subcategory name is cleared.
                        navigationWindowMain.envSettingsMgr.PageNameSubCategory = "";
                        this.SetMenuStatusEnabled();

                        // 最初の表示かどうか確認して結果を受け取る環境変数
                        if (navigationWindowMain.envSettingsMgr.dicPageLoadedFirstTime.ContainsKey(navigationWindowMain.NavigationService.Source.ToString()))
                        {
                            // The flag for this page's source URI is read and then set to false,
                            // so later loads of the same page see false; a URI missing from the
                            // dictionary is left alone.
                            bool bPageLoadedFirstTime = navigationWindowMain.envSettingsMgr.dicPageLoadedFirstTime[navigationWindowMain.NavigationService.Source.ToString()];
                            // 一回目用の処理が終わったので、フラグを更新
                            navigationWindowMain.envSettingsMgr.dicPageLoadedFirstTime[navigationWindowMain.NavigationService.Source.ToString()] = false;
                        }

                        // The filled-slot count drives the scroll bar: for example, three
                        // configured items return 3 and hide the bar, while five return 5 and show
                        // it.
                        var optionCount = SetupOptionButton(navigationWindowMain);
                        if (optionCount > 4)
                        {
                            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                        }
                        else
                        {
                            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                        }
                    }
                }
                // MainMenu6 is fetched from the page template and marked selected to highlight
                // this page's menu entry; if the template has no such part, nothing is selected.
                CustomControlMenu MainMenu = this.GetTemplateChild("MainMenu6") as CustomControlMenu;
                if (MainMenu != null)
                {
                    MainMenu.IsSelected = true;
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Press handler shared by all option tiles; the launch itself runs later in the timer's
        /// Tick handler, not in this call.
        /// </summary>
        private void btnOption_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ToggleButtonRectangleForOpt target = sender as ToggleButtonRectangleForOpt;
                try
                {
                    if (target == null)
                        return;
                    if (!(ViewModel.CurrentNavigationWindow is NavigationWindowMain))
                        return;
                    // The tile is shown pressed and BlockClick is raised first, so the feedback is
                    // visible and further clicks are held off until the Tick handler clears it.
                    target.IsChecked = true;
                    target.UpdateState();
                    target.BlockClick = true;
                    // Deferring the launch by 100 ms through a dispatcher timer lets the pressed
                    // state render before the process starts; stopping the timer on its first tick
                    // makes it fire once.
                    System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                    timer.Interval = TimeSpan.FromMilliseconds(100);
                    timer.Start();
                    timer.Tick += (s, cea) =>
                    {
                        try
                        {
                            timer.Stop();
                            {
                                string path = target.AppPath;
                                string args = "";    // options,arguments
                                // An empty AppPath, or one that names no existing file, skips the
                                // launch, but the tile is still restored below.
                                if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
                                {
                                    Utils.ExecProcess(path, args);
                                }
                            }
                            target.IsChecked = false;
                            target.UpdateState();
                            target.BlockClick = false;
                            return;
                        }
                        catch (Exception ex) { }
                    };
                }
                catch (Exception ex) { }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Resets every slot to collapsed, disabled and blank, then fills slots in order from
        /// optionItemData, skipping null items without using up a slot. Returns the number of slots
        /// filled, or 0 when the window or the item list is null.
        /// </summary>
        private int SetupOptionButton(NavigationWindowMain navigationWindowMain)
        {
            int idx = 0;
            try
            {
                if (navigationWindowMain == null)
                    return idx;
                if (optionButtons == null)
                    return idx;
                foreach (var item in optionButtons)
                {
                    if (item == null)
                        continue;
                    item.grid.Visibility = Visibility.Collapsed;
                    item.grid.IsEnabled = false;
                    item.opt.IsEnabled = false;
                    item.opt.Visibility = Visibility.Collapsed;
                    item.textBlockDetail.Text = "";
                }
                if(navigationWindowMain.applicationSettingsData.optionItems.optionItemData == null)
                    return idx;
                foreach (var item in navigationWindowMain.applicationSettingsData.optionItems.optionItemData)
                {
                    if (item == null)
                        continue;
                    optionButtons[idx].grid.IsEnabled = true;
                    optionButtons[idx].grid.Visibility = Visibility.Visible;
                    optionButtons[idx].opt.IsEnabled = true;
                    optionButtons[idx].opt.Visibility = Visibility.Visible;
                    // ExePath passes through Utils.ExpandFilePath before it is stored, so the
                    // later existence check and launch both use the expanded form.
                    optionButtons[idx].opt.AppPath = Utils.ExpandFilePath(item.ExePath);
                    // Settings text carries the two characters backslash and n; turning them into
                    // a real newline lets a tile label span lines.
                    optionButtons[idx].opt.TextString = item.Text.Replace("\\n", "\n");
                    optionButtons[idx].opt.UpdateState();
                    optionButtons[idx].textBlockDetail.Text = item.Detail;
                    // Filling stops once the count reaches PageManagerClass.INT_OPTION_COUNT_MAX,
                    // and at that point idx is set to 6 before leaving the loop.
                    if(++idx >= PageManagerClass.INT_OPTION_COUNT_MAX)
                    {
                        idx = 6;
                        break;
                    }
                }
            }
            catch (Exception ex) { }
            return idx;
        }
        /// <summary>
        /// Returns true only for a non-empty path that names an existing file; an exception thrown
        /// by the check also yields false.
        /// </summary>
        private bool IsValidFilePath(string targetFile)
        {
            try
            {
                // Null Empty
                if (string.IsNullOrEmpty(targetFile))
                    return false;

                try
                {
                    if (System.IO.File.Exists(targetFile))
                        return true;
                }
                catch (Exception ex) { ex.ToString(); }
            }
            catch (Exception ex) { }

            return false;

        }
    }
    /// <summary>
    /// Groups the three controls of one option slot so SetupOptionButton can show, hide and fill
    /// them together.
    /// </summary>
    public class OptionButtonClass
    {
        public Grid grid { get; set; }
        public ToggleButtonRectangleForOpt opt { get; set; }
        public TextBlock textBlockDetail { get; set; }
    }
}
