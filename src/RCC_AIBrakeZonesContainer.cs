/*
 * Draws each listed brake zone in the Scene view as a translucent red box the size of its
 * BoxCollider, placed, rotated and scaled by the zone's transform.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

	public List<Transform> brakeZones = new List<Transform>();

	void OnDrawGizmos() {

		for (int i = 0; i < brakeZones.Count; i++) {
			
			Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
			Gizmos.color = new Color(1f, 0f, 0f, .25f);
			Vector3 size = brakeZones[i].GetComponent<BoxCollider>().size;
			Gizmos.DrawCube(Vector3.zero, size);
			
		}

	}
			
}
