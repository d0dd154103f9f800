/*
 * Check-list dialog for choosing which keys to filter. The constructor turns the caller's
 * name-to-flag dictionary into rows, with a select-all row first. Loaded binds the rows to the
 * grid and prepares the buttons, and Act_Click keeps the select-all row and the key rows
 * consistent. Apply copies the key rows into KeyList and closes with DialogResult true. Cancel
 * closes with false and leaves KeyList unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LockdownSetting
{
    public partial class FilterKeySettingDlg : Window
    {
        /// <summary>
        /// Filled by ButtonApply_Click and empty until then, since the constructor does not copy
        /// PredefinedKeys into it.
        /// </summary>
        public Dictionary<string, bool> KeyList
        {
            set { _keyList = value; }
            get { return _keyList; }
        }
        private Dictionary<string, bool> _keyList = new Dictionary<string, bool>();

        private ObservableCollection<KeyFilterSettingViewModel> _keyFilterDataCollection = new ObservableCollection<KeyFilterSettingViewModel>();

        public FilterKeySettingDlg(Dictionary<string, bool> PredefinedKeys)
        {
            InitializeComponent();
            SetupKeyData(PredefinedKeys);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SetupApplyButton();
            SetupCancelButton();

            KeyNameGrid.ItemsSource = _keyFilterDataCollection;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // none
        }

        private void ButtonApply_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilt from the rows on each Apply, with the select-all row left out. Row names
            // come from the distinct keys of PredefinedKeys, so Add never meets a duplicate.
            _keyList.Clear();

            foreach (var x in _keyFilterDataCollection)
            {
                // 項目名"all"は無視する
                if (x.KeyButtonType != KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL)
                {
                    _keyList.Add(x.DispName, x.CheckStatus);
                }
            }

            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // nop
            DialogResult = false;
            Close();
        }

        private void Act_Click(object sender, RoutedEventArgs e)
        {
            // Tag carries the row's view model. The check box binding is one-way, so the model is
            // changed here rather than by the binding.
            var model = (KeyFilterSettingViewModel)((CheckBox)sender).Tag;

            if (model != null)
            {
                if (model.KeyButtonType == KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL)
                {
                    bool selectAll = false;
                    // The check box has already toggled when Click fires, so its IsChecked is the
                    // new select-all state. That state is copied to every row, including the
                    // select-all row itself.
                    if (((CheckBox)sender).IsChecked == true)
                    {
                        selectAll = true;
                    }
                    
                    for (int i = 0; i < _keyFilterDataCollection.Count; i++)
                    {
                        _keyFilterDataCollection[i].CheckStatus = selectAll;
                    }
                }
                else
                {
                    // The model is toggled by hand to follow the click, and then the select-all
                    // row is recomputed. It is checked only when every key row is checked; for
                    // example, with A and B checked, unchecking B clears it.
                    model.CheckStatus = !model.CheckStatus;

                    bool selectAll = true;
                    foreach (var x in _keyFilterDataCollection)
                    {
                        if (x.KeyButtonType != KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL)
                        {
                            if (x.CheckStatus == false)
                            {
                                selectAll = false;
                                break;
                            }
                        }
                    }
                    // Index 0 is always the select-all row because SetupKeyData adds it first. A
                    // click can only come from a row, so the collection is not empty here.
                    _keyFilterDataCollection[0].CheckStatus = selectAll;
                }
            }
        }

        private void SetupApplyButton()
        {
            try
            {
                if (_keyFilterDataCollection.Count == 0)
                {
                    // An empty collection means PredefinedKeys was empty, so there is nothing to
                    // apply.
                    buttonApply.IsEnabled = false;
                }
                else
                {
                    buttonApply.IsEnabled = true;
                }

                // Both states use the same image. IsEnabled is set first, so a failed image load,
                // whose exception is swallowed, does not affect it.
                buttonApply.EnableBackgroundImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Images/apply.png"));
                buttonApply.DisableBackgroundImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Images/apply.png"));
            }
            catch (Exception)
            {
            }
        }

        private void SetupCancelButton()
        {
            try
            {
                buttonCancel.IsEnabled = true;
                buttonCancel.EnableBackgroundImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Images/cancel.png"));
                buttonCancel.DisableBackgroundImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Images/cancel.png"));
            }
            catch (Exception)
            {
            }
        }

        private void SetupKeyData(Dictionary<string, bool> PredefinedKeys)
        {
            // PredefinedKeys must not be null. An empty dictionary leaves the collection empty,
            // without even a select-all row.
            if (PredefinedKeys.Count == 0)
            {
                return;
            }
            // 先頭に全選択チェックボックスを追加する
            KeyFilterSettingViewModel Item = new KeyFilterSettingViewModel();
            Item.DispName = Properties.Resources.STR_ALL_SELECT;
            Item.CheckStatus = false;
            Item.KeyButtonType = KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL;
            _keyFilterDataCollection.Add(Item);

            // Starts true and turns false at the first unchecked key. For example, {A: true, B:
            // false} gives the rows All unchecked, A checked, B unchecked.
            bool selectAll = true;
            foreach (string name in PredefinedKeys.Keys)
            {
                Item = new KeyFilterSettingViewModel();
                Item.DispName = name;
                Item.CheckStatus = PredefinedKeys[name];
                if (Item.CheckStatus == false)
                {
                    selectAll = false;
                }
                Item.KeyButtonType = KeyFilterSettingViewModel.ButtonType.TYPE_OTHER;
                _keyFilterDataCollection.Add(Item);
            }

            _keyFilterDataCollection[0].CheckStatus = selectAll;
        }
    }
}
