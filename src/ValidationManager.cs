/*
 * Reports whether the installed Android package's signature matches a stored key. The check runs
 * once per run, on first access, and its result is cached in static fields. On other platforms,
 * and when the Java calls throw, the check counts as passed, and a thrown failure is sent to
 * analytics.
 */
using System;
using UnityEngine;

public class ValidationManager
{
    private static bool waschecked;
    private static bool valid;
    private static string validationkey = "APK_SIGNATURE_CERTIFICATE_HEX_PLACEHOLDER";
    public static bool IsValidApk
    {
        get
        {
            if (!waschecked)
            {
                valid = CheckSign();
                waschecked = true;
            }
            return valid;
        }
    }

    /// <summary>
    /// Using android API check signature of apk.
    /// </summary>
    /// <returns>True if signature equal validation key, else false.</returns>
    private static bool CheckSign()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
                string packageName = currentActivity.Call<string>("getPackageName");
                AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 64);
                AndroidJavaObject[] arrSignature = packageInfo.Get<AndroidJavaObject[]>("signatures");
                // Only the first signature is checked. Its char form is wrapped in a Java String
                // and read back as a C# string for the comparison.
                AndroidJavaObject signature = arrSignature[0].Call<AndroidJavaObject>("toChars");
                AndroidJavaObject sig = new AndroidJavaObject("java.lang.String", signature);
                string apkSignatureKey = sig.Call<string>("toString");
                // Any difference, including in letter case, gives false.
                return string.Compare(validationkey, apkSignatureKey) == 0;
            }
            catch (Exception e)
            {
                Analytics.LogException("Validation CheckSign Failed: " + Environment.NewLine + e.Message, false);
                return true;
            }
        }
        else
            return true;
    }
}
