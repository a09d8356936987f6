/*
 * Wires its Button to call BackButton on the first MainMenu found in the scene when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class GdprAddBackListener : MonoBehaviour {
    Button currentButton;

	void Start () {
        GetComponent<Button>().onClick.AddListener(() => {
           
            GameObject.FindObjectOfType<MainMenu>().BackButton();
                               

        });
	
	}

}
