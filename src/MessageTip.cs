/*
 * Shows a short Android toast by reaching the Unity player's current activity through the JNI
 * bridge. The toast is posted with runOnUiThread, because Android widgets must be created on the
 * UI thread.
 */
using UnityEngine;
public class MessageTip : MonoSingleMode<MessageTip> {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
    public void ToastText(object str)
    {
        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        var Toast = new AndroidJavaClass("android.widget.Toast");
        var context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // The object is converted with ToString inside the UI-thread callback, so a null
            // argument fails there rather than at the call.
            var javaString = new AndroidJavaObject("java.lang.String", str.ToString());
            Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT")).Call("show");
        }));
    }
}
