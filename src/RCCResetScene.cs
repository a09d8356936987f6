	/*
	 * Reloads the active scene by build index when R is released, which restarts everything in it.
	 */
	using UnityEngine;
	using UnityEngine.SceneManagement;


public class RCCResetScene : MonoBehaviour {

	void Update () {
		
		//	IF YOU PRESS "R" KEY...
		if(Input.GetKeyUp(KeyCode.R)){
		
			//	RESETTING THE SCENE.
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		
		}
		
		
		
	}


}
