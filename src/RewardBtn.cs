/*
 * Shows one day of the attendance reward calendar and pays it out when claimed. While the button
 * is enabled, a coroutine redraws it every frame from DataManager's attendanceIndex and
 * attendanceResetTime, so it reflects a claim or a passed reset time without being told.
 * RewardAttendance repeats the same claimable test and grants gems on the days labelled 5, 10, 15
 * and 20, coins on other days. It then moves the reset time to six o'clock the next day and saves.
 */
using System.Collections;

using UnityEngine;

public class RewardBtn : MonoBehaviour
{

    public int dayIdx;
    public UILabel dayLbl;
    public UILabel rewardCostLbl;

    public GameObject getObj;
    public UISprite coinGemSprObj;
    public UISprite bgSpr;

    /// <summary>
    /// Static, so every button shares the UIManager found by whichever button was enabled last.
    /// </summary>
    public static UIManager uiManager;

    void OnEnable()
    {
        uiManager = NGUITools.FindActive<UIManager>()[0];
        StartCoroutine(InitCoroutine());
    }

    /// <summary>
    /// Unity stops this coroutine when the object is disabled, and OnEnable starts a fresh one. The
    /// first yield lets one frame pass before the loop begins.
    /// </summary>
    IEnumerator InitCoroutine()
    {
        yield return null;
        while (true)
        {
            yield return null;

            // This is positive once the reset time has passed. A day is claimable only then, and
            // only if it equals attendanceIndex.
            int rewardElapsedTime = (int)((UnbiasedTime.Instance.Now() - DataManager.Instance.gameData.attendanceResetTime).TotalSeconds);

            dayLbl.text = (dayIdx + 1).ToString();
            rewardCostLbl.text = StatManagerScript.statDB.GetAttendanceReward(dayIdx).ToString();

            if (dayIdx < DataManager.Instance.gameData.attendanceIndex)
            {
                getObj.SetActive(true);
                bgSpr.spriteName = "btnB";
            }
            else if (dayIdx == DataManager.Instance.gameData.attendanceIndex
                    && rewardElapsedTime > 0)
            {
                getObj.SetActive(false);
                bgSpr.spriteName = "btnY";
            }
            else
            {
                getObj.SetActive(false);
                bgSpr.spriteName = "btnBg";
            }

            // dayIdx is zero-based, so these are the days labelled 5, 10, 15 and 20, which pay
            // gems.
            if (dayIdx == 4 || dayIdx == 9 || dayIdx == 14 || dayIdx == 19)
            {
                coinGemSprObj.spriteName = "icnGemL";
            }
            else
            {
                coinGemSprObj.spriteName = "icnCoinS";
            }
        }
    }

    public void RewardAttendance()
    {
        int rewardElapsedTime = (int)((UnbiasedTime.Instance.Now() - DataManager.Instance.gameData.attendanceResetTime).TotalSeconds);

        // Uses the same test as the coroutine's claimable state, so clicks on past days, future
        // days or a day whose reset time hasn't passed do nothing.
        if (!(dayIdx == DataManager.Instance.gameData.attendanceIndex && rewardElapsedTime > 0))
            return;

        uiManager.BtnPlaySound();

        if (dayIdx == 4 || dayIdx == 9 || dayIdx == 14 || dayIdx == 19)
        {
            string multiLang = string.Empty;

            if (Application.systemLanguage == SystemLanguage.Korean)
                multiLang = "보석 보상 : ";
            else if (Application.systemLanguage == SystemLanguage.Japanese)
                multiLang = "宝石補償  : ";
            else
                multiLang = "Gem reward : ";

            DataManager.Instance.gameData.gem += StatManagerScript.statDB.GetAttendanceReward(dayIdx);
            uiManager.ShowNewPopup(multiLang + StatManagerScript.statDB.GetAttendanceReward(dayIdx));
        }
        else
        {
            string multiLang = string.Empty;

            if (Application.systemLanguage == SystemLanguage.Korean)
                multiLang = "코인 보상 : ";
            else if (Application.systemLanguage == SystemLanguage.Japanese)
                multiLang = "コイン報酬 : ";
            else
                multiLang = "Coin reward : ";

            DataManager.Instance.gameData.gold += StatManagerScript.statDB.GetAttendanceReward(dayIdx);
            uiManager.ShowNewPopup(multiLang + StatManagerScript.statDB.GetAttendanceReward(dayIdx));
        }

        DataManager.Instance.gameData.attendanceIndex++;

        // The next reset is 06:00 on the following calendar day by UnbiasedTime's clock. A claim
        // at 23:30 waits 6.5 hours, while one at 01:00 waits 29 hours.
        System.DateTime newDt = UnbiasedTime.Instance.Now().AddDays(1);
        DataManager.Instance.gameData.attendanceResetTime = new System.DateTime(newDt.Year, newDt.Month, newDt.Day, 6, 0, 0);

        uiManager.gameManager.SaveMyGame();

        uiManager.TapTutorialUI();
    }
}
