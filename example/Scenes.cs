// The scenes the game loads by name, built in code (objects, components, fields and links that the scripts use).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Registers every scene with the engine stand-in, in build order, and the Java-side stand-ins.</summary>
	public static void RegisterAll()
	{
		EngineHost.RegisterJavaClass("com.unity3d.player.UnityPlayer", typeof(UnityPlayerJava));
		EngineHost.RegisterJavaClass("com.prilavo.pushnotifications.PushNotifications", typeof(PushNotificationsJava));
		EngineHost.RegisterScene("BeforeMenu", BeforeMenu);
		EngineHost.RegisterScene("Menu", Menu);
		EngineHost.RegisterScene("Level1", Level1);
		EngineHost.RegisterScene("ITWUS", () => { });
	}

	/// <summary>The level the grid loads: the player with the camera and HUD, and the city around them.</summary>
	public static void Level1()
	{
		LevelPlayer();
		LevelCity();
		LevelExtras();
	}
}
