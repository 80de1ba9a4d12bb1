using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void EmptyFolderMakesNewGameAndOpensAttendance()
    {
        UnityEngine.Application.version = "1.2.3";
        Play p = Play.New();
        UnityEngine.Application.version = "1.0";
        Assert.Equal(1.2f, Play.Game.version);
        Assert.True(Runner.Run("wait") && Runner.Run("wait soon") && Runner.Run("tap UIManager")); // 예제는 잘못된 줄을 알리고 계속 읽는다
        p.Wait(5);
        Assert.Equal(10110, Play.Game.gold);
        Assert.Equal(103, Play.Game.gem);
        Assert.Equal(10000, Play.Game.ingredient);
        Assert.True(Play.Game.isTutorial);
        Assert.Single(Play.Data.factoryDataList);
        Assert.Single(Play.Data.albaDataList);
        Assert.Equal(20, Play.Data.countryDataList.Count);
        Assert.All(Play.Data.productNeedsDataListArray, needs => Assert.NotEmpty(needs));
        Assert.Contains("M00", p.Show("Factory[ 0 ]/MakeRail"));
        Assert.True(p.Get<AttendancePanel>("AttendancePanel").gameObject.activeSelf);
        Assert.Contains("goldLbl: 10,110", p.Show("UIManager"));
        p.NoException();

        // 튜토리얼 중 저장은 지워지고, 알바 급여가 GameData만 쓴다
        p.Get<GameManager>("GameManager").SaveMyGame();
        Play.Data.SaveGameData();
        p.Restart();
        Assert.Single(Play.Data.factoryDataList);
    }

    [Fact]
    public void SkippedTutorialGameIsLoadedBack()
    {
        Play p = Play.Skipped();
        Assert.True(File.Exists(Path.Combine(p.dir, "GameData")));
        var rail = p.Get<MakeRail>("Factory[ 0 ]/MakeRail");
        rail.timeLv = 2;
        Play.Data.albaDataList[0].lv = 3;
        Play.Game.gold = 777;
        p.Tap("GameManager", "SaveAndQuit");

        Play q = p.Restart();
        q.Wait(1);
        Assert.False(Play.Game.isTutorial);
        Assert.Equal(777, Play.Game.gold);
        Assert.Equal(3, Play.Data.albaDataList[0].lv);
        Assert.Equal(2, q.Get<MakeRail>("Factory[ 0 ]/MakeRail").timeLv);
        Assert.False(q.Get<TutorialPanel>("TutorialPanel").gameObject.activeSelf);
        q.NoException();
    }
}
