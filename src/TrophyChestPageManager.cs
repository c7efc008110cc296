/*
 * Chooses the page layout from the daily challenge's remaining time: at exactly zero it shows the
 * countdown and home button and hides the challenge entrance, otherwise the reverse.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;
using EasyMessageSystem;

public class TrophyChestPageManager : MonoBehaviour
{

    public GameObject CountdownGO;
    public GameObject DCEntrance;
    public GameObject HomeBtn;
    // Use this for initialization
    void Start()
    {

        if (DailyChallengeDataManager.Instance.TodayDCTimeLeft == 0)
        {
            CountdownGO.SetActive(true);
            HomeBtn.SetActive(true);
            DCEntrance.SetActive(false);
        }
        else
        {
            HomeBtn.SetActive(false);
            CountdownGO.SetActive(false);
            DCEntrance.SetActive(true);
        }

    }
}
