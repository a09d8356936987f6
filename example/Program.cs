// The start: does the host's part. Builds the scenes the code loads by name, loads the first one and runs the frame loop.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 10f;
		Scenes.RegisterAll();
		EngineHost.LoadScene("BeforeMenu");
		EngineHost.RunSeconds(seconds);
		PlayerPrefs.Save(); // the host saves PlayerPrefs when the game quits, as Unity does
		Console.WriteLine("Ran " + Time.frameCount + " frames (" + seconds + " s); scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
			+ "; exceptions: " + EngineHost.Exceptions.Count);
		return 0;
	}
}
