/*
 * Fills in the trophy-chest display. Start shows trophies collected over trophies needed, sets the
 * progress image's fill to that ratio, writes the goal text and shows the countdown when no
 * daily-challenge time is left. Update rewrites the countdown to local midnight every frame until
 * the EnterAnotherDay event fires; then it hides the countdown and the text asks the player to log
 * in again.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;

public class TrophyChestImgManager : MonoBehaviour {
    float timer;
    
    int trophyNeed;

    public Text trophyCount;
    public Text trophyNotice;
    public Text challengeCountdown;
    public Image trophyCountdownUpImg;

    public Text NCAText;

    private int updatePeriod = 10;

    bool isPassAnotherDay;
	// Use this for initialization
	void Start () {

        DailyChallengeDataManager.Instance.EnterAnotherDay += PassAnotherDay;
        isPassAnotherDay = false;
        timer = 0;
        trophyNeed = DailyChallengeDataManager.Instance.GetCurrentTrophyNeed();
        int trophyGet = DailyChallengeDataManager.Instance.GetTrophyCount();

        string countNotice = trophyGet.ToString() + "/" + trophyNeed.ToString();
        trophyCount.text = countNotice;
        // Casting before dividing keeps the fraction, e.g. 3 of 10 trophies fills 0.3 rather than
        // 0.
        float progress = trophyGet / (float)trophyNeed;
        trophyCountdownUpImg.fillAmount = progress;

        trophyNotice.text = "Collect " + trophyNeed.ToString() + " trophies to open.";



        if (DailyChallengeDataManager.Instance.TodayDCTimeLeft <=0)
        {
            challengeCountdown.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(!isPassAnotherDay)
            challengeCountdown.text = GetCountDown();
        else
        {
            challengeCountdown.gameObject.SetActive(false);
        }
        if (timer >= updatePeriod)
        {
            timer = 0;
        }
    }

    void PassAnotherDay()
    {
        isPassAnotherDay = true;
        NCAText.text = "  Re-login Please";
    }

    string GetCountDown()
    {
       
        // Time left until the next local midnight, e.g. 14:05:30 gives "9 : 54 : 29"; minutes and
        // seconds get a leading zero, hours do not.
        int hourCountdown = 23 - System.DateTime.Now.Hour;
        int minCountdown = 59 - System.DateTime.Now.Minute;
        int secCountdown = 59 - System.DateTime.Now.Second;

        string minTemp = minCountdown < 10 ? "0" + minCountdown : minCountdown.ToString();
        string secTemp = secCountdown < 10 ? "0" + secCountdown : secCountdown.ToString();
        return hourCountdown + " : " + minTemp + " : " + secTemp;
    }
    float GetDayPassedRatio()
    {
        System.DateTime dateTime = System.DateTime.Now;
        int curSecs = dateTime.Hour * 3600 + dateTime.Minute * 60 + dateTime.Second;
        // Seconds since midnight over 86400, e.g. 12:00:00 gives 0.5.
        float ratio = curSecs / 86400.0f;
        return ratio;
    }
}
