/*
 * Shows a sequence of comic pages, each a sprite with a localized caption, and advances on mouse
 * click. While it plays, the game is paused with timeScale 0 and the MMusic audio is stopped.
 * After the last page, it records in PlayerPrefs that the comic was seen, restores time and music,
 * and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComixScript : MonoBehaviour
{
    public GameObject back;
    public Image comixImage;
    public Text comixText;

    public Sprite[] comixSprites;
    public string[] comixTexts;
    private int currentComixID;

    private AudioSource aS;
    private bool comixShown;

    private void Start()
    {
        aS = GameObject.Find("MMusic").GetComponent<AudioSource>();
        aS.Stop();
        Time.timeScale = 0;

        LoadComix();

        if (comixShown)
        {
            EndComix();
        }

        // Starting at -1 makes the first NextComix show page 0. With no sprites, the comic ends at
        // once.
        currentComixID = -1;
        NextComix();
    }

    private void Update()
    {
        // Update still runs while timeScale is 0, so clicks are read during the pause.
        if (Input.GetMouseButtonDown(0))
        {
            NextComix();
        }
    }

    private void SaveComix()
    {
        int shown = comixShown ? 1 : 0;
        PlayerPrefs.SetInt("ComisShown", shown);
    }

    private void LoadComix()
    {
        comixShown = PlayerPrefs.GetInt("ComisShown", 0) == 1 ? true : false;
    }

    private void NextComix()
    {
        currentComixID++;

        if (currentComixID >= comixSprites.Length)
        {
            EndComix();
            return;
        }

        comixImage.sprite = comixSprites[currentComixID];
        // comixTexts needs an entry for every sprite index.
        comixText.text = XLocalization.Get(comixTexts[currentComixID]);
    }

    private void EndComix()
    {
        comixShown = true;
        SaveComix();
        Time.timeScale = 1;
        aS.Play();
        Destroy(gameObject);
    }

    public void ShowComix()
    {
        back.SetActive(true);
    }
}
