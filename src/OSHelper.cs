/*
 * Wraps static methods of a single Java class, called through Unity's AndroidJavaClass, behind
 * plain C# calls. Each method creates a new AndroidJavaClass and calls a static method. If that
 * throws, the method logs the exception and returns a preset fallback; GetPassword returns its
 * fallback without logging. init runs once and appends a password to each crypto type's PASSWORD
 * field. It then reads Version, which GetVersionName uses in its fallback.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 游戏 OS 调用相关帮助类
/// </summary>
public class OSHelper
{
    /// <summary>
    /// Every bridge method targets this class name, so changing it redirects all Java calls at
    /// once.
    /// </summary>
    public readonly static string JavaClass = "com.xl.urace.unity.UIHelper";

    public static string Version = "0.0.00";
    /// <summary>
    /// Set only after every step of init finishes; if a step throws first, a later call repeats all
    /// the steps, including the password appends.
    /// </summary>
    private static bool IsInit = false;

    public static void init()
    {
        if (IsInit)
        {
            return;
        }
        // Uses += so each PASSWORD keeps its current value as a prefix; an empty result from
        // GetPassword leaves it unchanged. The index passed selects the type as listed on
        // GetPassword.
        IntCrypto.PASSWORD += GetPassword(0);
        FloatCrypto.PASSWORD += GetPassword(1);
        DoubleCrypto.PASSWORD += GetPassword(2);
        LongCrypto.PASSWORD += GetPassword(3);
        StringCrypto.PASSWORD += GetPassword(4);
        // Replaces the default Version with the text asset's contents; GetVersionName's fallback
        // is built from this value.
        Version = TextAssetRead.ReadText("Version");
        IsInit = true;
    }
    /// <summary>
    /// 获取密码 ptype 0-int, 1-float, 2-double, 3-long, 4-string
    /// </summary>
    public static string GetPassword(int ptype)
    {
        string res = string.Empty;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            // Any exception is caught silently, so a failed call returns the empty string with no
            // log entry, unlike the other bridge methods.
            res = jc.CallStatic<string>("getPassword", ptype);
        }
        catch (Exception)
        {
            
        }

        return res;
    }
    /// <summary>
    /// 注意Android 与 IOS 有所区别不能拿到所有参数
    /// </summary>
    public static string GetMobileParam()
    {
        // Returned unchanged when the Java call throws.
        string res = "debug=true";
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<string>("getMobileParam");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    /// <summary>
    /// 获取可用的网络
    /// </summary>
    public static bool HasNetWork()
    {
        // Defaults to true, so a failed call reports that a network is available.
        bool res = true;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<bool>("hasNetWork");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }


    public static bool ShowMoreGame()
    {
        bool res = false;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            // Stays false when the call throws, so callers treat failure the same as a false
            // answer from Java.
            res = jc.CallStatic<bool>("showMoreGame");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }

    public static void MoreGameClick()
    {
        try
        {
            RaceDebug.Log("MoreGameClick");
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            jc.CallStatic("moreGameClick");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

    }

    /// <summary>
    /// 获取可用的网络
    /// </summary>
    public static bool HasNetWorkUnity()
    {
        // Uses only Unity's reachability check and makes no Java call; any state other than
        // NotReachable counts as connected.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 获取可用的网络类型
    /// </summary>
    public static int GetSDKNetType()
    {
        // Returns 0 when the Java call throws.
        int res = 0;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<int>("getSDKNetType");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    /// <summary>
    /// 获取版本名称
    /// </summary>
    public static string GetVersionName()
    {
        // Fallback text; before init it reads "DEBUG 0.0.00", and after init the version text is
        // appended instead.
        string res = "DEBUG " + Version;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<string>("getVersionName");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public static bool ExitGame()
    {
        // Stays false when the call throws; otherwise the result comes from Java.
        bool res = false;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<bool>("exitGame");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }

    /// <summary>
    /// 获取背景音乐打开或关闭状态
    /// </summary>
    public static bool GetMusicVolume()
    {
        // Defaults to true, so a failed call reports background music as on.
        bool res = true;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<bool>("getMusicVolume");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }

    public static bool isSimCT()
    {
        // Stays false when the call throws.
        bool res = false;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<bool>("isSimCT");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    /// <summary>
    /// 获取VersionCode
    /// </summary>
    public static int GetVersionCode()
    {
        // Returned as the version code when the Java call throws.
        int res = 10000;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<int>("getVersionCode");

        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }


    /// <summary>
    /// 测试模式
    /// </summary>
    public static bool IsTestMode()
    {
        // Defaults to true, so a failed call reports test mode as on.
        bool res = true;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<bool>("isTestMode");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    

    /// <summary>
    /// 获取游戏应用包名
    /// </summary>
    public static string GetPackageName()
    {
        // Empty string when the call throws.
        string res = string.Empty;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<string>("getPackageName");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    /// <summary>
    /// Nothing is returned, so callers cannot tell whether the Java call failed; an exception is
    /// only logged.
    /// </summary>
    public static void Download(string url, string appName)
    {
        try
        {
            RaceDebug.Log("Download URL:" + url);
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            jc.CallStatic("download", url, appName);
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }
    }
    /// <summary>
    /// 游戏退出与外部包进行结合处理
    /// </summary>
    public static void OnGameExit()
    {
        try
        {
            // Logged before the Java class is created, so the line appears even when the call then
            // fails.
            RaceDebug.Log("OnGameExit");
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            jc.CallStatic("onGameExit");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }
    }
    /// <summary>
    /// 获取游戏名字
    /// </summary>
    public static string GetAppName()
    {
        // Fallback display text returned unchanged when the Java call throws.
        string res = "游戏名称";
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<string>("getAppName");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    /// <summary>
    /// 获取公司信息
    /// </summary>
    public static string GetComName()
    {
        // Fallback display text returned unchanged when the Java call throws.
        string res = "公司名称：示例游戏工作室";
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<string>("getComName");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    /// <summary>
    /// 获取客服联系方式
    /// </summary>
    public static string GetService()
    {
        // Fallback contact text returned unchanged when the Java call throws.
        string res = "客服电话：400-000-0000; 010-5555-0100";
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<string>("getService");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    /// <summary>
    /// 获取设备 AndroidId
    /// </summary>
    public static string GetAndroidId()
    {
        // Empty string when the call throws.
        string res = string.Empty;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            res = jc.CallStatic<string>("getAndroidId");
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }

        return res;
    }
    public static void ShowDial(string tel)
    {
        try
        {
            // The number is logged before the Java call, so it appears even when the call fails.
            RaceDebug.Log("ShowDial :" + tel);
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            jc.CallStatic("showDial", tel);
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }
    }
    public static void ShowSendSMS(string tel)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass(JavaClass);
            // The Java method name here is showSendMsg, which differs from the C# method name.
            jc.CallStatic("showSendMsg", tel);
        }
        catch (Exception e)
        {
            RaceDebug.LogException(e);
        }
    }
}
