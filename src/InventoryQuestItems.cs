/*
 * Keeps a list of quest items, each with an id, a sprite, a count and a UI object instantiated
 * from goEmpty. Items are looked up by a linear search on id, so with duplicate ids only the first
 * match is affected. An id that is not found logs an error.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryQuestItems : MonoBehaviour {
    public class ItemData{
        public int id;
        public Sprite item;
        public int count;
        public GameObject goItem;

        public ItemData(Sprite item, int count, GameObject goItem){
            this.item = item;
            this.count = count;
            this.goItem = goItem;
        }
    }
    public List<ItemData> listItems = new List<ItemData>();
    public GameObject goEmpty;

    public void AddItem(int id, Sprite item, int count){
        // The clone is not parented here, so placing it in a layout is up to the caller. Its child
        // Text shows the count and its Image shows the sprite.
        GameObject goItem = Instantiate(goEmpty);
        goItem.GetComponentInChildren<UnityEngine.UI.Text>().text = count.ToString();
        goItem.GetComponent<UnityEngine.UI.Image>().sprite = item;

        ItemData itemData = new ItemData(item, count, goItem.gameObject);
        itemData.id = id;
        listItems.Add(itemData);
    }

    public void RemoveItem(int id)
    {
        int indexitem = -1;
        for(int i = 0; i < listItems.Count; i++){
            if(listItems[i].id == id){
                indexitem = i;
                break;
            }
        }
        if(indexitem >= 0){
            Destroy(listItems[indexitem].goItem);
            listItems.RemoveAt(indexitem);
        }
        else{
            Debug.LogError("Not Finding item id: " + id);
        }
    }

    public void ChangeCount(int id, int newCount)
    {
        int indexitem = -1;
        for (int i = 0; i < listItems.Count; i++)
        {
            if (listItems[i].id == id)
            {
                indexitem = i;
                break;
            }
        }
        if (indexitem >= 0)
        {
            // Only the stored number changes; the Text created in AddItem keeps showing the old
            // count.
            listItems[indexitem].count = newCount;
        }
        else
        {
            Debug.LogError("Not Finding item id: " + id);
        }
    }

    public int GetCountFromItem(int id)
    {
        int indexitem = -1;
        for (int i = 0; i < listItems.Count; i++)
        {
            if (listItems[i].id == id)
            {
                indexitem = i;
                break;
            }
        }
        if (indexitem >= 0)
        {
            return listItems[indexitem].count;
        }
        else
        {
            Debug.LogError("Not Finding item id: " + id);
        }

        // Reached only when the id is missing, so a missing item reads as a count of 0.
        return 0;
    }
}
