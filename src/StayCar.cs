/*
 * Keeps a shared static list of the transforms of enabled parked cars and answers which one, if
 * any, lies within a radius of a point. Each car adds itself on enable, filling a null slot left
 * by a destroyed car before appending, and removes itself on disable.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calculate all stay cars in stay
/// </summary>
public class StayCar : MonoBehaviour
{
    public static List<Transform> listCarControllers = new List<Transform>();
    public int ID
    {
        get;
        set;
    }

    /// <summary>
    /// Comparing squared distances avoids a square root; for example, radius 3 accepts cars whose
    /// squared distance is under 9. Returns the first match in list order, not the nearest, and
    /// null when none is inside.
    /// </summary>
    public static Transform CompareDistanceToCar(Vector3 point, float radiuse)
    {
        int count = listCarControllers.Count;

        for (int i = 0; i < count; i++)
        {
            if (listCarControllers[i] != null)
            {
                float distance = (point - listCarControllers[i].position).sqrMagnitude;
                if (distance < (radiuse * radiuse))
                {
                    return listCarControllers[i];
                }
            }
        }

        return null;
    }

    void OnEnable()
    {
        // Contains stops a transform from being listed twice.
        if (!listCarControllers.Contains(this.transform))
        {
            bool isAdd = false;

            for (int i = 0; i < listCarControllers.Count; i++)
            {
                if (listCarControllers[i] == null)
                {
                    listCarControllers[i] = this.transform;
                    isAdd = true;
                    break;
                }
            }

            if (!isAdd)
            {
                listCarControllers.Add(this.transform);
            }

        }
    }

    void OnDisable()
    {
        if (listCarControllers.Contains(this.transform))
        {
            listCarControllers.Remove(this.transform);
        }
    }
}
