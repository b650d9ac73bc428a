/*
 * Connects to Tapjoy at startup on Android only, with logging on, and reports an action complete
 * once the connect succeeds. The connect handlers are attached to the plugin's static events while
 * the component is enabled and removed when it is disabled. Unity runs OnEnable before Start, so
 * the handlers are already attached when the request goes out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// See https://dev.tapjoy.com/wiki/index.php/Unity_Plug-in for more.

public class CustomTapJoyScript : MonoBehaviour
{
    /// <summary>
    /// Key in the connect flags that turns on the Android plugin's logging.
    /// </summary>
    private static string ENABLE_LOGGING_ANDROID = "enable_logging";

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches this thread to the Java VM before the plugin makes Android calls.
            AndroidJNI.AttachCurrentThread();
        }

        Dictionary<string, object> connectFlags = new Dictionary<string, object>();

        if (Application.platform == RuntimePlatform.Android)
        {
            connectFlags.Add(ENABLE_LOGGING_ANDROID, true);
            // The result arrives through the events subscribed in OnEnable.
            TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", connectFlags);
        }
    }

    void OnEnable()
    {
        TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
    }

    void OnDisable()
    {
        // Removing the handlers keeps the static events from calling a disabled or destroyed
        // component.
        TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
    }

    public void HandleTapjoyConnectSuccess()
    {
        UnityEngine.Debug.Log("C#: HandleTapjoyConnectSuccess");

        // This runs only after a successful connect.
        TapjoyPlugin.ActionComplete("YOUR_TAPJOY_ACTION_ID");
    }

    public void HandleTapjoyConnectFailed()
    {
        UnityEngine.Debug.Log("C#: HandleTapjoyConnectFailed");
    }
}
