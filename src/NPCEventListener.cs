/*
 * Hooks empty handlers to the spawn, damage and death delegates of NPCEventMaster at Start and
 * unhooks them on destroy.
 */
using UnityEngine;

public class NPCEventListener : MonoBehaviour
{

	void Start () 
	{
		// Requires an NPCEventMaster in the scene at Start, or Instance is null and this throws.
		NPCEventMaster.Instance.OnNPCSpawned += OnNPCSpawned;
		NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
		NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
	}


	void OnDestroy ()
	{
		if (NPCEventMaster.Instance == null) return;
		NPCEventMaster.Instance.OnNPCSpawned -= OnNPCSpawned;
		NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
		NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;

	}

	void OnNPCDied (CharLife charLife)
	{

	}
	
	void OnNPCDamaged (CharLife charLife, GameObject source)
	{

	}
	
	void OnNPCSpawned(CharLife charLife)
	{

	}

}
