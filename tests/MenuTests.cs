using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuOpensContentsHomeAndCloseButtonsCloseThem()
    {
        Play p = Play.Skipped();
        var ui = p.Get<UIManager>("UIManager");
        foreach (string tab in new[] { "TabManagement", "TabAlba", "TabWorldMap", "TabTransport", "TabWarehouse", "TabSetting" })
        {
            p.Tap("UIManager", "swapTap", tab);
            GameObject content = ui.contentList[ui.tapList.FindIndex(t => t.name == tab)];
            Assert.True(content.activeSelf);
            Assert.Equal("tapOn", p.Get<UISprite>(tab).spriteName);
            p.Tap(content.name, "ClosePanel");
            Assert.False(content.activeSelf);
        }
        p.Tap("UIManager", "swapTap", "TabNotice");
        p.Tap("UIManager", "swapTap", "TabHome");
        Assert.False(ui.noticePanel.activeSelf);
        Assert.Null(ui.activatedPopUp);

        Play.Game.gold = 4321;
        p.Wait(0.1f);
        Assert.Contains("goldLbl: 4,321", p.Show("UIManager"));
        p.NoException();
    }

    [Fact]
    public void AlertsPopupsReviewAndAlertIcons()
    {
        Play p = Play.Skipped();
        var ui = p.Get<UIManager>("UIManager");
        var gm = p.Get<GameManager>("GameManager");
        ui.ShowAlert("hello");
        Assert.Contains("alertLbl: hello", p.Show("UIManager"));
        p.Wait(2.5f);
        Assert.False(ui.alertObj.activeSelf);

        ui.ShowNewPopup("news");
        Assert.Contains("newAlertDetailLbl: news", p.Show("NewAlertPanel"));
        p.Tap("NewAlertPanel", "CloseNewAlert");
        Assert.DoesNotContain(PlayerLoop.FindAll("NewAlertPanel"), g => g.activeInHierarchy);

        Play.Game.totalIncome = 6000;
        gm.CheckTotalIncomeAchievement();
        Assert.True(ui.reviewPanel.activeSelf);

        Play.Game.gold = 0;
        Play.Game.ingredient = 0;
        Play.Data.warehouseData.totalCount = 100;
        p.Wait(0.1f);
        Assert.True(gm.coinAlertIcn.activeSelf && gm.ingredientAlertIcn.activeSelf && gm.warehouseAlertIcn.activeSelf);
        p.NoException();
    }

    [Fact]
    public void NoticesListNewestFirstEmptyAndMarkRead()
    {
        Play p = Play.Skipped();
        Play.Data.NewNoticeData("old", 0, 0, -1);
        p.Tap("UIManager", "swapTap", "TabNotice");
        p.Tap("NoticePanel", "InitNoticeScrollView");
        Play.Data.NewNoticeData("new", 0, 0, -1);
        p.Get<GameManager>("GameManager").RefreshNoticeList();
        var grid = p.Get<NoticePanel>("NoticePanel").Grid;
        Assert.Equal("new", grid.Cells[0].GetComponent<NoticeGridItem>().noticeDetailLbl.text);
        Assert.Equal(2, grid.DataList.Count);

        p.Tap("NoticePanel", "OffAllIsNew");
        Assert.All(Play.Data.noticeDataList, n => Assert.False(n.isNew));
        Assert.False(grid.Cells[0].GetComponent<NoticeGridItem>().newIconObj.activeSelf);
        p.Tap("NoticePanel", "RemoveAllNoticeList");
        Assert.Empty(Play.Data.noticeDataList);
        Assert.Empty(grid.DataList);
        p.NoException();
    }

    [Fact]
    public void AttendancePaysOnceADayAndResetsAtSixTomorrow()
    {
        Play p = Play.New();
        p.Tap("TutorialPanel", "SkipTutorial");
        p.Wait(0.1f);
        p.Tap("Day1", "RewardAttendance");
        Assert.Equal(10110 + 100, Play.Game.gold);
        Assert.Equal(1, Play.Game.attendanceIndex);
        DateTime tomorrow = DateTime.Now.AddDays(1);
        Assert.Equal(new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 6, 0, 0), Play.Game.attendanceResetTime);
        Assert.Contains("newAlertDetailLbl: Coin reward : 100", p.Show("NewAlertPanel"));
        p.Tap("Day2", "RewardAttendance");
        Assert.Equal(10210, Play.Game.gold);
        p.Wait(0.1f);
        Assert.Contains("nextRewardTimeLbl: Next reward time", p.Show("AttendancePanel"));

        Play.Game.attendanceIndex = 4;
        Play.Game.attendanceResetTime = DateTime.Now.AddHours(-1);
        p.Tap("Day5", "RewardAttendance");
        Assert.Equal(103 + 10, Play.Game.gem);
        p.NoException();
    }

    [Fact]
    public void SettingsAudioLinksServicesAndCoupons()
    {
        Play p = Play.Skipped();
        var ui = p.Get<UIManager>("UIManager");
        var setting = p.Get<SettingPanel>("SettingPanel");
        p.Tap("UIManager", "swapTap", "TabSetting");
        p.Tap("SettingPanel", "MuteBGM");
        p.Tap("SettingPanel", "MuteSnd");
        Assert.True(ui.BGMaudioSource.mute && ui.uiAudioSource.mute);
        Assert.False(Play.Game.isBGM || Play.Game.isSnd);
        Assert.True(setting.bgmON.activeSelf && setting.sndON.activeSelf);
        p.Tap("SettingPanel", "UnMuteBGM");
        p.Tap("SettingPanel", "UnMuteSnd");
        Assert.False(ui.BGMaudioSource.mute || ui.uiAudioSource.mute);
        Assert.True(setting.bgmOFF.activeSelf && setting.sndOFF.activeSelf);

        p.Tap("SettingPanel", "GoCafe");
        Assert.Equal("http://cafe.naver.com/samplestudiocafe", Application.openedURLs.Last());
        p.Tap("SettingPanel", "GoLeaderboard");
        p.Tap("SettingPanel", "GoAchievement");
        Assert.Contains("Show leaderboard leaderboard_total_income", p.log);

        p.Tap("SettingPanel", "GoCoupon");
        Runner.Type("uiInputLbl", "COUPON_CODE_3");
        p.Tap("SettingPanel", "SetCoupon");
        Assert.Equal(203, Play.Game.gem);
        p.Tap("SettingPanel", "SetCoupon");
        Assert.Equal(203, Play.Game.gem);
        Assert.Contains("이미 사용된 쿠폰입니다.", p.Show("UIManager/alertObj"));
        Runner.Type("uiInputLbl", "NOPE");
        p.Tap("SettingPanel", "SetCoupon");
        Assert.Contains("일치하는 쿠폰이 없습니다", p.Show("UIManager/alertObj"));
        p.NoException();
    }

    [Fact]
    public void TutorialAdvancesSkipsAttendanceStepsAndSavesNothingWhileOn()
    {
        Play p = Play.New();
        var tutorial = p.Get<TutorialPanel>("TutorialPanel");
        p.Get<GameManager>("GameManager").SaveMyGame();
        Assert.False(File.Exists(Path.Combine(p.dir, "GameData")));

        Play.Game.attendanceResetTime = DateTime.Now.AddHours(5);
        p.Tap("UIManager", "TapTutorialUI");
        Assert.Equal(5, tutorial.tutorialStep);
        Assert.True(tutorial.tutorialList[5].activeSelf);
        tutorial.tutorialStep = 48;
        p.Tap("UIManager", "TapTutorialUI");
        Assert.False(Play.Game.isTutorial);
        Assert.True(File.Exists(Path.Combine(p.dir, "GameData")));
        p.NoException();
    }

    [Fact]
    public void AutosaveRunsFromOneMinuteEveryTenSecondsUntilFocusLost()
    {
        Play p = Play.Skipped();
        string gameData = Path.Combine(p.dir, "GameData");
        File.Delete(gameData);
        p.Wait(58);
        Assert.False(File.Exists(gameData));
        p.Wait(2);
        Assert.True(File.Exists(gameData));
        File.Delete(gameData);
        p.Wait(10);
        Assert.True(File.Exists(gameData));

        PlayerLoop.Broadcast("OnApplicationFocus", false);
        File.Delete(gameData);
        p.Wait(15);
        Assert.False(File.Exists(gameData));

        p.Tap("GameManager", "SaveAndQuit");
        Assert.True(p.Get<UIManager>("UIManager").saveResultAlert.activeSelf);
        p.Tap("ResetButton", "RemoveAllGameData");
        Assert.False(File.Exists(gameData));
        Assert.Empty(Directory.GetFiles(p.dir, "*Rail_Ingredient*"));
        Assert.Contains(p.log, l => l.StartsWith("AndroidMessage 삭제!!"));
        p.NoException();
    }

    [Fact]
    public void ProductUpgradeFinishesWithNotice()
    {
        Play p = Play.Skipped();
        ProductData product = Play.Data.productDataList[2];
        product.isUpgrading = true;
        product.remainUpgradeTime = 2;
        p.Wait(3);
        Assert.Equal(1, product.lv);
        Assert.False(product.isUpgrading);
        Assert.Contains(Play.Data.noticeDataList, n => n.noticeDetail == "Product 2 Upgrade complete");
        p.NoException();
    }

    [Fact]
    public void ServicesConnectThroughStandInsAndFpsToggles()
    {
        Play p = Play.Skipped();
        p.Wait(16);
        Assert.Equal(2, p.log.Count(l => l == "Internet Disconnected"));
        InternetReachabilityVerifier.Instance.status = InternetReachabilityVerifier.Status.NetVerified;
        p.Get<GameManager>("GameManager").ConnectInApp();
        p.Get<GameManager>("GameManager").ConnectGPGS();
        InternetReachabilityVerifier.Instance.status = InternetReachabilityVerifier.Status.Offline;
        Assert.Contains("ConnectInApp ------", p.log);
        Assert.Contains("ConnectGPGS------", p.log);

        p.Tap("GameManager", "OnFPS", "HUDFPS");
        p.Wait(1);
        Assert.True(p.Get<HUDFPS>("HUDFPS").frames > 0);
        p.Tap("GameManager", "OffFPS", "HUDFPS");
        Assert.False(p.Get<HUDFPS>("HUDFPS").enabled);

        Gizmos.drawn.Clear();
        p.Tap("EditorPath", "OnDrawGizmos");
        Assert.Equal(4, Gizmos.drawn.Count);
        p.NoException();
    }
}
