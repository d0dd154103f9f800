/*
 * A Button subclass that only declares appearance settings as dependency properties: foreground
 * and background images for the enabled and disabled states, a foreground brush for each state,
 * and a caption with its width and height. No code in the class reads these values. The static
 * constructor points the default style key at this type, so their effect comes from the theme
 * style WPF finds for ImageButton. FilterKeySettingDlg sets the background images in code after
 * the window loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LockdownSetting
{
    public class ImageButton : Button
    {
        /// <summary>
        /// ボタン押下有効時イメージ
        /// </summary>
        public static readonly DependencyProperty EnableImageProperty =
            DependencyProperty.Register("EnableImage", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));
        /// <summary>
        /// The image properties default to null, so an image left unset reaches any binding as
        /// null.
        /// </summary>
        public ImageSource EnableImage
        {
            set { SetValue(EnableImageProperty, value); }
            get { return (ImageSource)GetValue(EnableImageProperty); }
        }

        /// <summary>
        /// ボタン押下無効時イメージ
        /// </summary>
        public static readonly DependencyProperty DisableImageProperty =
            DependencyProperty.Register("DisableImage", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));
        public ImageSource DisableImage
        {
            set { SetValue(DisableImageProperty, value); }
            get { return (ImageSource)GetValue(DisableImageProperty); }
        }


        /// <summary>
        /// 共通 テキストWidth
        /// </summary>
        public static readonly DependencyProperty TextWidthProperty =
            DependencyProperty.Register("TextWidth", typeof(double), typeof(ImageButton), new PropertyMetadata(double.NaN));
        /// <summary>
        /// Defaults to NaN, which WPF layout treats as automatic size when the value is applied to
        /// a Width or Height.
        /// </summary>
        public double TextWidth
        {
            set { SetValue(TextWidthProperty, value); }
            get { return (double)GetValue(TextWidthProperty); }
        }

        /// <summary>
        /// 共通 テキストHeight
        /// </summary>
        public static readonly DependencyProperty TextHeightProperty =
            DependencyProperty.Register("TextHeight", typeof(double), typeof(ImageButton), new PropertyMetadata(double.NaN));
        /// <summary>
        /// Defaults to NaN, like TextWidth.
        /// </summary>
        public double TextHeight
        {
            set { SetValue(TextHeightProperty, value); }
            get { return (double)GetValue(TextHeightProperty); }
        }

        /// <summary>
        /// ボタン押下有効時背景
        /// </summary>
        public static readonly DependencyProperty EnableBackgroundImageProperty =
            DependencyProperty.Register("EnableBackgroundImage", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));
        /// <summary>
        /// FilterKeySettingDlg sets this to the same image as DisableBackgroundImage for its Apply
        /// and Cancel buttons.
        /// </summary>
        public ImageSource EnableBackgroundImage
        {
            set { SetValue(EnableBackgroundImageProperty, value); }
            get { return (ImageSource)GetValue(EnableBackgroundImageProperty); }
        }

        /// <summary>
        /// ボタン押下無効時背景
        /// </summary>
        public static readonly DependencyProperty DisableBackgroundImageProperty =
            DependencyProperty.Register("DisableBackgroundImage", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));
        public ImageSource DisableBackgroundImage
        {
            set { SetValue(DisableBackgroundImageProperty, value); }
            get { return (ImageSource)GetValue(DisableBackgroundImageProperty); }
        }


        /// <summary>
        /// ボタン押下有効イメージメイン色
        /// </summary>
        public static readonly DependencyProperty EnableForegroundColorProperty =
            DependencyProperty.Register("EnableForegroundColor", typeof(Brush), typeof(ImageButton), new PropertyMetadata(null));
        /// <summary>
        /// Typed as Brush despite the name, so markup can give any brush, not only a solid colour.
        /// </summary>
        public Brush EnableForegroundColor
        {
            set { SetValue(EnableForegroundColorProperty, value); }
            get { return (Brush)GetValue(EnableForegroundColorProperty); }
        }

        /// <summary>
        /// ボタン押下無効イメージメイン色
        /// </summary>
        public static readonly DependencyProperty DisableForegroundColorProperty =
            DependencyProperty.Register("DisableForegroundColor", typeof(Brush), typeof(ImageButton), new PropertyMetadata(null));
        public Brush DisableForegroundColor
        {
            set { SetValue(DisableForegroundColorProperty, value); }
            get { return (Brush)GetValue(DisableForegroundColorProperty); }
        }


        /// <summary>
        /// テキスト
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register("TextContent", typeof(string), typeof(ImageButton), new PropertyMetadata(null));
        /// <summary>
        /// The default is null rather than an empty string.
        /// </summary>
        public string TextContent
        {
            set { SetValue(TextContentProperty, value); }
            get { return (string)GetValue(TextContentProperty); }
        }       

        /// <summary>
        /// These are plain CLR properties, not dependency properties. They can be set in code or
        /// markup, but they cannot be the target of a binding and raise no change notification.
        /// </summary>
        public string AppPath
        { set; get; }

        public string AppParam
        { set; get; }

        /// <summary>
        /// Without this override, WPF would apply the ordinary Button theme style to this control
        /// instead of one keyed by ImageButton.
        /// </summary>
        static ImageButton()
        {
            //This OverrideMetadata call tells the system that this element wants to provide
            //a style that is different than its base class.
            //This style is defined in themes\generic.xaml

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }
    }
}
