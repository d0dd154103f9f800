/*
 * A WPF toggle button drawn as a sliding switch: a knob rectangle inside a border that slides
 * between a left and a right margin, with a status label beside it. OnApplyTemplate looks up three
 * named template parts and computes the two knob margins from SwitchFrameWidth, SwitchFrameHeight
 * and the knob's width. It then wires the Checked, Unchecked and IsEnabledChanged handlers, places
 * one margin animation in a reusable storyboard, and paints the starting state. After that, every
 * check change goes through UpdateState, which moves the knob, animated when
 * ToggleAnimationEnabled is true, and sets the colours and label. The OnApplyTemplateDone flag is
 * shared by the check, enable and property-change handlers and keeps them idle until the parts and
 * margins exist.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls; 
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;

namespace LockdownSetting
{
    public class ToggleSwitchControl : ToggleButton
    {
		/// <summary>
		/// Knob margin for the ON position (right side). It is computed in OnApplyTemplate and used
		/// both as the animation end point and as the direct Margin when animation is off.
		/// </summary>
		private Thickness ThicknessToggleRectangleChecked;
        private Thickness ThicknessToggleRectangleUnChecked;
		/// <summary>
		/// One storyboard and one ThicknessAnimation are kept for the control's lifetime.
		/// OnApplyTemplate re-targets them and reuses them, and UpdateState only changes From and
		/// To before each Begin.
		/// </summary>
		private Storyboard sbToggleRectangle = new Storyboard();
        private ThicknessAnimation taToggleRectangle = new ThicknessAnimation();
        private static readonly Duration AnimationDurationToggleRectangle = TimeSpan.FromMilliseconds(300);
		/// <summary>
		/// Added into the subtracted sum of the ON-margin formula in OnApplyTemplate, so it pushes
		/// the ON position 2 units further right.
		/// </summary>
		private const int INT_MARGIN_RIGHT_ON_STATUS = -2;
        
        /// <summary>
        /// OnApplyTemplateが終わったか
        /// </summary>
        private Boolean OnApplyTemplateDone = false;

        /// <summary>
        /// すべってくボタン
        /// </summary>
        private Border toggleBorder;

        /// <summary>
        /// ボタンの四角
        /// </summary>
        private Rectangle toggleRectangle;

        /// <summary>
        /// ●ON●OFF文字
        /// </summary>
        private TextBlock statusText;

        /// <summary>
        /// フレームの大きさ
        /// </summary>
        public static readonly DependencyProperty SwitchFrameWidthProperty = DependencyProperty.Register(
            "SwitchFrameWidth", typeof(int), typeof(ToggleSwitchControl),
            new PropertyMetadata(0, SwitchFrameWidthChanged));

        public int SwitchFrameWidth
        {
            get { return (int)GetValue(SwitchFrameWidthProperty); }
            set { SetValue(SwitchFrameWidthProperty, value); }
        }

        /// <summary>
        /// The cast always succeeds because the property is registered only for this type. Before
        /// the template is applied the callback returns. After that it does nothing, so a new frame
        /// width affects the knob margins only when OnApplyTemplate runs again.
        /// </summary>
        private static void SwitchFrameWidthChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;
            
        }

        /// <summary>
        /// フレームの大きさ
        /// </summary>
        public static readonly DependencyProperty SwitchFrameHeightProperty = DependencyProperty.Register(
            "SwitchFrameHeight", typeof(int), typeof(ToggleSwitchControl),
            new PropertyMetadata(0, SwitchFrameHeightChanged));

        public int SwitchFrameHeight
        {
            get { return (int)GetValue(SwitchFrameHeightProperty); }
            set { SetValue(SwitchFrameHeightProperty, value); }
        }
        
        private static void SwitchFrameHeightChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;
            
        }

        // ボタンの大きさ
        public static readonly DependencyProperty SwitchWidthProperty = DependencyProperty.Register(
            "SwitchWidth", typeof(int), typeof(ToggleSwitchControl),
            new PropertyMetadata(0, SwitchWidthChanged));
        public int SwitchWidth
        {
            get { return (int)GetValue(SwitchWidthProperty); }
            set { SetValue(SwitchWidthProperty, value); }
        }

        private static void SwitchWidthChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;
            
        }

        // ボタンの大きさ
        public static readonly DependencyProperty SwitchHeightProperty = DependencyProperty.Register(
            "SwitchHeight", typeof(int), typeof(ToggleSwitchControl),
            new PropertyMetadata(0, SwitchHeightChanged));
        public int SwitchHeight
        {
            get { return (int)GetValue(SwitchHeightProperty); }
            set { SetValue(SwitchHeightProperty, value); }
        }

        private static void SwitchHeightChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;
            
        }



        // ステータス文字のサイズ
        public static readonly DependencyProperty StatusTextWidthProperty = DependencyProperty.Register(
            "StatusTextWidth", typeof(int), typeof(ToggleSwitchControl),
            new PropertyMetadata(0, StatusTextWidthChanged));
        public int StatusTextWidth
        {
            get { return (int)GetValue(StatusTextWidthProperty); }
            set { SetValue(StatusTextWidthProperty, value); }
        }

        private static void StatusTextWidthChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;
            
        }

        // ステータス文字のサイズ
        public static readonly DependencyProperty StatusTextHeightProperty = DependencyProperty.Register(
            "StatusTextHeight", typeof(int), typeof(ToggleSwitchControl),
            new PropertyMetadata(0, StatusTextHeightChanged));

        public int StatusTextHeight
        {
            get { return (int)GetValue(StatusTextHeightProperty); }
            set { SetValue(StatusTextHeightProperty, value); }
        }

        private static void StatusTextHeightChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;
            
        }

        /// <summary>
        /// アニメーションの時間 [ミリ秒]
        /// </summary>
        public static readonly DependencyProperty AnimationDurationMsecProperty = DependencyProperty.Register(
            "AnimationDurationMsec", typeof(int), typeof(ToggleSwitchControl),
            new PropertyMetadata(0, AnimationDurationMsecChanged));

        public int AnimationDurationMsec
        {
            get { return (int)GetValue(AnimationDurationMsecProperty); }
            set 
            {
                // Negative durations are clamped to 0 only through this CLR setter. Values applied
                // with SetValue, bindings or styles reach the property without passing here. The
                // value is copied into the animation once, in OnApplyTemplate.
                if (value < 0) { value = 0; }
                SetValue(AnimationDurationMsecProperty, value); 
            }
        }

        private static void AnimationDurationMsecChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;
            
        }

        /// <summary>
        /// アニメーションの有無
        /// </summary>
        public static readonly DependencyProperty ToggleAnimationEnabledProperty = DependencyProperty.Register(
            "ToggleAnimationEnabled", typeof(Boolean), typeof(ToggleSwitchControl),
            new PropertyMetadata(false, ToggleAnimationEnabledChanged));

        public bool ToggleAnimationEnabled
        {
            get { return (Boolean)GetValue(ToggleAnimationEnabledProperty); }
            set { SetValue(ToggleAnimationEnabledProperty, value); }
        }

        private static void ToggleAnimationEnabledChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;
        }

        // アクセントカラー
        public static readonly DependencyProperty OSAccentColorProperty =
            DependencyProperty.Register("OSAccentColor", typeof(Color), typeof(ToggleSwitchControl),
            new PropertyMetadata(Colors.Transparent, OSAccentColorChanged));

        public Color OSAccentColor
        {
            get
            {
                return (Color)GetValue(OSAccentColorProperty);
            }
            set
            {
                SetValue(OSAccentColorProperty, value);
            }
        }

        // アクセントカラーが変わったら
        private static void OSAccentColorChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            // Repaints immediately without animation, so the background picks up the new colour.
            // UpdateState also snaps the knob to the margin for the current state.
            if (thisClass.OnApplyTemplateDone == true)
            {
                // 変えて終わる
                thisClass.UpdateState(false);
            }
        }

        // 表示文字をOFF-ONにする
        public static readonly DependencyProperty ToggleTextONOFFProperty = DependencyProperty.Register(
            "ToggleTextONOFF", typeof(Boolean), typeof(ToggleSwitchControl),
            new PropertyMetadata(false, ToggleTextONOFFChanged));

        public bool ToggleTextONOFF
        {
            get { return (Boolean)GetValue(ToggleTextONOFFProperty); }
            set { SetValue(ToggleTextONOFFProperty, value); }
        }

        private static void ToggleTextONOFFChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleSwitchControl thisClass = d as ToggleSwitchControl;
            if (thisClass.OnApplyTemplateDone == false) return;

        }

        static ToggleSwitchControl()
        {
            // Points the default style key at this type, so WPF looks up this control's theme
            // style. That style's template must supply the PART_ elements read in OnApplyTemplate.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ToggleSwitchControl),
                new FrameworkPropertyMetadata(typeof(ToggleSwitchControl)));
        }
        
        /// <summary>
        /// スライドスイッチのUIを更新
        /// </summary>
        /// <param name="bAnimationEnabled"></param>
        private void UpdateState(Boolean bAnimationEnabled)
        {
            try
            {
                // A null IsChecked (three-state indeterminate) leaves the visuals unchanged. The
                // same happens if any template part was not found, so nothing below can hit a null
                // part.
                if (this.IsChecked.HasValue == false)
                {
                    return;
                }
                if (toggleBorder == null)
                {
                    return;
                }
                if (toggleRectangle == null)
                {
                    return;
                }
                if (statusText == null)
                {
                    return;
                }
				
                if (this.IsChecked.Value == true) // ON状態
                {
                    if (bAnimationEnabled == true)
                    {
                        // From is set explicitly to the opposite position, so the knob always
                        // travels the full distance from the OFF margin to the ON margin, whatever
                        // its current margin is.
                        taToggleRectangle.From = ThicknessToggleRectangleUnChecked;
                        taToggleRectangle.To = ThicknessToggleRectangleChecked;

                        sbToggleRectangle.Begin();
                    }
                    else
                    {
                        toggleRectangle.Margin = ThicknessToggleRectangleChecked;
                    }
                    // ON look: no border, accent-colour background, white knob. The label starts
                    // as the Japanese text and is replaced by "ON" when ToggleTextONOFF is true.
                    toggleBorder.BorderThickness = new Thickness(0);
                    toggleBorder.Background = new SolidColorBrush(OSAccentColor);
                    toggleRectangle.Fill = new SolidColorBrush(Colors.White);
                    statusText.Text = "有効";
                    if (ToggleTextONOFF == true) // 表示文字をON-OFF
                    {
                        statusText.Text = "ON";
                    }
                    // 無効状態である場合は灰色にする
                    if (this.IsEnabled == false)
                    {
                        // A disabled control overrides the knob colour last, so gray wins over the
                        // white chosen above. OnIsEnabledChanged applies the same rule when only
                        // IsEnabled changes.
                        toggleRectangle.Fill = new SolidColorBrush(Colors.Gray);
                    }
                }
                else // OFF状態
                {
                    if (bAnimationEnabled == true)
                    {
                        // Mirror of the ON case: the animation runs from the ON margin back to the
                        // OFF margin.
                        taToggleRectangle.From = ThicknessToggleRectangleChecked;
                        taToggleRectangle.To = ThicknessToggleRectangleUnChecked;

                        sbToggleRectangle.Begin();
                    }
                    else
                    {
                        toggleRectangle.Margin = ThicknessToggleRectangleUnChecked;
                    }
                    // OFF look: 2-unit border, white background, black knob. The label is the
                    // Japanese text, or "OFF" when ToggleTextONOFF is true.
                    toggleBorder.BorderThickness = new Thickness(2);
                    toggleBorder.Background = new SolidColorBrush(Colors.White);
                    toggleRectangle.Fill = new SolidColorBrush(Colors.Black);
                    statusText.Text = "無効";
                    if (ToggleTextONOFF == true) // 表示文字をON-OFF
                    {
                        statusText.Text = "OFF";
                    }
                    // 無効状態である場合は灰色にする
                    if (this.IsEnabled == false)
                    {
                        toggleRectangle.Fill = new SolidColorBrush(Colors.Gray);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        

        /// <summary>
        /// IsChecked is a nullable bool, so the lifted ! operator keeps null as null. In that case
        /// UpdateState returns without redrawing.
        /// </summary>
        private void OnClickSequence(object sender, RoutedEventArgs e)
        {
            // 自分でクリックを受け取ったら反転させる
            this.IsChecked = !IsChecked;
        }

        /// <summary>
        /// Before the template is applied these events are ignored, because OnApplyTemplate's own
        /// UpdateState(false) paints whatever IsChecked holds at that point.
        /// </summary>
        private void OnChecked(object sender, RoutedEventArgs e)
        {
            // テンプレートをよんだ後に呼ばれた
            if (OnApplyTemplateDone == true)
            {
                UpdateState(this.ToggleAnimationEnabled);
            }
        }

        private void OnUnchecked(object sender, RoutedEventArgs e)
        {
            // テンプレートをよんだ後に呼ばれた
            if (OnApplyTemplateDone == true)
            {
                UpdateState(this.ToggleAnimationEnabled);
            }
        }

        /// <summary>
        /// テンプレートを読んだとき
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Any exception here, for example a missing PART_toggleRect when Width is read, is
            // swallowed. OnApplyTemplateDone then stays false, and later property and state
            // changes do not redraw.
            try
            {
				// 初期化前の呼ぶとき。
                OnApplyTemplateDone = false;

                // Clearing the flag first keeps the handlers from touching old or half-assigned
                // parts while the template is re-read. The next line resets ToggleAnimationEnabled
                // to false each time, overwriting any earlier value, including one from markup, so
                // checked changes snap into place until it is set true again afterwards.
                base.OnApplyTemplate();
				
				// アニメーションがフリーズする前の対策
                ToggleAnimationEnabled = false;

                // 重複登録しないように、一度登録解除している
                if (this != null)
                {
                    // Removing a handler that is not attached has no effect. Removing then adding
                    // leaves exactly one subscription per event, however many times the template
                    // is applied.
                    this.Checked -= new RoutedEventHandler(this.OnChecked);
                    this.Unchecked -= new RoutedEventHandler(this.OnUnchecked);
                    this.IsEnabledChanged -= OnIsEnabledChanged;
                }

                // だから、登録しなおし
                if (this != null)
                {
                    this.Checked += new RoutedEventHandler(this.OnChecked);
                    this.Unchecked += new RoutedEventHandler(this.OnUnchecked);
                    this.IsEnabledChanged += OnIsEnabledChanged;
                }
                
                // もしアニメーションが登録済みなら外す
                if(sbToggleRectangle.Children.Any(delegate(Timeline x) { return x == taToggleRectangle; }))
				{
					// The animation is taken out before being added again below, so repeated
					// template applications never leave it in the storyboard twice.
					sbToggleRectangle.Children.Remove(taToggleRectangle);
				}

                // 画面から情報をとってくる
                toggleBorder = GetTemplateChild("PART_toggleBorder") as Border;
                // Each part is cast with as. A part of the wrong type or with a missing name
                // becomes null, which makes UpdateState return early.
                toggleRectangle = GetTemplateChild("PART_toggleRect") as Rectangle;
                statusText = GetTemplateChild("PART_statusText") as TextBlock;

                // セットされたスライドスイッチのサイズを取得し、サイズに合わせて移動距離や文字サイズを指定
                int intFrameThickness = (int)(SwitchFrameHeight * 0.2);
                // The knob's ON left margin is the frame width minus the knob width, the frame
                // padding on both sides, and the constant above. Example: SwitchFrameHeight 22
                // gives padding (int)(4.4) = 4; with SwitchFrameWidth 44 and knob Width 12 the
                // left margin is 44 - (12 + 8 - 2) = 26, top and bottom 4.
                ThicknessToggleRectangleChecked = new Thickness(SwitchFrameWidth - (toggleRectangle.Width + (intFrameThickness * 2) + INT_MARGIN_RIGHT_ON_STATUS), intFrameThickness, 0, intFrameThickness);
                // OFF keeps the knob at the padding on the left. With the numbers above the margin
                // is (4, 4, 0, 4), so the knob slides 22 units between the two states.
                ThicknessToggleRectangleUnChecked = new Thickness(intFrameThickness, intFrameThickness, 0, intFrameThickness);
				
				// アニメーション関連設定
                Storyboard.SetTarget(taToggleRectangle, toggleRectangle);
                // The animation drives the knob's Margin property. Its duration is read from
                // AnimationDurationMsec only here, so a later change takes effect after the
                // template is applied again.
                Storyboard.SetTargetProperty(taToggleRectangle, new PropertyPath(MarginProperty));
                taToggleRectangle.Duration = TimeSpan.FromMilliseconds(AnimationDurationMsec);
                sbToggleRectangle.Children.Add(taToggleRectangle);

                // 初期の状態に更新
                UpdateState(false);

                // このイベントを読んだことを記録
                OnApplyTemplateDone = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 有効・無効が切り替わった
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The early return before the template is applied keeps toggleRectangle from being
            // used while it is still unassigned.
            try
            {
                // テンプレートをよんだ後に呼ばれた
                if (OnApplyTemplateDone == false)
                {
                    return;
                }

                // 有効になったら色を戻す
                if (this.IsEnabled == true)
                {
                    // ON状態なら白く
                    if (IsChecked.Value == true)
                    {
                        // Restores the same knob colours UpdateState uses: white when ON, black
                        // when OFF. If IsChecked is null, reading Value throws, and the catch
                        // below leaves the fill unchanged.
                        toggleRectangle.Fill = new SolidColorBrush(Colors.White);
                    }
                    // OFF状態なら黒く
                    else
                    {
                        toggleRectangle.Fill = new SolidColorBrush(Colors.Black);
                    }
                }
                // 無効になったら、見た目を灰色っぽく
                else // 無効状態
                {
                    toggleRectangle.Fill = new SolidColorBrush(Colors.Gray);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
