/*
 * Lets the user pick which keys the keyboard limitation covers, shown as a checkbox grid whose
 * first row is a select-all entry, plus two toggles that switch between a short list and the full
 * list. Page_Loaded rebuilds the grid's collection from the root window's key dictionary through
 * SetupKeyData, then installs a view filter that shows only SimpleMode rows while the static
 * EnabledFilter flag is on. Act_Click keeps the select-all row and the individual rows consistent,
 * and ChangeEnabledSimpleMode switches the flag and recomputes select-all. After each change the
 * first menu button is enabled only while some row is checked. ApplySequence writes the checked
 * key names into the settings and into the root window's dictionary, hands over a copy of the
 * settings and closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Windows.Automation.Peers;

namespace LockdownSetting
{
    /// <summary>
    /// PageKLKeySelect.xaml の相互作用ロジック
    /// </summary>
    public partial class PageKLKeySelect : BasePageCustomWizardKL
    {
        /// <summary>
        /// Holds the simple and detailed toggles so ButtonStatusUpdate can uncheck the one not
        /// clicked; the slots stay null until Page_Loaded fills them.
        /// </summary>
        ToggleButtonRectangle[] toggleButtonRectangles = new ToggleButtonRectangle[2];

        public PageKLKeySelect()
        {
            InitializeComponent();
        }

        public CollectionViewSource ItemsViewSource { get; private set; }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);

                // The page always opens in simple mode, whatever was chosen before; the filter
                // flag is set to match further down.
                btnKLSimplicity.IsEnabled = true;
                btnKLDetails.IsEnabled = true;

                // With click toggling off, the PreviewMouseDown handlers set IsChecked, and only
                // to true.
                btnKLSimplicity.CanCheckedChangeByClick = false;
                btnKLDetails.CanCheckedChangeByClick = false;

                btnKLSimplicity.IsChecked = true;
                btnKLDetails.IsChecked = false;

                btnKLSimplicity.UpdateState();
                btnKLDetails.UpdateState();

                toggleButtonRectangles[0] = this.btnKLSimplicity;
                toggleButtonRectangles[1] = this.btnKLDetails;

                if (ViewModel != null)
                {
                    // The button starts disabled and is enabled further down only if some loaded
                    // row is checked.
                    ViewModel.vmBtnCommonMenu1.Enabled = false;
                    ViewModel.vmBtnCommonMenu1.VisibilityBool = true;

                    ViewModel.vmBtnCommonMenu1.Text = "設定";
                    ViewModel.vmBtnCommonMenu1.extraCommand = ApplySequence;
                    ViewModel.vmBtnCommonMenu1.extraCommandRet = null;
                    ViewModel.vmBtnCommonMenu1.extraCommandArgs = null;

                    //  "前の設定へ"を非表示
                    ViewModel.vmBtnCommonMenu2.Enabled = false;
                    ViewModel.vmBtnCommonMenu2.VisibilityBool = false;
                    ViewModel.vmBtnCommonMenu2.extraCommand = null;
                    ViewModel.vmBtnCommonMenu2.extraCommandRet = null;
                    ViewModel.vmBtnCommonMenu2.extraCommandArgs = null;
                    ViewModel.vmBtnCommonCancel.Enabled = true;
                    ViewModel.vmBtnCommonCancel.VisibilityBool = true;

                    // The title is set only when the DataContext is a CustomWizardPageViewModel.
                    CustomWizardPageViewModel xViewModel = (this.DataContext as CustomWizardPageViewModel);
                    if (xViewModel != null)
                    {
                        xViewModel.TitleString = PageManagerClass.KeyboardLimitation.Title;
                    }

                    NavigationWindowMain topWindow = ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow;
                    if (topWindow != null)
                    {
                        // SetupKeyData replaces the collection's rows with the root window's key
                        // dictionary before the grid is bound to it.
                        SetupKeyData(topWindow._keySettingList);

                        this.KeyNameGrid.ItemsSource = AppSettingsData._keyFilterDataCollection;
                        this.KeyNameGrid.IsSynchronizedWithCurrentItem = true;

                        // The grid is bound straight to the collection, so it shows this default
                        // view and the filter installed here applies to it.
                        ICollectionView xView = CollectionViewSource.GetDefaultView(AppSettingsData._keyFilterDataCollection);
                        if (xView != null)
                        {
                            // EnabledFilter is read through the type name, so the flag is shared
                            // by every KeyFilterSettingViewModel rather than stored per row.
                            KeyFilterSettingViewModel.EnabledFilter = true;
                            // The flag is read each time the filter runs, so
                            // ChangeEnabledSimpleMode can switch modes by setting the flag and
                            // calling Refresh without replacing the filter. While the flag is on,
                            // objects that are not KeyFilterSettingViewModel are hidden. The
                            // select-all row is created with SimpleMode true, so it stays visible.
                            xView.Filter = delegate (object obj)
                            {
                                if (!KeyFilterSettingViewModel.EnabledFilter) return true;

                                bool xbRet = false;
                                KeyFilterSettingViewModel target = obj as KeyFilterSettingViewModel;
                                if (target != null)
                                {
                                    xbRet = target.SimpleMode;
                                }
                                return xbRet;
                            };
                            // Refresh re-runs the filter right away for the rows just loaded.
                            xView.Refresh();

                            //  いずれかのチェックが入っていれば設定ボタンが押せる
                            if (AppSettingsData._keyFilterDataCollection.Any(x => x.CheckStatus))
                            {
                                ViewModel.vmBtnCommonMenu1.Enabled = true;
                            }
                            else
                            {
                                ViewModel.vmBtnCommonMenu1.Enabled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Apply シーケンス
        /// </summary>
        /// <param name="Args"></param>
        public void ApplySequence(out object Ret, params string[] Args)
        {
            Ret = null;
            try
            {
                if (ViewModel != null)
                {
                    // The select-all row counts here, so the limitation is enabled if it alone is
                    // checked.
                    AppSettingsData.keybordLimitation.Enabled = AppSettingsData._keyFilterDataCollection.Any(x => x.CheckStatus);
                    // The select-all row is left out of the saved names. Rows hidden by the filter
                    // are included, because this reads the collection and not the filtered view.
                    var xCheckedKeyList = AppSettingsData._keyFilterDataCollection.Where(x => x.CheckStatus && x.KeyButtonType != KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL).ToList();
                    if (xCheckedKeyList != null)
                    {

                        // The saved list is cleared and refilled, so keys that are no longer
                        // checked drop out.
                        AppSettingsData.keybordLimitation.KeyFilterKey.listKeys.Clear();
                        foreach (var item in xCheckedKeyList)
                        {
                            AppSettingsData.keybordLimitation.KeyFilterKey.listKeys.Add(item.DispName);
                        }
                    }

                    NavigationWindowMain xTopWindow = ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow;
                    if (xTopWindow != null)
                    {
                        // The loop reads keys from the DeepCopy result rather than from
                        // _keySettingList itself, which the loop writes into.
                        var xKeyList = xTopWindow._keySettingList.DeepCopy();
                        foreach (var item in xKeyList.Keys)
                        {
                            // Each dictionary key becomes true only if its exact name, matched
                            // with case, is in the saved list; names that are not dictionary keys
                            // are not added.
                            xTopWindow._keySettingList[item] = AppSettingsData.keybordLimitation.KeyFilterKey.listKeys.Any(x => x == item);
                        }
                        // The root window receives the DeepCopy result rather than this page's
                        // AppSettingsData object.
                        xTopWindow.applicationSettingsData = AppSettingsData.DeepCopy();
                    }

                    ViewModel.CurrentNavigationWindow.Close();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
            }
        }

        private void Act_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each checkbox's Tag holds its row's view model. A sender that is not a CheckBox
                // throws, and the catch below ends the handler.
                KeyFilterSettingViewModel xClickedItem = (KeyFilterSettingViewModel)((CheckBox)sender).Tag;
                if (xClickedItem != null)
                {
                    // The select-all row copies its checkbox state onto every visible row, itself
                    // included. With the filter on, rows that are not SimpleMode keep their state;
                    // for example, with simple row A and detailed row B, checking select-all
                    // checks only select-all and A.
                    if (xClickedItem.KeyButtonType == KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL)
                    {
                        bool xbChecked = false;
                        if (((CheckBox)sender).IsChecked == true)
                        {
                            xbChecked = true;
                        }

                        for (int i = 0; i < AppSettingsData._keyFilterDataCollection.Count; i++)
                        {
                            if (KeyFilterSettingViewModel.EnabledFilter && !AppSettingsData._keyFilterDataCollection[i].SimpleMode) continue;

                            AppSettingsData._keyFilterDataCollection[i].CheckStatus = xbChecked;
                        }
                    }
                    else
                    {
                        xClickedItem.CheckStatus = !xClickedItem.CheckStatus;

                        // This first pass treats select-all as checked only if every key row is
                        // checked, whether shown or hidden.
                        bool bAllChecked = true;
                        foreach (KeyFilterSettingViewModel item in AppSettingsData._keyFilterDataCollection)
                        {
                            if (item.KeyButtonType == KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL) continue;

                            if (!item.CheckStatus)
                            {
                                bAllChecked = false;
                                break;
                            }
                        }

                        //  SimpleModeの抽出対象の中にひとつでも false なものがあれば false
                        if (KeyFilterSettingViewModel.EnabledFilter)
                        {
                            // With the filter on, this result replaces the pass above and looks
                            // only at SimpleMode key rows. For example, if simple row A is checked
                            // and hidden detailed row B is not, the pass gives false but this
                            // gives true.
                            if (AppSettingsData._keyFilterDataCollection.
                                Where(x => x.KeyButtonType != KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL &&
                                x.SimpleMode).Any(x => !x.CheckStatus))
                            {
                                bAllChecked = false;
                            }
                            else
                            {
                                bAllChecked = true;
                            }
                        }

                        // Index 0 is the select-all row because SetupKeyData always adds it first.
                        AppSettingsData._keyFilterDataCollection[0].CheckStatus = bAllChecked;
                    }

                    //  いずれかのチェックが入っていれば設定ボタンが押せる
                    if (AppSettingsData._keyFilterDataCollection.Any(x => x.CheckStatus))
                    {
                        ViewModel.vmBtnCommonMenu1.Enabled = true;
                    }
                    else
                    {
                        ViewModel.vmBtnCommonMenu1.Enabled = false;
                    }

                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }

        }

        /// <summary>
        /// Rebuilds the rows as a select-all entry followed by one row per dictionary key, in the
        /// dictionary's enumeration order, each carrying that key's bool as its check state. An
        /// empty dictionary or a null collection leaves the existing rows untouched.
        /// </summary>
        private void SetupKeyData(Dictionary<string, bool> PredefinedKeys)
        {
            try
            {
                if (PredefinedKeys.Count == 0) return;
                if (AppSettingsData._keyFilterDataCollection == null) return;

                KeyFilterSettingViewModel vm = new KeyFilterSettingViewModel();
                AppSettingsData._keyFilterDataCollection.Clear();

                // This configured list decides which keys appear in simple mode.
                var xSimplicityKeys = Properties.Settings.Default.KeyboardFilterSimplicityKeys.Cast<string>().ToList();

                vm.DispName = Properties.Resources.STR_ALL_SELECT;
                vm.CheckStatus = false;
                // The select-all row is marked SimpleMode so the filter keeps it visible in both
                // modes.
                vm.SimpleMode = true;
                vm.KeyButtonType = KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL;
                AppSettingsData._keyFilterDataCollection.Add(vm);

                bool bAllChecked = true;
                foreach (var key in PredefinedKeys.Keys)
                {
                    vm = new KeyFilterSettingViewModel();
                    vm.DispName = key;
                    vm.CheckStatus = PredefinedKeys[key];
                    if (!vm.CheckStatus)
                    {
                        bAllChecked = false;
                    }

                    vm.SimpleMode = false;
                    // Both sides are upper-cased, so the match ignores case; for example, the key
                    // "enter" matches a configured "Enter".
                    if (xSimplicityKeys.Any(x => x.ToUpper() == key.ToUpper()))
                    {
                        vm.SimpleMode = true;
                    }
                    vm.KeyButtonType = KeyFilterSettingViewModel.ButtonType.TYPE_OTHER;

                    AppSettingsData._keyFilterDataCollection.Add(vm);
                }

                // Select-all starts checked only if every key, simple or not, was true in the
                // dictionary.
                AppSettingsData._keyFilterDataCollection[0].CheckStatus = bAllChecked;
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Acts only when this toggle was not already checked; it unchecks the other toggle and
        /// then turns the simple-mode filter on.
        /// </summary>
        private void btnKLSimplicity_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleButtonRectangle xTarget = sender as ToggleButtonRectangle;
            if (xTarget == null) return;

            if (xTarget.IsChecked != true)
            {
                xTarget.IsChecked = true;
                ButtonStatusUpdate(xTarget);

                ChangeEnabledSimpleMode(true);
            }
        }

        /// <summary>
        /// Acts only when this toggle was not already checked; it unchecks the other toggle and
        /// then turns the filter off so every row shows.
        /// </summary>
        private void btnKLDetails_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleButtonRectangle xTarget = sender as ToggleButtonRectangle;
            if (xTarget == null) return;

            if (xTarget.IsChecked != true)
            {
                xTarget.IsChecked = true;
                ButtonStatusUpdate(xTarget);

                ChangeEnabledSimpleMode(false);
            }
        }

        /// <summary>
        /// When the target is checked, every other toggle is unchecked and redrawn. The first menu
        /// button is then enabled only if exactly one toggle is checked. ChangeEnabledSimpleMode,
        /// which both callers run next, sets that button again from the row check states.
        /// </summary>
        private void ButtonStatusUpdate(ToggleButtonRectangle target)
        {
            try
            {
                if (target == null) return;
                if (toggleButtonRectangles == null) return;

                if (target.IsChecked == true)
                {
                    foreach (var item in toggleButtonRectangles)
                    {
                        if (item != target)
                        {
                            item.IsChecked = false;
                            item.UpdateState();
                        }
                    }
                }

                //  1 つ以上選択されていれば "OK" を有効にする
                if (toggleButtonRectangles.Where(x => x.IsChecked == true).Count() == 1)
                {
                    ViewModel.vmBtnCommonMenu1.Enabled = true;
                }
                else
                {
                    ViewModel.vmBtnCommonMenu1.Enabled = false;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sets the shared filter flag, recomputes select-all for the rows now visible, and
        /// refreshes the view. With the filter on, select-all is checked only if every SimpleMode
        /// key row is checked. With it off, a single unchecked row anywhere clears it; for example,
        /// one unchecked detailed row clears select-all once all rows show.
        /// </summary>
        private void ChangeEnabledSimpleMode(bool bEnabled)
        {

            // If there is no select-all row, the flag, select-all and view are left as they are,
            // but the menu button state is still set below.
            if (AppSettingsData._keyFilterDataCollection == null) return;

            KeyFilterSettingViewModel xSelectAllItem = AppSettingsData._keyFilterDataCollection.
                FirstOrDefault(x => x.KeyButtonType == KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL);

            if (xSelectAllItem != null)
            {
                KeyFilterSettingViewModel.EnabledFilter = bEnabled;

                // Select-all is first set to checked, so it cannot count as an unchecked row in
                // the test for the mode that shows every row.
                xSelectAllItem.CheckStatus = true;
                if (bEnabled)
                {
                    if (AppSettingsData._keyFilterDataCollection.
                        Where(x => x.KeyButtonType != KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL &&
                        x.SimpleMode).Any(x => !x.CheckStatus))
                    {
                        xSelectAllItem.CheckStatus = false;
                    }
                }
                else
                {
                    //  全部見えない場合も全選択は選択をはずす
                    if (AppSettingsData._keyFilterDataCollection.Any(x => !x.CheckStatus))
                    {
                        xSelectAllItem.CheckStatus = false;
                    }
                }

                // Refresh makes the view re-run the filter with the new flag value.
                var xCollection = CollectionViewSource.GetDefaultView(AppSettingsData._keyFilterDataCollection);
                if (xCollection != null)
                {
                    xCollection.Refresh();
                }
            }



            //  いずれかのチェックが入っていれば設定ボタンが押せる
            if (AppSettingsData._keyFilterDataCollection.Any(x => x.CheckStatus))
            {
                ViewModel.vmBtnCommonMenu1.Enabled = true;
            }
            else
            {
                ViewModel.vmBtnCommonMenu1.Enabled = false;
            }
        }
    }

    #region    //  BindingProxy
    /// <summary>
    /// A Freezable holding any object in its Data dependency property, which starts as null.
    /// CreateInstanceCore returns a new BindingProxy, as Freezable cloning requires.
    /// </summary>
    public class BindingProxy : System.Windows.Freezable
    {
        protected override System.Windows.Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
        
        /// <summary>
        /// Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty DataProperty =
            System.Windows.DependencyProperty.Register("Data", typeof(object),
            typeof(BindingProxy), new System.Windows.PropertyMetadata(null));
    }
    #endregion
}
