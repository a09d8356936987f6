/*
 * Drives one shop button whose item is chosen by the tovarName string, spending gold and adding
 * stock through CharParameters.inst. InitAll runs on start and after each consumable purchase. It
 * hides the button image when the price exceeds current gold, and also disables the button once a
 * single-purchase item is owned or armor is at 100 or more. A click checks the price again, so a
 * button with a hidden image can still be clicked but buys nothing without enough gold. Weapons
 * are stored as 0/1 flags, armor is set to 100, and ammo and consumables add fixed amounts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyKnife : MonoBehaviour {

    public int price=100;
    public int pricePremium;
    public string tovarName="knife";

    public Sprite buttonDisable;
    public Sprite buttonGray;
	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(Click);
        InitAll();
	}

    private void InitAll()
    {
        // Only the image is toggled here; the button stays clickable, and Click repeats the price
        // check.
        if (price > CharParameters.inst.Money)
        {
            GetComponent<Image>().enabled = false;
        }
        else
        {
            GetComponent<Image>().enabled = true;
        }

        // A weapon counts as owned only when its flag is exactly 1.
        if (tovarName == "knife" && CharParameters.inst.InventarKnife == 1)
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "gun" && CharParameters.inst.InventarDEgal == 1)
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "shotgun" && CharParameters.inst.InventarShotgun == 1)
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "ak47" && CharParameters.inst.InventarAk47 == 1)
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "rpg" && CharParameters.inst.InventarRPG == 1)
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "ammo_armor" && CharParameters.inst.InventarArmor >= 100)
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }
    }

	private void Click()
    {
        // Logged on every click, including clicks that buy nothing or carry an unrecognised
        // tovarName.
        MediatorUnityAnalytics.BuyItem(tovarName);
        if (tovarName == "knife")
        {
            if (CharParameters.inst.Money >= price && CharParameters.inst.InventarKnife==0)
            {
                // After a one-time item is bought, InitAll is not rerun. The ownership check in
                // the condition is what blocks a second purchase.
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarKnife = 1;
                GetComponent<Image>().enabled = false;
            }
        }

        if (tovarName == "gun")
        {
            if (CharParameters.inst.Money >= price && CharParameters.inst.InventarDEgal==0)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarDEgal = 1;
                GetComponent<Image>().enabled = false;
            }
        }

        if (tovarName == "shotgun")
        {
            if (CharParameters.inst.Money >= price && CharParameters.inst.InventarShotgun == 0)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarShotgun = 1;
                GetComponent<Image>().enabled = false;
            }
        }

        if (tovarName == "ak47")
        {
            if (CharParameters.inst.Money >= price && CharParameters.inst.InventarAk47 == 0)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarAk47 = 1;
                GetComponent<Image>().enabled = false;
            }
        }

        if (tovarName == "rpg")
        {
            if (CharParameters.inst.Money >= price && CharParameters.inst.InventarRPG == 0)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarRPG = 1;
                GetComponent<Image>().enabled = false;
            }
        }

        if (tovarName == "ammo_armor")
        {
            // Armor is set to 100 rather than added to, so a partial value is topped up to full.
            if (CharParameters.inst.Money >= price && CharParameters.inst.InventarArmor<100)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarArmor = 100;
                GetComponent<Image>().enabled = false;
            }
        }

        if (tovarName == "ammo_gun_10")
        {
            if (CharParameters.inst.Money >= price)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarPatronsPistol += 10;
				// Rerunning InitAll hides the image once gold drops below the price. With 250 gold
				// and a price of 100, two purchases leave 50 and the image is hidden.
				InitAll();
            }
        }

        if (tovarName == "ammo_shotgun_10")
        {
            if (CharParameters.inst.Money >= price)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarPatronsShotgun += 10;
                InitAll();
            }
        }

        if (tovarName == "ammo_ak47_10")
        {
            if (CharParameters.inst.Money >= price)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarPatronsVintovka += 10;
                InitAll();
            }
        }

        if (tovarName == "ammo_rpg_rocket")
        {
            if (CharParameters.inst.Money >= price)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarPatronsRockets += 1;
                InitAll();
            }
        }

        if (tovarName == "aid")
        {
            if (CharParameters.inst.Money >= price)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarAids += 1;
                InitAll();
            }
        }

        if (tovarName == "energetic")
        {
            if (CharParameters.inst.Money >= price)
            {
                CharParameters.inst.Money -= price;
                CharParameters.inst.InventarEnergetics += 1;
                InitAll();
            }
        }

    }

}
