/*
 * A button that shows its panel when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ShowPanel : MonoBehaviour
{
	public GameObject panel;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => panel.SetActive(true));
	}
}
