using System;

public static class Version {
    public static string VersionCode {
        get {
            return MajorVersion + "." + MinorVersion + "." + SubMinorVersion;
        }
    }

    public static bool CanRunGame {
        get {
            return !IsUnsupported;
        }
    }

    private const Device PredefinedAndroidDevice
#if UNITY_ANDROID
	= Device.Android;
#else
	= Device.Unsupported;
#endif

    private static int MajorVersion = 1;
    private static int MinorVersion = 0;

    private static int SubMinorVersion = 4;

    private static bool isDeviceChecked;

    /// <summary>
    /// Return current device
    /// </summary>
    public static Device Device {
        get {
            if (!isDeviceChecked) {
                CheckDevice();
            }
            return device;
        }
    }

    /// <summary>
    /// Return true if game runned on Android 
    /// </summary>
    public static bool IsAndroid {
        get {
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
        }
    }

    /// <summary>
    /// Return true if HD feature is available on current platform
    /// </summary>
    public static bool IsHdCapable {
        get {
            return device == Device.IPad2 || device == Device.IPadNew || device == Device.IPhone4S || device == Device.KindleFire || IsStandalone || IsWeb;
        }
    }

    public static bool IsHd {
        get {
            return false;
        }
    }

    /// <summary>
    /// Return true if game runned on iPhone or iPad
    /// </summary>
    public static bool IsIOs {
        get {
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer;
        }
    }

    /// <summary>
    /// Return true if game runned on iPad
    /// </summary>
    public static bool IsIPad {
        get {
            return IsIOs && (device == Device.IPad || device == Device.IPad2 || device == Device.IPadNew);
        }
    }

    /// <summary>
    /// Return true if game runned on Mac Unity Player
    /// </summary>
    public static bool IsMac {
        get {
            return device == Device.Mac;
        }
    }

    public static bool IsMobileOs {
        get {
            return IsIOs || IsAndroid;
        }
    }

    /// <summary>
    /// Return true if game runned in Unity Windows Player
    /// </summary>
    public static bool IsPC {
        get {
            return device == Device.Pc;
        }
    }

    /// <summary>
    /// Return true if game runned on PC or Mac standalone Player
    /// </summary>
    public static bool IsStandalone {
        get {
            return IsPC || IsMac;
        }
    }

    public static bool IsUnsupported {
        get {
            return device == Device.Unsupported;
        }
    }

    public static bool IsWeb {
        get {
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXWebPlayer ||
                UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer;
        }
    }

    public static void CheckDevice() {
        switch (UnityEngine.Application.platform) {
            case UnityEngine.RuntimePlatform.Android:
                device = Device.Android;
                break;
            case UnityEngine.RuntimePlatform.IPhonePlayer:
                break;
            case UnityEngine.RuntimePlatform.OSXEditor:
            case UnityEngine.RuntimePlatform.OSXPlayer:
            case UnityEngine.RuntimePlatform.OSXWebPlayer:
            case UnityEngine.RuntimePlatform.OSXDashboardPlayer:
                device = Device.Mac;
                break;

            case UnityEngine.RuntimePlatform.WindowsEditor:
            case UnityEngine.RuntimePlatform.WindowsPlayer:
            case UnityEngine.RuntimePlatform.WindowsWebPlayer:
                device = Device.Pc;
                break;

            default:
                device = Device.Unsupported;
                break;
        }

        isDeviceChecked = true;
    }

    private static Device device = Device.Pc;
}
