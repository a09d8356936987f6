/*
 * Drives one level-select button: on Start it reads the level's saved lock status and star count
 * through LevelsInfo, sets label, stars and background sprite to match, and a click asks MainMenu
 * to load the level only while it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Level : MonoBehaviour
{
    public int levelID = 0;
    public bool unlocked = false;
    public Sprite unlockImage;
    public Sprite lockImage;
    public bool useStars;
    public Image[] stars;
    public Sprite empty, fill;
    
    private Text levelLabel;
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
        levelLabel = GetComponentInChildren<Text>();
        GetLevelInfo();
    }
    void GetLevelInfo()
    {
        // Level IDs here are one-based; level 1 and anything below is always open, while e.g.
        // levelID 3 reads key levelStatus3 through GetStatus.
        if (levelID > 1)
        {
            unlocked = LevelsInfo.GetStatus(levelID) == true ? true : false;
        }
        else
        {
            unlocked = true;
        }
        
        levelLabel.text = levelID.ToString();
        levelLabel.enabled = unlocked;
        if (useStars && unlocked == true)
        {
            int pr = LevelsInfo.GetProgress(levelID);
            // Only indexes 0 to 2 are touched, so stars needs at least three images; with pr = 2,
            // stars 0 and 1 get fill and star 2 gets empty.
            for (int i = 0; i < 3; i++)
            {
                stars[i].sprite = (i < pr) ? (fill) : (empty);
            }
        }
        else
        {
            // A locked level, or useStars off, hides every star image instead of showing empty
            // ones.
            foreach (Image item in stars)
            {
                item.enabled = false;
            }
        }
        GetComponent<Image>().sprite = (unlocked == true) ? (unlockImage) : (lockImage);
    }

    void OnClick()
    {
        if (unlocked == true)
        {
            MainMenu.Instance.LoadLevel(levelID);
        }
    }
}
