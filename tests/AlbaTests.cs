using System.Linq;
using Xunit;

public class AlbaTests
{
    const string MakeRailPath = "Factory[ 0 ]/MakeRail";

    [Fact]
    public void AlbaIsPutOnRailSavedAndLoaded()
    {
        Play p = Play.Skipped().WithAlba(MakeRailPath);
        var rail = p.Get<MakeRail>(MakeRailPath);
        Assert.Equal(0, rail.albaOneIdx);
        Assert.Equal(0, rail.albaOne.data.factoryIndex);
        Assert.Equal(Enums.FACTORY_TYPE.MAKE, rail.albaOne.data.factoryType);
        Assert.Contains("assignedAlbaOneSprite [0]", p.Show(MakeRailPath));
        p.Tap("GameManager", "SaveAndQuit");

        Play q = p.Restart();
        Assert.Equal(0, q.Get<MakeRail>(MakeRailPath).albaOne.data.index);
        q.NoException();
    }

    [Fact]
    public void AlbaWorksItemsToFinishedAndIsPaid()
    {
        Play p = Play.Skipped().WithProduct().WithAlba(MakeRailPath);
        p.Wait(20);
        var rail = p.Get<MakeRail>(MakeRailPath);
        Assert.Contains(rail.ingredientList, i => i.data.isFinished);
        Assert.True(Play.Game.gold < 10110);
        Assert.True(rail.albaOne.data.fatigue < rail.albaOne.GetAlbaFatigue());
        p.NoException();
    }

    [Fact]
    public void TiredOrStressedAlbaRestsAndRecovers()
    {
        Play p = Play.Skipped().WithProduct().WithAlba(MakeRailPath);
        Alba alba = p.Get<MakeRail>(MakeRailPath).albaOne;
        alba.data.fatigue = 1;
        alba.data.stress = 1;
        p.Wait(2);
        Assert.True(alba.anim.GetBool("Idle"));
        Assert.Equal(0, alba.data.fatigue);
        p.Wait(3);
        Assert.Equal(1f, alba.sprFatigueBar.fillAmount);
        Assert.Equal(alba.GetAlbaFatigue(), alba.data.fatigue);
        p.Wait(3.5f);
        Assert.True(alba.sprStressBar.fillAmount < 0.1f);
        Assert.True(alba.data.stress > 20);
        p.NoException();
    }

    [Fact]
    public void TargetSkipsClaimedAndFinishedItems()
    {
        Play p = Play.Skipped().WithProduct().WithAlba(MakeRailPath);
        var rail = p.Get<MakeRail>(MakeRailPath);
        Alba alba = rail.albaOne;
        alba.StopAllCoroutines();
        rail.StopAllCoroutines();
        rail.ingredientList.Clear();
        Ingredient free = rail.MakeSavedIngredient(Play.Data.NewIngredientData(0, Enums.FACTORY_TYPE.MAKE, 0), 0);
        Ingredient done = rail.MakeSavedIngredient(Play.Data.NewIngredientData(1, Enums.FACTORY_TYPE.MAKE, 0), 1);
        Ingredient claimed = rail.MakeSavedIngredient(Play.Data.NewIngredientData(2, Enums.FACTORY_TYPE.MAKE, 0), 2);
        done.data.isFinished = true;
        claimed.alba = alba;
        Assert.Same(free, alba.GetTargetIngredient());
        free.alba = alba;
        Assert.Null(alba.GetTargetIngredient());
    }

    [Fact]
    public void UnpaidAlbaStrikesUntilPaid()
    {
        Play p = Play.Skipped().WithAlba(MakeRailPath);
        Alba alba = p.Get<MakeRail>(MakeRailPath).albaOne;
        alba.data.pay = 50;
        Play.Game.gold = 10;
        alba.PayAlbaCost();
        Assert.True(alba.data.isStrike);
        Assert.True(alba.strikeIconObj.activeSelf);

        Play.Game.gold = 100;
        p.Wait(1);
        Assert.False(alba.data.isStrike);
        Assert.False(alba.strikeIconObj.activeSelf);
        Assert.Equal(50, Play.Game.gold);
        Assert.Equal(0, alba.data.pay);
        p.NoException();
    }

    [Fact]
    public void HiringTakesCostMovesAlbaAndSaves()
    {
        Play p = Play.Skipped();
        p.Tap("UIManager", "swapTap", "TabAlba");
        p.Tap("AlbaPanel", "swapTap", "AlbaPanel/Tab1");
        p.Tap("AlbaHireGridItem[ 0 ]", "HireAlba");
        Assert.Equal(2, Play.Data.albaDataList.Count);
        Assert.Equal(10110 - 500, Play.Game.gold);
        Assert.DoesNotContain(Play.Data.albaOriginalDataList, a => a.index == 1);
        Assert.Equal(2, ES2.LoadList<AlbaData>("AlbaDataList").Count);

        p.Tap("AlbaPanel", "swapTap", "AlbaPanel/Tab0");
        Assert.Equal(2, p.Get<AlbaPanel>("AlbaPanel").Grid.DataList.Count);
        p.Tap("AlbaPanel", "ClosePanel");
        p.Tap("UIManager", "swapTap", "TabManagement");
        Assert.Equal(2, p.Get<Management>("Management").albaMngGrid.GetComponentsInChildren<AlbaMngGridItem>().Length);
        p.NoException();
    }

    [Fact]
    public void HiringNeedsCoinsAndFactoryLevel()
    {
        Play p = Play.Skipped();
        p.Tap("UIManager", "swapTap", "TabAlba");
        p.Tap("AlbaPanel", "swapTap", "AlbaPanel/Tab1");
        p.Tap("AlbaHireGridItem[ 3 ]", "HireAlba");
        Assert.Contains("Factory level is too low", p.Show("UIManager/alertObj"));
        Play.Game.gold = 100;
        p.Tap("AlbaHireGridItem[ 0 ]", "HireAlba");
        Assert.Contains("Not enough Coins", p.Show("UIManager/alertObj"));
        Assert.Single(Play.Data.albaDataList);
        p.NoException();
    }
}
