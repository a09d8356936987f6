/*
 * Hands out timed side jobs and keeps a saved rating. Awake turns its child objects into spawn
 * points. Update waits between jobs, spawns either an enemy at a point or a moving car at a car
 * waypoint, and counts down the job's time. Complete, called when a job is done, raises the
 * rating; running out of time destroys the job and lowers it.
 */
using UnityEngine;
using UnityEngine.UI;

public class JobsGenerator : MonoBehaviour
{
    private Vector3 [] points;
    public static JobsGenerator inst = null;
    public Transform messageDestrEnems;
    public Transform messageRatingProblem;
    public Image progress;
    public Text ratingText;
    public Transform[] prefs;
    public Image imageRat;
    public Sprite goodRat;
    public Sprite badRat;

    float interval = 50f;
    float timer = 95f;
    float timeForJob = 200.0f;
    float timeForJobCur = 200.0f;

    private Transform curJob;
    public static int rating;
    void Awake()
    {
        inst = this;
        // Positions are copied before the children are destroyed, so the points stay valid.
        points = new Vector3[transform.childCount];
        Transform[] chs = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            points[i] = transform.GetChild(i).position;
            chs[i] = transform.GetChild(i);
        }

        for (int i = 0; i < chs.Length; i++)
            Destroy(chs[i].gameObject);

        // A missing key reads as 0.
        SetRating(PlayerPrefs.GetInt("SuperManRating"));
    }

    void SetRating(int i)
    {
        rating = i;
        PlayerPrefs.SetInt("SuperManRating", rating);
        // Without UI the rating is still stored.
        if (ratingText == null)
            return;

        ratingText.text = "" + rating;
        if (rating < 0)
        {
            imageRat.sprite = badRat;
            ratingText.color = new Color(1, 0, 0, 1);
        }
        else
        {
            imageRat.sprite = goodRat;
            ratingText.color = new Color(0, 1, 0, 1);
        }
    }

    public void Complete()
    {
        curJob = null;
        messageDestrEnems.gameObject.SetActive(false);
        SetRating(rating + 1);
    }

    void Update()
    {
	    if (curJob != null)
        {
            timeForJobCur -= Time.deltaTime;
            progress.fillAmount = timeForJobCur / timeForJob;
        }

	    if (timeForJobCur < 0.0f && curJob != null)
        {
            // A destroyed object compares equal to null on the next frame, so this branch runs
            // once per expired job.
            Destroy(curJob.gameObject);
            messageDestrEnems.gameObject.SetActive(false);
            SetRating(rating - 1);
        }

        // timer starts at 95, above the 50-second interval, so the first job spawns at once.
        // Afterwards timer grows only while no job exists, so the next job comes about 50 seconds
        // after the last one ends.
        if (timer > interval)
            timer = 0.0f;
        else
        {
            if (curJob == null)
                timer += Time.deltaTime;
            return;
        }

        timeForJobCur = timeForJob;

        // Random.Range with integers excludes the top value, giving 0 or 1, and the swap keeps it
        // an even choice. prefs needs entries for both types.
        int type = Random.Range(0, 2);
        if (type == 0)
            type = 1;
        else
            type = 0;


        if (type == 0)
        {
            messageDestrEnems.GetComponent<Text>().text = "Destroy Enemie";
            curJob = Instantiate(prefs[type], points[Random.Range(0, points.Length)], new Quaternion());
        }
        if (type == 1)
        {
            messageDestrEnems.GetComponent<Text>().text = "Stop The Car!";

            CarWayPoint[] allCarWayPoint = FindObjectsOfType<CarWayPoint>();
            CarWayPoint wayPoint = allCarWayPoint[Random.Range(0, allCarWayPoint.Length)];
            curJob = Instantiate(prefs[type], wayPoint.transform.position, new Quaternion());
            curJob.LookAt(wayPoint.list_otm[0].transform.position);
            // The car is aimed at its waypoint's first list_otm entry and launched at 10 units per
            // second.
            curJob.GetComponent<Rigidbody>().velocity = curJob.forward * 10.0f;
        }

        messageDestrEnems.gameObject.SetActive(true);
        
        progress.fillAmount = timeForJobCur/timeForJob;
    }

    public void PromoLook()
    {
        if (AdsManager.Instance != null)
        {
            AdsController.ShowRewarded();
            AdsManager.Instance.ShowRewardedVideo(PromoLookCompleted);
        }
    }
    void PromoLookCompleted()
    {
        if (rating < 0)
            SetRating(rating / 2);
        messageRatingProblem.gameObject.SetActive(false);
        // Normal time resumes when the rating message is closed this way.
        Time.timeScale = 1.0f;
    }

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
