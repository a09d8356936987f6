/*
 * Spawns pedestrian prefabs at this object's child transforms, which serve as spawn marks, and
 * removes them once they are far from the main camera. Every 1.3 seconds it adds at most one
 * pedestrian while fewer than five exist. Then it drops destroyed or distant ones from its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Peshehodes : MonoBehaviour {
    public Transform[] chars_prefs;

    Transform[] marks;
    List<Transform> chars;
    int limit=5;

    float t1;
    float dist = 50;
    float intr = 1.3f;

	// Use this for initialization
	void Start () {
        // Starting at a random fraction of the interval staggers the first tick across spawners.
        t1 = intr * Random.value;
        chars = new List<Transform>();

        marks = new Transform[transform.childCount];
        for (int i = 0;i<transform.childCount;i++)
        {
            marks[i] = transform.GetChild(i);
            // Removing the renderer hides the mark during play but keeps its transform as a spawn
            // point.
            Destroy(marks[i].GetComponent<Renderer>());
        }
    }

    // Update is called once per frame
    void Update () {
        t1 += Time.deltaTime;
        if (t1<intr)
        {
            return;
        }

        if (Camera.main==null)
        { return; }

        t1 = 0;
        if (chars.Count<limit)
		{
            foreach(Transform mark in marks)
            {
                float mark_dist = Vector3.Distance(mark.position, Camera.main.transform.position);
                // A mark qualifies only in the ring 25 to 50 units from the camera, inside the
                // 50-unit despawn range.
                if (mark_dist < dist && mark_dist> dist / 2 )
                {
                    Collider[] tmpcols = Physics.OverlapSphere(mark.position, 3);
                    bool is_blocked=false;
                    foreach(Collider col in tmpcols)
                    {
                        // Any collider within 3 units whose root has a Rigidbody blocks the mark,
                        // so a spawn never lands on a physics character.
                        if (col.transform.root.GetComponent<Rigidbody>())
                        {
                            is_blocked=true;
                        }
                    }

                    RaycastHit hit;
					if (!is_blocked && Physics.Raycast(mark.position, Vector3.down, out hit, 3))
                    {
						chars.Add(Instantiate(chars_prefs[Random.Range(0, chars_prefs.Length)], hit.point, mark.rotation));
                        // Returning here skips the cull for this tick.
                        return;
					}
                }
            }
        }

        for (int i =0;i<chars.Count;i++)
        {
            if (chars[i]==null)
            {
                chars.RemoveAt(i);
                i--; continue;
            }
			if (Vector3.Distance(chars[i].position, Camera.main.transform.position) > dist)
			{
				if (chars[i] != null)
                Destroy(chars[i].gameObject);//Убрать с экрана

                chars.RemoveAt(i);
                i--; continue;
			}
		}
	}
}
