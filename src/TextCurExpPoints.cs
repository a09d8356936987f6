/*
 * Shows the character's unspent points on the character panel. exp_zapas keeps the points held
 * when the panel opened, which the stat editors use as the limit for refunds.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextCurExpPoints : MonoBehaviour
{
	public static int exp_zapas;

	private Text text;

	void Awake()
	{
		text = GetComponent<Text>();
	}

	void OnEnable()
	{
		exp_zapas = CharParameters.inst.ExpirencePoints;
	}

	void Update()
	{
		text.text = CharParameters.inst.ExpirencePoints.ToString();
	}
}
