/*
 * A click opens URL through Application.OpenURL; MainMenu overwrites URL at startup for its follow
 * and more-apps buttons.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
	public string URL = "https://www.facebook.com/sampleapps";
	
	public void OnClick()
	{
		Application.OpenURL(URL);
	}
}
