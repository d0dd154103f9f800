/*
 * Defines a ToggleButton whose look in each state (checked, unchecked and disabled) comes from
 * separate background images, text brushes and captions supplied as dependency properties. The
 * static constructor registers those properties and points the default style key at this type. WPF
 * then looks for a theme style keyed by CheckBoxButton, and that style, not this class, decides
 * how the values are shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace LockdownSetting
{
    /// <summary>
    /// Without an access modifier the class is internal, so only XAML and code in this assembly can
    /// use it.
    /// </summary>
    class CheckBoxButton : ToggleButton
    {
        /// 文字の幅
        public static readonly DependencyProperty TextWidthProperty;

        /// Checkボタンで使用する背景のイメージ 
        public static readonly DependencyProperty CheckedBackgroundImageProperty;

        /// CheckOffボタンで使用する背景のイメージ 
        public static readonly DependencyProperty CheckOffBackgroundImageProperty;

        /// Disableボタンで使用する背景のイメージ 
        public static readonly DependencyProperty DisableBackgroundImageProperty;

        /// Checkボタンで使用する文字の色
        public static readonly DependencyProperty CheckedForegroundColorProperty;

        /// CheckOffボタンで使用する文字の色
        public static readonly DependencyProperty CheckOffForegroundColorProperty;

        /// Disableボタンで使用する文字の色
        public static readonly DependencyProperty DisableForegroundColorProperty;

        /// Checkボタンで使用する文字列
        public static readonly DependencyProperty CheckedTextProperty;

        /// CheckOffボタンで使用する文字列
        public static readonly DependencyProperty CheckOffTextProperty;

        /// Disableボタンで使用する文字列
        public static readonly DependencyProperty DisableTextProperty;

        /// <summary>
        /// 文字の幅
        /// </summary>
        public double TextWidth
        {
            // The CLR wrappers only forward to GetValue and SetValue. XAML, bindings and styles
            // set the dependency property directly and bypass them, so logic added here would not
            // run for those callers.
            get { return (double)GetValue(TextWidthProperty); }
            set { SetValue(TextWidthProperty, value); }
        }

        /// <summary>
        /// Checkボタンで使用する背景のイメージ
        /// </summary>
        public ImageSource CheckedBackgroundImage
        {
            get { return (ImageSource)GetValue(CheckedBackgroundImageProperty); }
            set { SetValue(CheckedBackgroundImageProperty, value); }
        }

        /// <summary>
        /// CheckOffボタンで使用する背景のイメージ
        /// </summary>
        public ImageSource CheckOffBackgroundImage
        {
            get { return (ImageSource)GetValue(CheckOffBackgroundImageProperty); }
            set { SetValue(CheckOffBackgroundImageProperty, value); }
        }

        /// <summary>
        /// Disableボタンで使用する背景のイメージ
        /// </summary>
        public ImageSource DisableBackgroundImage
        {
            get { return (ImageSource)GetValue(DisableBackgroundImageProperty); }
            set { SetValue(DisableBackgroundImageProperty, value); }
        }

        /// <summary>
        /// Checkボタンで使用する文字の色
        /// </summary>
        public Brush CheckedForegroundColor
        {
            get { return (Brush)GetValue(CheckedForegroundColorProperty); }
            set { SetValue(CheckedForegroundColorProperty, value); }
        }

        /// <summary>
        /// CheckOffボタンで使用する文字の色
        /// </summary>
        public Brush CheckOffForegroundColor
        {
            get { return (Brush)GetValue(CheckOffForegroundColorProperty); }
            set { SetValue(CheckOffForegroundColorProperty, value); }
        }

        /// <summary>
        /// Disableボタンで使用する文字の色
        /// </summary>
        public Brush DisableForegroundColor
        {
            get { return (Brush)GetValue(DisableForegroundColorProperty); }
            set { SetValue(DisableForegroundColorProperty, value); }
        }

        /// <summary>
        /// Checkボタンで使用する文字列
        /// </summary>
        public string CheckedText
        {
            get { return (string)GetValue(CheckedTextProperty); }
            set { SetValue(CheckedTextProperty, value); }
        }

        /// <summary>
        /// CheckOffボタンで使用する文字列
        /// </summary>
        public string CheckOffText
        {
            get { return (string)GetValue(CheckOffTextProperty); }
            set { SetValue(CheckOffTextProperty, value); }
        }

        /// <summary>
        /// Disableボタンで使用する文字列
        /// </summary>
        public string DisableText
        {
            get { return (string)GetValue(DisableTextProperty); }
            set { SetValue(DisableTextProperty, value); }
        }


        /// <summary>
        /// スタティック コンストラクタ
        /// </summary>
        static CheckBoxButton()
        {
            // Static readonly fields are assigned before the first instance or static member is
            // used, so each property exists before any XAML sets it. TextWidth defaults to NaN,
            // which WPF layout treats as Auto when it ends up on a Width.
            TextWidthProperty = DependencyProperty.Register("TextWidth", typeof(double), typeof(CheckBoxButton), new PropertyMetadata(double.NaN));

            // The remaining properties default to null until XAML or a style sets them.
            // Registering the same name twice for this owner type would throw, which the once-only
            // static constructor avoids.
            CheckedBackgroundImageProperty = DependencyProperty.Register("CheckedBackgroundImage", typeof(ImageSource), typeof(CheckBoxButton), new PropertyMetadata(null));

            CheckOffBackgroundImageProperty = DependencyProperty.Register("CheckOffBackgroundImage", typeof(ImageSource), typeof(CheckBoxButton), new PropertyMetadata(null));

            DisableBackgroundImageProperty = DependencyProperty.Register("DisableBackgroundImage", typeof(ImageSource), typeof(CheckBoxButton), new PropertyMetadata(null));

            CheckedForegroundColorProperty = DependencyProperty.Register("CheckedForegroundColor", typeof(Brush), typeof(CheckBoxButton), new PropertyMetadata(null));

            CheckOffForegroundColorProperty = DependencyProperty.Register("CheckOffForegroundColor", typeof(Brush), typeof(CheckBoxButton), new PropertyMetadata(null));

            DisableForegroundColorProperty = DependencyProperty.Register("DisableForegroundColor", typeof(Brush), typeof(CheckBoxButton), new PropertyMetadata(null));

            CheckedTextProperty = DependencyProperty.Register("CheckedText", typeof(string), typeof(CheckBoxButton), new PropertyMetadata(null));

            CheckOffTextProperty = DependencyProperty.Register("CheckOffText", typeof(string), typeof(CheckBoxButton), new PropertyMetadata(null));
 
            DisableTextProperty = DependencyProperty.Register("DisableText", typeof(string), typeof(CheckBoxButton), new PropertyMetadata(null));


            // Without this override the control keeps ToggleButton's default style, and the
            // state-specific properties above are used only where some other style refers to them.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckBoxButton), new FrameworkPropertyMetadata(typeof(CheckBoxButton)));
        }
    }
}
