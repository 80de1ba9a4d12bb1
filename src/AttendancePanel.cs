/*
 * Shows the attendance popup's status line and refreshes it every frame: a claim prompt once the
 * reset time has passed, otherwise the next reward time, each in Korean, Japanese or English by
 * system language. OnEnable finds the active UIManager, registers the popup and starts the refresh
 * loop, which Unity stops when the object is deactivated.
 */
using System.Collections;
using UnityEngine;

public class AttendancePanel : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and reassigned whenever one is enabled.
    /// </summary>
    public static UIManager uiManager;
    public UILabel nextRewardTimeLbl;

    private void OnEnable()
    {
        uiManager = NGUITools.FindActive<UIManager>()[0];
        uiManager.activatedPopUp = gameObject;

        StartCoroutine(InitCoroutine());
    }

    IEnumerator InitCoroutine()
    {
        // Waits one frame before the first update.
        yield return null;

        while (true)
        {
            yield return null;
            // Whole seconds since attendanceResetTime, truncated: with a reset at 09:00:00,
            // 08:59:30 gives -30 and shows the next time, while 09:00:05 gives 5 and shows the
            // prompt. Exactly zero still counts as not yet available.
            int rewardElapsedTime = (int)(UnbiasedTime.Instance.Now() - DataManager.Instance.gameData.attendanceResetTime).TotalSeconds;
            if (rewardElapsedTime>0)
            {
                string time = GetRewardTimeLlb1();
                nextRewardTimeLbl.text = time;
            }
            else
            {
                string time = GetRewardTimeLlb2();
                nextRewardTimeLbl.text = time;
            }
        }
    }

    public string GetRewardTimeLlb1()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            string time = "사장님! 오늘의 출근 보상을 받아가세요. ^^";
            return time;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            string time = "ボス！今日の出勤報酬をゲット。^^";
            return time;
        }
        else
        {
            string time = "Boss! Take your day's work compensation. ^^";
            Debug.Log("1");
            return time;
        }
    }
    /// <summary>
    /// Builds the text from the year, month, day and hour of attendanceResetTime.
    /// </summary>
    public string GetRewardTimeLlb2()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            string time = "다음 보상시간 : " + DataManager.Instance.gameData.attendanceResetTime.Year + "년 " + DataManager.Instance.gameData.attendanceResetTime.Month + "월 " + DataManager.Instance.gameData.attendanceResetTime.Day +"일 오전 " + DataManager.Instance.gameData.attendanceResetTime.Hour +"시 이후";
            return time;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            string time = "次の補償時間： " + DataManager.Instance.gameData.attendanceResetTime.Year + "年 " + DataManager.Instance.gameData.attendanceResetTime.Month + "月 " + DataManager.Instance.gameData.attendanceResetTime.Day + "日 午前 " + DataManager.Instance.gameData.attendanceResetTime.Hour + "時以降";
            return time;
        }
        else
        {
            string time = "Next reward time : " + DataManager.Instance.gameData.attendanceResetTime.Year + ". "
                + DataManager.Instance.gameData.attendanceResetTime.Month + ". " + DataManager.Instance.gameData.attendanceResetTime.Day
                + ". AM " + DataManager.Instance.gameData.attendanceResetTime.Hour + "H After";
            return time;
        }
    }
    /// <summary>
    /// Returns the main UI to its first tab and clears the active popup before hiding.
    /// </summary>
    public void ClosePanel()
    {
        uiManager.swapTap(uiManager.tapList[0]);
        uiManager.activatedPopUp = null;
        gameObject.SetActive(false);
    }
}
