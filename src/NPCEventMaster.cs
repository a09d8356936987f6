/*
 * Scene-wide hub of public delegates for NPC spawn, damage and death. Instance finds the first
 * NPCEventMaster in the scene and caches it.
 */
using UnityEngine;

public class NPCEventMaster : MonoBehaviour
{

	private static NPCEventMaster instance;
	
	public static NPCEventMaster Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<NPCEventMaster>();
			}
			return instance;
		}
	}


	public System.Action<CharLife> OnNPCSpawned;

	public System.Action<CharLife, GameObject> OnNPCDamaged;

	public System.Action<CharLife> OnNPCDied;


}
