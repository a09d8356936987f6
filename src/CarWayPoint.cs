using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
///  This component goes on all waypoints.
/// </summary>
[ExecuteInEditMode]
public class CarWayPoint : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// All connections of the waypoint. Connected waypoints will be in this list.
    /// </summary>
    public List<CarWayPoint> list_otm = new List<CarWayPoint>();
    #endregion

    [ContextMenu("Clone")]
    private void CloneWaypoint()
    {
        CarWayPoint wp = Instantiate(this, transform.position, transform.rotation);
        wp.list_otm.Clear();
        list_otm.Add(wp);
        wp.transform.SetParent(transform.parent);
        wp.gameObject.name = "Waypoint";
    }

    private void OnDrawGizmos()
    {
        if (Application.isPlaying) return;
        Gizmos.color = new Color(1, 1, 1, 0.5f);
        Gizmos.DrawCube(this.transform.position,Vector3.one*5);
        // Draws each waypoint and their links
        if (list_otm.Count > 0)
        {
            for (int wp = 0; wp < list_otm.Count; wp++)
            {
                if (list_otm[wp] == null)continue;

                Gizmos.color = Color.green;
				Vector3 pos=transform.position+Vector3.up;
				Vector3 nPos=list_otm[wp].transform.position+Vector3.up;
                Gizmos.DrawLine(pos,nPos);

                Gizmos.color = Color.blue;
				Vector3 offset = nPos - pos;
				float magn=offset.magnitude;
				Vector3 norm = offset / magn;
                Gizmos.DrawCube(nPos-norm*3,Vector3.one);
            }
        }

    }


    /// <summary>
    /// Returns with the next waypoint.
    /// Handles multiple waypoint connections by returning a random one from the list.
    /// e.g next could be the nitro waypoint or the normal going one
    /// </summary>
    public CarWayPoint GetNext()
    {
        // if this waypoint was last one, as default return with this
        if (list_otm==null)return this;
        if (list_otm.Count<=0)return this;
        return list_otm[UnityEngine.Random.Range(0,list_otm.Count)];
    }
}
