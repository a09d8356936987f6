// Stand-in for the Java side of the Android push-notification plugin (the host registers it under the plugin's Java class name).
using UnityEngine;

public class PushNotificationsJava
{
	private static PushNotificationsJava single;

	private object context;
	private string message;
	private float sendTime;

	public static PushNotificationsJava instance()
	{
		if (single == null) single = new PushNotificationsJava();
		return single;
	}

	public void setContext(object activity)
	{
		context = activity;
	}

	/// <summary>Schedules one of the messages, picked at random, for the given seconds from now (Time.realtimeSinceStartup).</summary>
	public void SendNotification(string[] strings, int seconds)
	{
		message = strings.Length > 0 ? strings[Random.Range(0, strings.Length)] : string.Empty;
		sendTime = Time.realtimeSinceStartup + seconds;
	}

	/// <summary>True once a scheduled notification's time has passed.</summary>
	public bool getSend()
	{
		return message != null && Time.realtimeSinceStartup >= sendTime;
	}

	/// <summary>The message sent, or empty while none has been sent.</summary>
	public string currentMessage()
	{
		return getSend() ? message : string.Empty;
	}
}
