/*
 * Runs one saved challenge at a time. StartChallenge reads the completion count from PlayerPrefs,
 * picks a ChallangeData entry, fills the intro panel and schedules a once-per-second check for
 * each goal the entry sets. RunTimer, ValidateScore and ValidateKills each poll
 * GameManager.MainPlayer. When its goal is met, a check hides the player, fills results page 8,
 * grants 200 coins, cancels the pending checks and saves the next level. challengeLevel and tsp
 * are the state that the start call and the checks share.
 */
using Creature;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChallangesHandler : MonoBehaviour
{
    public ChallangeData[] _challanges;
    public int challengeLevel;
    [SerializeField] GameObject challengeUI;
    [SerializeField] Text timerTxt;
    [SerializeField] Text detailsTxt;
    [SerializeField] Text ingameDetail;
    public static ChallangesHandler instance;

    private void Awake()
    {
        challengeUI.SetActive(false);
        instance = this;
    }
    public void StartChallenge()
    {
        challengeLevel = PlayerPrefs.GetInt(GameEnums.challangesCompleted,0);
        // Once every entry has been completed, a random entry is replayed. With 3 entries and a
        // saved count of 3, Random.Range(0, 3) yields 0, 1 or 2.
        if(challengeLevel >= _challanges.Length)
        {
            challengeLevel = UnityEngine.Random.Range(0, _challanges.Length);
        }
        challengeUI.SetActive(true);
        timerTxt.text = string.Empty;
        // The panel waits 5 s, then slides off over 1 s, so it is gone at the 6 s mark when the
        // repeating checks below first fire.
        detailsTxt.transform.parent.DOLocalMoveX(1500, 1).SetDelay(5);
        Debug.Log("challenge level " + challengeLevel);
            
        if(_challanges[challengeLevel].timeToSurvive>0)
        {
            tsp = new TimeSpan(0, 0, _challanges[challengeLevel].timeToSurvive);
            timerTxt.text = tsp.ToString();
            InvokeRepeating("RunTimer", 6, 1);
            detailsTxt.text = "Survive for " + _challanges[challengeLevel].timeToSurvive + " seconds";
        }
        // Goals are not exclusive: each goal set here starts its own check. detailsTxt keeps the
        // text of the last matching goal (kills over score over time), and whichever check
        // succeeds first cancels the others.
        if (_challanges[challengeLevel].taregetScore > 0 )
        {
            InvokeRepeating("ValidateScore",6,1);
            detailsTxt.text = "Score " + _challanges[challengeLevel].taregetScore + " more";

        }
        if (_challanges[challengeLevel].targetsToKill > 0)
        {
            InvokeRepeating("ValidateKills",6,1);
            detailsTxt.text = "Destroy " + _challanges[challengeLevel].targetsToKill + " Tanks";

        }

    }

    TimeSpan tsp;
    void RunTimer()
    {
        ingameDetail.text = "Survive for " + _challanges[challengeLevel].timeToSurvive + " seconds";
        TimeSpan ts = TimeSpan.FromSeconds(1);
        tsp = tsp.Subtract(ts);
        timerTxt.text = tsp.ToString();
        if (tsp.TotalSeconds <= 0)
        {
            GameManager.MainPlayer.hideplayer();
            UIHandler.Instance.ShowPage(8);

            UIHandler.Instance.pagesInfo[8].fields[0].text = "Score : "+ GameManager.MainPlayer.score;
            UIHandler.Instance.pagesInfo[8].fields[1].text = "Kills : "+ GameManager.MainPlayer.kills;
            UIHandler.Instance.pagesInfo[8].fields[2].text = "Coins : " + 200;
            StoreManager.AddCoins(200,true);

            // CancelInvoke with no arguments stops every pending invoke on this component, so the
            // other goal checks of the same challenge end as well.
            CancelInvoke();
            challengeLevel++;
            PlayerPrefs.SetInt(GameEnums.challangesCompleted,challengeLevel);
            GameManager.isChallengeMode = true;

        }else
        {
            // Each tick that does not complete the challenge sets the flag back to false. It
            // therefore reads true only from the completion tick on, once the checks have been
            // cancelled.
            GameManager.isChallengeMode = false;
        }
    }

    void ValidateScore()
    {
        // Shows the score still missing; for example, a target of 500 with a score of 320 reads
        // "Score 180 more".
        timerTxt.text =  "Score " + (_challanges[challengeLevel].taregetScore - GameManager.MainPlayer.score) + " more";

        if (GameManager.MainPlayer.score >= _challanges[challengeLevel].taregetScore)
        {
            GameManager.MainPlayer.hideplayer();
            UIHandler.Instance.ShowPage(8);

            UIHandler.Instance.pagesInfo[8].fields[0].text = "Score : " + GameManager.MainPlayer.score;
            UIHandler.Instance.pagesInfo[8].fields[1].text = "Kills : " + GameManager.MainPlayer.kills;
            UIHandler.Instance.pagesInfo[8].fields[2].text = "Coins : " + 200;
            StoreManager.AddCoins(200,true);

            CancelInvoke();
            challengeLevel++;
            PlayerPrefs.SetInt(GameEnums.challangesCompleted, challengeLevel);
            GameManager.isChallengeMode = true;

        }else
        {
            GameManager.isChallengeMode = false;
        }
    }
    void ValidateKills()
    {
        timerTxt.text = "Destroy " + (_challanges[challengeLevel].targetsToKill - GameManager.MainPlayer.kills) + " Tanks";

        if (GameManager.MainPlayer.kills >= _challanges[challengeLevel].targetsToKill)
        {
            GameManager.MainPlayer.hideplayer();
            UIHandler.Instance.ShowPage(8);

            UIHandler.Instance.pagesInfo[8].fields[0].text = "Score : " + GameManager.MainPlayer.score;
            UIHandler.Instance.pagesInfo[8].fields[1].text = "Kills : " + GameManager.MainPlayer.kills;
            UIHandler.Instance.pagesInfo[8].fields[2].text = "Coins : " + 200;
            StoreManager.AddCoins(200, true);

            CancelInvoke();
            challengeLevel++;
            PlayerPrefs.SetInt(GameEnums.challangesCompleted, challengeLevel);
            GameManager.isChallengeMode = true;

        }else
        {
            GameManager.isChallengeMode = false;
        }
    }

}

[System.Serializable]
public class ChallangeData
{
    public int timeToSurvive;
    public int taregetScore;
    public int targetsToKill;
}
