/*
 * Text box for whole numbers from 1 to 60. Keystrokes other than digits and editing or navigation
 * keys are swallowed, and the IME is turned off. Paste by Ctrl+V, Shift+Insert or the right-click
 * menu is blocked, so text cannot get past the key filter. When focus is about to leave, empty or
 * out-of-range text is replaced by the default of 30 and focus is kept in the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LockdownSetting
{
    /// <summary>
    /// WPFで半角数値のみ入力するテキストボックス
    /// </summary>
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// The default is written back when the text is empty or outside INT_MIN_NUM to
        /// INT_MAX_NUM.
        /// </summary>
        public const int INT_DEF_NUM = 30;
        public const int INT_MIN_NUM = 1;
        public const int INT_MAX_NUM = 60;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        static NumericTextBox()
        {
            // IMEは無効化
            InputMethod.IsInputMethodEnabledProperty.OverrideMetadata(typeof(NumericTextBox), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NumericTextBox()
        {
            // CTRL+Vを無効化
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            // SHIFT + INSも無効化
            this.InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }

        /// <summary>
        /// キー入力前イベント
        /// </summary>
        /// <param name="e">キーが押されたことを示す引数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            bool isOk = false;
            // Compares the Key enum values as ints, which relies on D0 to D9 and NumPad0 to
            // NumPad9 each being contiguous ranges.
            if ((int)Key.D0 <= (int)e.Key && (int)e.Key <= (int)Key.D9 && (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
            {
                // キーボードの0～9キーは、Shiftなしなら OK
                isOk = true;
            }
            else if ((int)Key.NumPad0 <= (int)e.Key && (int)e.Key <= (int)Key.NumPad9)
            {
                // テンキーの0～9は、OK
                isOk = true;
            }
            else if (e.Key == Key.Back)
            {
                // BackSpaceは、OK
                isOk = true;
            }
            else if (e.Key == Key.Delete)
            {
                // Deleteは、OK
                isOk = true;
            }
            else if (e.Key == Key.Tab)
            {
                // Tabは、OK
                isOk = true;
            }
            else if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right)
            {
                // Up,Down,Left,Rightは、OK
                isOk = true;
            }

            // 入力OKなキー以外は、イベント処理済みにする。
            if (false == isOk)
                e.Handled = true;

            // それ以外は普通に処理する（一応イベント通知しておく）
            base.OnKeyDown(e);
        }
        /// <summary>
        /// フォーカスロスト
        /// 入力値を数値に変換して、min～maxの範囲外ならデフォルト値に置き換える
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            try
            {
                // For example, text "0" parses to 0, which is below INT_MIN_NUM, so it becomes "30" and
                // focus stays; text "45" is kept and focus moves on normally.
                bool isReset = false;
                if (String.IsNullOrEmpty(this.Text) == true)
                {
                    //文字列が無い場合はリセット
                    this.Text = INT_DEF_NUM.ToString();
                    isReset = true;
                }
                else
                {
                    // Text that is not a number or does not fit in an int is reset like an
                    // out-of-range value.
                    int numeric;
                    if (int.TryParse(this.Text, out numeric) == false || numeric < INT_MIN_NUM)
                    {
                        //数値でない、または数値が最小値未満
                        this.Text = INT_DEF_NUM.ToString();
                        isReset = true;
                    }
                    else if (numeric > INT_MAX_NUM)
                    {
                        //数値が最大値より大きい
                        this.Text = INT_DEF_NUM.ToString();
                        isReset = true;
                    }
                }
                if (isReset == true)
                {
                    //数値をリセットしたときは文字列選択状態にする
                    this.Select(this.Text.Length, 0);
                    // Marking the event handled cancels the focus change, so the user stays in the
                    // box with the caret after the default value.
                    e.Handled = true;
                    return;
                }
            }
            catch (Exception err)
            {
            }
            // Only values that pass the checks reach the base handler, which lets focus move on.
            base.OnPreviewLostKeyboardFocus(e);
        }
        /// <summary>
        /// テキストボックスの値が変わったときに処理
        /// 今はなにもしない
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
        }

        /// <summary>
        /// 入力無視
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // Handling the right-button release keeps the context menu, and its Paste item, from
            // opening.
            e.Handled = true;
        }
    }
}
