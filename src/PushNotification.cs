/*
 * Schedules and reads phone notifications through an Android Java singleton using Unity's JNI
 * wrappers. Each method repeats the same steps: it fetches Unity's current activity, gets the Java
 * object from its static instance method, hands it the activity with setContext, and then makes
 * the real call, so no call depends on an earlier one having run. The constructor schedules the
 * messages after a delay in seconds, and getSend and currentMessage read the singleton's state.
 */
using UnityEngine;

public class PushNotification
{
	public string[] strings;
	
    private AndroidJavaObject playerActivityContext;
    private AndroidJavaObject notificationObject;
    /// <summary>
    /// On any platform other than Android nothing is scheduled and both Java fields stay null.
    /// </summary>
    public PushNotification (string[] notstrings, int timeIntervalSeconds)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
			
			using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); //your current activity
			}
			using (AndroidJavaClass notificationClass = new AndroidJavaClass("com.prilavo.pushnotifications.PushNotifications"))
			{

					if (notificationClass != null) {
						// Every PushNotification object and every call reach this same Java
						// instance.
						notificationObject = notificationClass.CallStatic<AndroidJavaObject> ("instance");
						notificationObject.Call ("setContext", playerActivityContext); //set context
						notificationObject.Call ("SendNotification", notstrings, timeIntervalSeconds);
					}
			}		
        }
    }
	
	/// <summary>
	/// Returns false unless the Java getSend reports true.
	/// </summary>
	public bool getSend()
	{
		bool isSend = false;
		if (Application.platform != RuntimePlatform.Android)
			return isSend;
		
		using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			playerActivityContext = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); //your current activity
		}
        using (AndroidJavaClass notificationClass = new AndroidJavaClass("com.prilavo.pushnotifications.PushNotifications"))
        {
			
                if (notificationClass != null) {
                    notificationObject = notificationClass.CallStatic<AndroidJavaObject> ("instance");
                    notificationObject.Call ("setContext", playerActivityContext); //set context
					
					isSend = notificationObject.Call<bool> ("getSend");
				}
        }

		return isSend;
	}
	
	/// <summary>
	/// Returns string.Empty unless the Java call supplies a message.
	/// </summary>
	public string currentMessage()
	{
		string message = string.Empty;
		if (Application.platform != RuntimePlatform.Android)
			return message;
		
		using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			playerActivityContext = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); //your current activity
		}
        using (AndroidJavaClass notificationClass = new AndroidJavaClass("com.prilavo.pushnotifications.PushNotifications"))
        {
			
                if (notificationClass != null) {
                    notificationObject = notificationClass.CallStatic<AndroidJavaObject> ("instance");
                    notificationObject.Call ("setContext", playerActivityContext); //set context
					
					message = notificationObject.Call<string> ("currentMessage");
				}
        }
		return message;
	}
}
