/*
 * A pickup that fires when the player's CharParameters collider enters it. It gives grenades or
 * molotovs, then either activates the next pickup in a chain or completes the quest.
 */
using UnityEngine;

public class FindItemJob : MonoBehaviour
{
    public enum TYPE_ITEM
    {
        NONE,
        MOLOTOV,
        GRENADES
    }

    public TYPE_ITEM typeItem;
    public int itemCount =10;
    public GameObject next_obj;

	void Start () {
		
	}


    void OnTriggerEnter(Collider c)
    {
        if (c.GetComponent<CharParameters>())
        {
            if (typeItem == TYPE_ITEM.GRENADES)
                CharParameters.inst.InventarGrenades = itemCount;
            else if (typeItem == TYPE_ITEM.MOLOTOV)
                CharParameters.inst.InventarMolotov = itemCount;


            if (next_obj) {
                gameObject.SetActive(false);
                next_obj.SetActive(true);
            }
            else 
                    GetComponentInParent<BaseQuest>().Completed(true);
        }

    }

}
