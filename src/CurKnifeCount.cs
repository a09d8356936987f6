/*
 * Every frame, writes one inventory count from the CharParameters singleton into this object's
 * Text, chosen by the type string.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurKnifeCount : MonoBehaviour {

    Text txt;
    public string type = "knife";

    private void Update()
    {
        // Type must match one of the listed strings exactly, including case; any other value
        // leaves the text as it is.
        if (type == "knife")
        {
            // Adding the count to an empty string turns the number into text, for example 5
            // becomes "5".
            GetComponent<Text>().text = string.Empty + CharParameters.inst.InventarKnife;
        }
        else if (type == "gun")
        {
            GetComponent<Text>().text = string.Empty + CharParameters.inst.InventarPatronsPistol;
        }
        else if (type == "shotgun")
        {
            GetComponent<Text>().text = string.Empty + CharParameters.inst.InventarPatronsShotgun;
        }
        else if (type == "ak47")
        {
            GetComponent<Text>().text = string.Empty+CharParameters.inst.InventarPatronsVintovka;
        }
        else if (type == "rpg")
        {
            GetComponent<Text>().text = string.Empty+CharParameters.inst.InventarPatronsRockets;
        }
        else if (type == "ammo_armor")
        {
            GetComponent<Text>().text = string.Empty+CharParameters.inst.InventarArmor;
        }
		else if (type == "aid")
		{
			GetComponent<Text>().text = string.Empty+CharParameters.inst.InventarAids;
		}else
		if (type == "energetic")
		{
			GetComponent<Text>().text = string.Empty+CharParameters.inst.InventarEnergetics;
		}else
		if (type == "grenades")
		{
			GetComponent<Text>().text = string.Empty+CharParameters.inst.InventarGrenades;
		}else
		if (type == "molotov")
		{
			GetComponent<Text>().text = string.Empty+CharParameters.inst.InventarMolotov;
		}
    }
}
