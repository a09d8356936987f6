/*
 * Every timeUpdate seconds while sorting is enabled, reorders the child items so that higher
 * numbers in their Text components come first.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryView : MonoBehaviour {

    public bool sorting = false;
	private float timeSorting = 0f;
    public float timeUpdate = 0.1f;

    struct Data{
        public int intValue;
        public Transform transform;
    }
    List<Data> listData = new List<Data>();

	void Update () {
        if (sorting)
        {
			timeSorting += Time.deltaTime;

			if (timeSorting >= timeUpdate) {
				timeSorting = 0f;

				listData.Clear ();

				UnityEngine.UI.Text[] texts = GetComponentsInChildren<UnityEngine.UI.Text> ();

				foreach (UnityEngine.UI.Text text in texts) {
					Data dataItem = new Data ();
					// int.Parse throws when a Text is not a plain integer, so every Text under
					// this object must hold a number.
					dataItem.intValue = int.Parse (text.text);
					dataItem.transform = text.transform.parent;

					listData.Add (dataItem);
				}

				// Bubble sort in descending order, for example 2, 5, 3 becomes 5, 3, 2;
				// SetSiblingIndex then applies that order to each Text's parent.
				for (int i = 0; i < listData.Count; i++) {
					for (int j = 0; j < listData.Count - i - 1; j++) {
						if (listData [j].intValue < listData [j + 1].intValue) {
							Data tempData = listData [j];

							listData [j] = listData [j + 1];
							listData [j + 1] = tempData;
						}
					}
				}

				for (int i = 0; i < listData.Count; i++)
					listData [i].transform.SetSiblingIndex (i);
			}
        }
    }
}
