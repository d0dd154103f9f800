/*
 * Three plain enums whose values count from zero, so each first member is the default.
 */
namespace LockdownSetting {
    // Shell exit operation
    public enum ShellExitsAction {
        RestartDevice, //  Restart device
        ShutdownDevice //  Shutdown device
    }
    public enum StartupAppKind {
        Desktop, // Desktop
        CustomBrowser, // Custom browser
        Application // Any app
    }
    /// <summary>
    /// ToastBalloon is 0 and USBStorage is 1.
    /// </summary>
    public enum OtherSettings {
        ToastBalloon,
        USBStorage
    }
}
