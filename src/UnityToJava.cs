/*
 * Lazily created single bridge: on Android each call goes to the current activity, fetched from
 * com.unity3d.player.UnityPlayer on first use and cached. Elsewhere the channel is "official", the
 * UDID is Unity's device identifier, and binding only logs.
 */
using UnityEngine;

/// <summary>
/// Talks to the Android layer: on Android it calls the activity's methods; on other platforms
/// the game answers itself.
/// </summary>
public class UnityToJava
{
    protected static UnityToJava _instance;
    private AndroidJavaObject currentActivity;

    public static UnityToJava GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UnityToJava();
        }
        return _instance;
    }

    private AndroidJavaObject Activity()
    {
        if (currentActivity == null)
        {
            currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }
        return currentActivity;
    }

    public string GetChannel()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Calls the Java method by name; if the activity has no getChannel returning a String,
            // AndroidJavaObject throws instead of falling back to "official".
            return Activity().Call<string>("getChannel");
        }
        return "official";
    }

    public string getOpenUDID()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return Activity().Call<string>("getOpenUDID");
        }
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// 微信绑定，0 游客登录后去绑定
    /// </summary>
    public void GetVXBangDing(int type)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Activity().Call("GetVXBangDing", type);
        }
        else
        {
            Debug.Log("微信绑定只在安卓上:" + type);
        }
    }
}
