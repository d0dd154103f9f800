/*
 * A toggle-style menu button whose header rectangle and two labels are recoloured in code from
 * three inputs: IsEnabled, the IsSelected dependency property and OSAccentColor. OnApplyTemplate
 * looks up the named template parts and only then raises the OnApplyTemplateDone flag. The
 * IsSelected and OSAccentColor change callbacks and the IsEnabledChanged handler check that flag
 * before calling UpdateState. A change made before the template exists is therefore ignored
 * instead of touching null fields; the colours are computed once the template has been applied,
 * and again on each of those changes or an explicit UpdateState call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace LockdownSetting
{
    public class CustomControlMenu : ToggleButton
    {
        /// <summary>
        /// Stays false until OnApplyTemplate has looked up the template parts. It is reset to false
        /// at the start of each template application and stays false if that application throws.
        /// </summary>
        private bool OnApplyTemplateDone;

        /// <summary>
        /// Template parts found by name in OnApplyTemplate. Each is null when the template has no
        /// part of that name or the part has a different type.
        /// </summary>
        private Rectangle rectangleHeader;
        private Label labelIcon;
        private Label labelMain;

        /// <summary>
        /// This is separate from ToggleButton.IsChecked. UpdateState reads only this value, so
        /// toggling the button does not change the colours unless something also sets IsSelected.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(CustomControlMenu), new PropertyMetadata(false, IsSelectedChanged));

        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }
        private static void IsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (((CustomControlMenu)d).OnApplyTemplateDone)
            {
                ((CustomControlMenu)d).UpdateState();
            }
        }

        /// <summary>
        /// The change callbacks of this property and the next three do nothing, so setting them
        /// never triggers UpdateState.
        /// </summary>
        public static readonly DependencyProperty IconContentProperty =
            DependencyProperty.Register("IconContent", typeof(string), typeof(CustomControlMenu), new PropertyMetadata("", IconContentChanged));

        public string IconContent
        {
            get { return (string)this.GetValue(IconContentProperty); }
            set { this.SetValue(IconContentProperty, value); }
        }
        private static void IconContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e){}

        public static readonly DependencyProperty MainContentProperty =
            DependencyProperty.Register("MainContent", typeof(string), typeof(CustomControlMenu), new PropertyMetadata("", MainContentChanged));

        public string MainContent
        {
            get { return (string)this.GetValue(MainContentProperty); }
            set { this.SetValue(MainContentProperty, value); }
        }
        private static void MainContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        public static readonly DependencyProperty MainCommandProperty =
            DependencyProperty.Register("MainCommand", typeof(ICommand), typeof(CustomControlMenu), new PropertyMetadata(null, MainCommandChanged));

        public ICommand MainCommand
        {
            get { return (ICommand)this.GetValue(MainCommandProperty); }
            set { this.SetValue(MainCommandProperty, value); }
        }
        private static void MainCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        public static readonly DependencyProperty MainCommandParameterProperty =
            DependencyProperty.Register("MainCommandParameter", typeof(object), typeof(CustomControlMenu), new PropertyMetadata(null, MainCommandParameterChanged));

        public object MainCommandParameter
        {
            get { return this.GetValue(MainCommandParameterProperty); }
            set { this.SetValue(MainCommandParameterProperty, value); }
        }
        private static void MainCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        public static readonly DependencyProperty ToggleAnimationEnabledProperty =
            DependencyProperty.Register("ToggleAnimationEnabled", typeof(bool), typeof(CustomControlMenu), new PropertyMetadata(false, ToggleAnimationEnabledChanged));

        public bool ToggleAnimationEnabled
        {
            get { return (bool)this.GetValue(ToggleAnimationEnabledProperty); }
            set { this.SetValue(ToggleAnimationEnabledProperty, value); }
        }
        private static void ToggleAnimationEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// The default is Transparent, so a selected item has a transparent header and transparent
        /// labels until an accent colour is supplied.
        /// </summary>
        public static readonly DependencyProperty OSAccentColorProperty =
            DependencyProperty.Register("OSAccentColor", typeof(Color), typeof(CustomControlMenu), new PropertyMetadata(Colors.Transparent, OSAccentColorChanged));

        public Color OSAccentColor
        {
            get { return (Color)this.GetValue(OSAccentColorProperty); }
            set { this.SetValue(OSAccentColorProperty, value); }
        }
        private static void OSAccentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (((CustomControlMenu)d).OnApplyTemplateDone)
            {
                ((CustomControlMenu)d).UpdateState();
            }
        }

        /// <summary>
        /// Light grey used for the header and both labels whenever the control is disabled.
        /// </summary>
        private readonly Color colorDisabled = Color.FromRgb(210, 210, 210);

        public CustomControlMenu() : base()
        {
            // 有効・無効が切り替わったら色を更新する
            this.IsEnabledChanged += (sender, e) =>
            {
                if (OnApplyTemplateDone)
                {
                    UpdateState();
                }
            };
        }

        /// <summary>
        /// The PART_ names fetched in OnApplyTemplate must exist in the template of the style found
        /// through this key.
        /// </summary>
        static CustomControlMenu()
        {
            //This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            //This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomControlMenu), new FrameworkPropertyMetadata(typeof(CustomControlMenu)));
        }

        /// <summary>
        /// Disabled takes precedence over selected: a disabled item is grey even when IsSelected is
        /// true. A selected item uses OSAccentColor for the header and both labels, and otherwise
        /// the header is cleared and the labels turn black. New brushes are created on every call.
        /// If a template part is null, the assignment throws, the exception is swallowed and the
        /// rest of that branch is skipped.
        /// </summary>
        public void UpdateState()
        {
            try
            {
                if (false == this.IsEnabled)
                {
                    rectangleHeader.Fill = new SolidColorBrush(colorDisabled);
                    labelMain.Foreground = new SolidColorBrush(colorDisabled);
                    labelIcon.Foreground = new SolidColorBrush(colorDisabled);
                }
                else if (true == IsSelected)
                {
                    rectangleHeader.Fill = new SolidColorBrush(OSAccentColor);
                    labelMain.Foreground = new SolidColorBrush(OSAccentColor);
                    labelIcon.Foreground = new SolidColorBrush(OSAccentColor);
                }
                else
                {
                    rectangleHeader.Fill = new SolidColorBrush(Colors.Transparent);
                    labelMain.Foreground = new SolidColorBrush(Colors.Black);
                    labelIcon.Foreground = new SolidColorBrush(Colors.Black);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void OnApplyTemplate()
        {
            try
            {
                // Cleared first so that property callbacks raised while the template is being
                // replaced do not use the previous template's parts.
                OnApplyTemplateDone = false;

                base.OnApplyTemplate();

                // This sets a local value, so any ToggleAnimationEnabled given in markup or a
                // style is overwritten each time the template is applied.
                ToggleAnimationEnabled = false;

                rectangleHeader = GetTemplateChild("PART_RectangleHeader") as Rectangle;
                labelIcon = GetTemplateChild("PART_LabelIcon") as Label;
                labelMain = GetTemplateChild("PART_LabelMain") as Label;

                // Raised only after all three lookups, which enables the IsSelected and
                // OSAccentColor callbacks; the colours then start from the current state.
                OnApplyTemplateDone = true;
                UpdateState();
            }
            catch (Exception)
            {
            }
        }
    }
}
