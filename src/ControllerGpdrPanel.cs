/*
 * Drives a consent panel whose OK button loads the Menu scene only after the consent toggle is on.
 * OnChangeCheck reads the toggle directly, saves the result as ControllerGpdrData.IsAccept, and
 * keeps OK and IAcceptButton in opposite enabled states. Awake initializes Languages before any
 * Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerGpdrPanel : MonoBehaviour {

    [SerializeField] private Button OkButton;
    [SerializeField] private Button IAcceptButton;
    [SerializeField] private GameObject LoadingPanel;
    [SerializeField] private GameObject PrivacyPolicyPanel;
    [SerializeField] private Toggle currenToggle;


    private void Awake()
    {
        Languages.Init();

    }


    void Start () {
        OkButton.onClick.AddListener(LoadGame);
        OkButton.interactable = false;
        IAcceptButton.interactable = true;

    }

    private void LoadGame()
    {
        PrivacyPolicyPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        LevelLoader.Instance.LoadLevel("Menu", false);
    }

    public void OnChangeCheck(bool isCheck)
    {
        isCheck = currenToggle.isOn;

        OkButton.interactable = isCheck;
        ControllerGpdrData.IsAccept = isCheck;
        IAcceptButton.interactable = !isCheck;
    }
}
