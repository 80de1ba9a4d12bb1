using UnityEngine;

/// <summary>
/// 구글 플레이 게임 서비스 (리더보드, 업적)
/// </summary>
public class GPGSMng : MonoBehaviour
{
    public string leaderboardId = "leaderboard_total_income";

    public void saveAndShowLeaderboard()
    {
        GooglePlayManager.Instance.SubmitScoreById(leaderboardId, DataManager.Instance.gameData.totalIncome);
        GooglePlayManager.Instance.ShowLeaderBoardById(leaderboardId);
    }

    public void ShowAchievement()
    {
        GooglePlayManager.Instance.ShowAchievementsUI();
    }
}
