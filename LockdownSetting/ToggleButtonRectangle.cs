/*
 * A WPF toggle button whose template border and text block are recolored in code: accent color
 * with white text when checked, light gray with dark text when unchecked, and gray tones when
 * disabled. OnApplyTemplate finds the parts named PART_Border and PART_TextBlock, hooks click and
 * mouse-down handlers, and paints. Later accent changes, clicks and presses repaint only after
 * that pass has finished. Clicks can be dropped by BlockClick, by CanCheckedChangeByClick, or by a
 * static flag that blocks clicks on every instance until the dispatcher is idle. A subclass adds
 * two string properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace LockdownSetting
{
    public class ToggleButtonRectangle : ToggleButton
    {
        /// <summary>
        /// Set only at the end of OnApplyTemplate, so callbacks that arrive before the template
        /// parts are found skip repainting.
        /// </summary>
        Boolean OnApplyTemplateDone = false;
        /// <summary>
        /// Static, so it is shared by every instance. A click on one button blocks clicks on all
        /// others until the queued reset in OnClick runs.
        /// </summary>
        static bool bInClicking = false;
        /// <summary>
        /// When true, OnClick returns before the base call, so IsChecked does not change and Click
        /// is not raised.
        /// </summary>
        public bool        BlockClick   = false;
        /// <summary>
        /// When false, OnPreviewMouseDown marks mouse presses handled so they cannot toggle the
        /// button. Keyboard activation is not intercepted there.
        /// </summary>
        public Boolean     CanCheckedChangeByClick { get; set; } = true;

        Border  toggleBorder = null;
        TextBlock toggleText = null;

        /// <summary>
        /// Same RGB as the unchecked background used in UpdateState, so disabled and unchecked
        /// backgrounds match.
        /// </summary>
        static readonly System.Windows.Media.Color  colorDisabledBorder = System.Windows.Media.Color.FromRgb(217, 217, 217);
        static readonly System.Windows.Media.Color  colorDisabledLabel = System.Windows.Media.Color.FromRgb(176, 176, 176);

        public static readonly DependencyProperty TextStringProperty =
            DependencyProperty.Register("TextString", typeof(string), typeof(ToggleButtonRectangle), new System.Windows.PropertyMetadata("", new PropertyChangedCallback(TextStringChanged)));
        public String TextString
        { get { return ((string)GetValue(TextStringProperty)); } set { SetValue(TextStringProperty, value); } }

        /// <summary>
        /// Has no body, so a new TextString appears only on the next UpdateState.
        /// </summary>
        private static void TextStringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        public static readonly DependencyProperty ToggleAnimationEnabledProperty =
            DependencyProperty.Register("ToggleAnimationEnabled", typeof(bool), typeof(ToggleButtonRectangle), new System.Windows.PropertyMetadata(false, new PropertyChangedCallback(ToggleAnimationEnabledChanged)));
        public bool ToggleAnimationEnabled
        { get { return ((bool)GetValue(ToggleAnimationEnabledProperty)); } set { SetValue(ToggleAnimationEnabledProperty, value); } }

        private static void ToggleAnimationEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty OSAccentColorProperty =
            DependencyProperty.Register("OSAccentColor", typeof(Color), typeof(ToggleButtonRectangle), new System.Windows.PropertyMetadata(Colors.Transparent, new PropertyChangedCallback(OSAccentColorChanged)));
        public Color OSAccentColor
        { get { return ((Color)GetValue(OSAccentColorProperty)); } set { SetValue(OSAccentColorProperty, value); } }

        /// <summary>
        /// Repaints only once the template has been applied and its parts are known.
        /// </summary>
        private static void OSAccentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (ToggleButtonRectangle)d;
            if (button.OnApplyTemplateDone)
            {
                button.UpdateState();
            }

        }



        /// <summary>
        /// Makes WPF look up the default style keyed by this type. That style must supply the named
        /// template parts.
        /// </summary>
        static ToggleButtonRectangle()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonRectangle), new FrameworkPropertyMetadata(typeof(ToggleButtonRectangle)));
        }

        /// <summary>
        /// Does nothing until both template parts are found. Disabled takes precedence over the
        /// checked state. An indeterminate IsChecked leaves the current colors unchanged. Each call
        /// creates new brushes.
        /// </summary>
        public  void    UpdateState()
        {
            try
            {
                if (toggleBorder == null)
                {
                    return;
                }
                if (toggleText == null)
                {
                    return;
                }

                if (!this.IsEnabled)
                {
			        toggleBorder.Background				= new System.Windows.Media.SolidColorBrush(colorDisabledBorder);
                    toggleText.Text                     = TextString;
                    toggleText.Foreground               = new System.Windows.Media.SolidColorBrush(colorDisabledLabel);
                    return;
                }

                if (!this.IsChecked.HasValue)
                {
                    return;
                }
                if (this.IsChecked.Value)
                {
			        toggleBorder.Background				= new System.Windows.Media.SolidColorBrush(OSAccentColor);
                    toggleText.Text                     = TextString;
			        toggleText.Foreground				= new System.Windows.Media.SolidColorBrush(Colors.White);
                }
                else
                {
			        toggleBorder.Background				= new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(217, 217, 217));
                    toggleText.Text                     = TextString;
			        toggleText.Foreground				= new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(60, 60, 60));
                }

            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// The idle-priority reset means any later click handled before the dispatcher goes idle,
        /// on this or any other instance, is dropped. The base call toggles IsChecked and raises
        /// Click, which triggers OnClickSequence to repaint.
        /// </summary>
        protected   override    void    OnClick()
        {
            if (BlockClick)
            {
                return;
            }

            if (bInClicking)
            {
                return;
            }
            bInClicking     = true;

            this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    bInClicking     = false;
                }), DispatcherPriority.ApplicationIdle);

             base.OnClick();
        }

        void OnClickSequence(object sender, RoutedEventArgs e)
        {
            if (OnApplyTemplateDone)
            {
                UpdateState();
            }

        }

        /// <summary>
        /// This repaint runs before the press toggles anything. The colors after the toggle come
        /// from OnClickSequence.
        /// </summary>
        void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (OnApplyTemplateDone)
            {
                UpdateState();
            }

            if (!CanCheckedChangeByClick)
            {
                e.Handled = true;
                return;
            }
        }

        public override void OnApplyTemplate()
        {
            try
            {
                // Cleared while the template is being reapplied, so accent changes cannot repaint
                // using parts from the old template.
                OnApplyTemplateDone = false;

                base.OnApplyTemplate();

                ToggleAnimationEnabled = false;

                if (this != null)
                {
                    // Removing the handlers before adding them keeps exactly one subscription each
                    // when the template is applied more than once.
                    this.Click -= OnClickSequence;
                    this.PreviewMouseDown -= OnPreviewMouseDown;
                }
                if (this != null)
                {
                    this.Click += OnClickSequence;
                    this.PreviewMouseDown += OnPreviewMouseDown;
                }

                // The as casts leave null when a part is missing or has another type, and
                // UpdateState then does nothing.
                toggleBorder = this.GetTemplateChild("PART_Border") as Border;
                toggleText   = this.GetTemplateChild("PART_TextBlock") as TextBlock;

                UpdateState();

                OnApplyTemplateDone = true;

            }
            catch (Exception ex)
            {
            }
        }

    }



    /// <summary>
    /// Adds AppPath and AppParam as plain auto-properties, with no behavior in this class.
    /// </summary>
    public  class ToggleButtonRectangleForOpt : ToggleButtonRectangle
    {
        public  String      AppPath { get; set; }
        public  String      AppParam { get; set; }

    }
}
