/*
 * Offers the casino when a player-controlled character enters this trigger. Accepting logs the
 * visit with the player's level and gold and opens the casino panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CasinoTrigger : MonoBehaviour
{
    public string question = "You want to play in the casino ?";
    void OnTriggerEnter(Collider c)
    {
        if (c.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() && c.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().enabled)
            DialogWindow.Show(XLocalization.Get(question), ShowPanel, null);
    }

    void OnTriggerExit(Collider c)
    {
    }

    void ShowPanel()
    {
        MediatorUnityAnalytics.OpenCasino(AchievementsManager.CurrentLvl, AchievementsManager.CurrentGold);
        CasinoController.Instance.Show();
    }
}
