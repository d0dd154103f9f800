/*
 * Hosts a borderless wizard of XAML pages in a navigation window owned by the main window. It
 * works on its own settings object, taken from DeepCopy of the main window's settings. When
 * loaded, it hides the navigation chrome, opens the start page, paints the border with the Windows
 * accent color and hooks window messages so the border follows later accent changes. Pages move
 * through the wizard with the Navigate* methods, and they report outcomes through the result
 * properties. Errors in loading and navigation are caught and dropped.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace LockdownSetting
{
    public partial class NavigationWindowCustomWizard : System.Windows.Navigation.NavigationWindow
    {
        /// <summary>
        /// Windows message sent when the DWM colorization color changes; WndProc compares each
        /// incoming message against this value.
        /// </summary>
        internal const int WM_DWMCOLORIZATIONCOLORCHANGED = 0x320;

        /// <summary>
        /// Assigned only by the two-argument constructor, so it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        public ApplicationSettingsData appSettingsDataNavWindowCustomWizard;

        public NavigationWindowMain RootNavigationWindow { get; set; }

        public string StartPageXAMLName { get; set; } = "";

        public Dictionary<string, ToggleButtonRectangle> dicTBRCallers { get; set; } = new Dictionary<string, ToggleButtonRectangle>();

        public UserPassPageMode Mode { get; set; }

        public enum UserPassPageMode
        {
            Normal,
            CreateUser,
            SetAutoLogonPassword
        }

        /// <summary>
        /// Each flag pairs with the string declared after it; nothing here assigns them, so they
        /// read false and empty until a page sets them.
        /// </summary>
        public bool ResultsCreateNewUser { get; set; }

        public string NewUserName { get; set; } = "";

        public bool ResultsSetAutoLogonPassword { get; set; }

        public string AutoLogonPassword { get; set; } = "";

        public Color OSAccentColor
        {
            get
            {
                return (Color)this.GetValue(OSAccentColorProperty);
            }
            set
            {
                this.SetValue(OSAccentColorProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Transparent until Loaded or WndProc stores the accent color; as a dependency
        /// property it can be bound from XAML.
        /// </summary>
        public static readonly DependencyProperty OSAccentColorProperty = DependencyProperty.Register("OSAccentColor", typeof(Color), typeof(NavigationWindowCustomWizard), new PropertyMetadata(Colors.Transparent, new PropertyChangedCallback(OSAccentColorChanged)));

        private static void OSAccentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Leaves StartPageXAMLName empty and RootNavigationWindow null, so Loaded neither
        /// navigates nor applies the accent color or message hook.
        /// </summary>
        public NavigationWindowCustomWizard()
        {
            InitializeComponent();
        }

        public NavigationWindowCustomWizard(string startPageXAMLName, NavigationWindowMain rootNavigationWindow)
        {
            InitializeComponent();
            // The checks run after InitializeComponent; an empty name also throws
            // ArgumentNullException, with no parameter name given.
            if (string.IsNullOrEmpty(startPageXAMLName))
            {
                throw new ArgumentNullException();
            }
            if (rootNavigationWindow == null)
            {
                throw new ArgumentNullException();
            }
            if (rootNavigationWindow.applicationSettingsData == null)
            {
                throw new ArgumentNullException();
            }
            // Setting Owner keeps the wizard above the main window.
            this.Owner = rootNavigationWindow;
            this.StartPageXAMLName = startPageXAMLName;
            RootNavigationWindow = rootNavigationWindow;
            if (rootNavigationWindow.applicationSettingsData != null)
            {
                this.appSettingsDataNavWindowCustomWizard = rootNavigationWindow.applicationSettingsData.DeepCopy();
            }
        }

        private void NavigationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hides the back and forward buttons; page changes go only through the Navigate*
                // methods.
                ShowsNavigationUI = false;

                if (!string.IsNullOrEmpty(StartPageXAMLName))
                {
                    NavigateWindowByXAMLName(StartPageXAMLName);
                }

                // The accent color and hook are tied to having a root window, so a wizard built
                // without one keeps a Transparent accent.
                if (RootNavigationWindow != null)
                {
                    // add Windows 10/11 AccentColor
                    Color colOSAccentColor = Utils.GetOSAccentColor();
                    this.BorderBrush = new SolidColorBrush(colOSAccentColor);

                    OSAccentColor = colOSAccentColor;

                    // add a hook to respond to accent color changes
                    System.Windows.Interop.HwndSource hwndSource = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                    hwndSource.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only the colorization message is marked handled; every other message passes on with
        /// handled left unchanged.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DWMCOLORIZATIONCOLORCHANGED)
            {
                // get the newest Windows 10/11 AccentColor
                Color colOSAccentColor = Utils.GetOSAccentColor();
                this.BorderBrush = new SolidColorBrush(colOSAccentColor);

                OSAccentColor = colOSAccentColor;

                handled = true;
            }
            return IntPtr.Zero;
        }

        private void NavigationWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        public void NavigateWindowByXAMLName(string pageXAMLName)
        {
            try
            {
                if (string.IsNullOrEmpty(pageXAMLName))
                {
                    return;
                }

                // The name is resolved as a relative URI, for example "Page1.xaml"; a bad name is
                // caught and the current page stays.
                NavigationService.Navigate(new Uri(pageXAMLName, UriKind.Relative));
            }
            catch (Exception)
            {
            }
        }

        public void NavigateWindowGoBack()
        {
            try
            {
                // On the first page the journal has no back entry, so this does nothing.
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
            catch (Exception)
            {
            }
        }

        public void NavigateWindowRemoveBackEntry()
        {
            try
            {
                // Drops the newest back entry so GoBack skips that page; any exception is dropped.
                NavigationService.RemoveBackEntry();
            }
            catch (Exception)
            {
            }
        }
    }
}
