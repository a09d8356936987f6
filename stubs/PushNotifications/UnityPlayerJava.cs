// Stand-in for the Java class of the Unity Android player (the host registers it as com.unity3d.player.UnityPlayer): its current activity.
public class UnityPlayerJava
{
	public static object currentActivity = new object();
}
