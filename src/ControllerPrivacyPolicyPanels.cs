/*
 * Switches between a consent panel, a loading panel and a withdraw panel. On Start it asks
 * ControllerGpdrData whether the player is in Europe. Only a European player who has not yet
 * accepted sees the consent panel; every other player is marked as accepted and, when isBeforeMenu
 * is set, goes straight to the Menu scene. Withdrawing clears acceptance and reloads the
 * BeforeMenu scene, where this check runs again.
 */
using UnityEngine;

public class ControllerPrivacyPolicyPanels : MonoBehaviour {

    /// <summary>
    /// When false, Start never loads a scene and only shows the consent panel if one is needed.
    /// </summary>
    [SerializeField] private bool isBeforeMenu;
    
    [SerializeField] private GameObject mainPanel;
    [SerializeField] private GameObject LoadingPanel;
    [SerializeField] private GameObject WithdrawPanel;
    /// <summary>
    /// Optional object that is hidden while the consent or withdraw panel is open and shown again
    /// by ClosePrivacyPolicy; null is allowed.
    /// </summary>
    [SerializeField] private GameObject NeedDisable;


    void Start () {
        ControllerGpdrData.GetIsEurope(gameObject,
            (isEurope) =>
            {
                if (isEurope && !ControllerGpdrData.IsAccept)
                {
                    ShowMainPanel();
                }
                else
                {
                    ControllerGpdrData.IsAccept = true;
                    if (isBeforeMenu)
                    {
                        LoadGame();
                    }
                }
            }
        );

    }

    private void LoadGame()
    {
        mainPanel.SetActive(false);
        WithdrawPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        LevelLoader.Instance.LoadLevel("Menu", false);
    }

    public void ShowMainPanel()
    {
        mainPanel.SetActive(true);
        LoadingPanel.SetActive(false);
        WithdrawPanel.SetActive(false);

        if (NeedDisable != null)
            NeedDisable.SetActive(false);

    }

    public void ShowLoadingPanel()
    {
        mainPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        WithdrawPanel.SetActive(false);
        LoadingPanel.SetActive(true);

        LevelLoader.Instance.LoadLevel("BeforeMenu", false);

    }

    public void ShowWithdrawPanel()
    {
        mainPanel.SetActive(false);
        LoadingPanel.SetActive(false);
        WithdrawPanel.SetActive(true);

        if (NeedDisable != null)
            NeedDisable.SetActive(false);
    }

    public void ClosePrivacyPolicy()
    {
        mainPanel.SetActive(false);
        LoadingPanel.SetActive(false);
        WithdrawPanel.SetActive(false);

        if (NeedDisable != null)
          NeedDisable.SetActive(true);
    }
}
