// Keeps the ragdoll score that its RagdollPartScript parts add to, and shows it.
using UnityEngine;
using UnityEngine.UI;

public class StairDismount : MonoBehaviour
{
	public int score;
	public GameObject scoreTextTemplate;   // the popup RagdollPartScript shows at each impact
	public Text scoreText;

	void Update()
	{
		if (scoreText)
			scoreText.text = score.ToString();
	}
}
