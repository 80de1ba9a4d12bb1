using System.Linq;
using UnityEngine;
using Xunit;

public class RailTests
{
    static MakeRail Make(Play p) { return p.Get<MakeRail>("Factory[ 0 ]/MakeRail"); }
    static PackRail Pack(Play p) { return p.Get<PackRail>("Factory[ 0 ]/PackRail"); }

    [Fact]
    public void ProductIsAssignedToBothRailsAndReplacedOneReturnsToList()
    {
        Play p = Play.Skipped();
        p.Tap("Factory[ 0 ]/MakeRail", "OpenAssignProduct");
        p.Tap("ProductGridItem[ 0 ]", "HideAndAssignProduct");
        Assert.Equal(0, Make(p).assignedProductNumber);
        Assert.Equal(0, Pack(p).assignedProductNumber);
        var grid = p.Get<FactoryInfo>("FactoryInfo").Grid;
        Assert.DoesNotContain(grid.DataList, d => ((ProductData)d).index == 0);

        p.Tap("ProductGridItem[ 0 ]", "HideAndReplaceProduct");
        Assert.Equal(1, Make(p).assignedProductNumber);
        Assert.Equal(1, Pack(p).assignedProductNumber);
        Assert.Contains(grid.DataList, d => ((ProductData)d).index == 0);
        var loops = typeof(MonoBehaviour).GetField("coroutines", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.All(grid.Cells, c => Assert.Single((System.Collections.IList)loops.GetValue(c))); // 셀마다 갱신 루프 하나
        Assert.Contains("productImgSprite [1]", p.Show("Factory[ 0 ]/MakeRail"));
        p.NoException();
    }

    [Fact]
    public void MakeRailTakesIngredientsAndMovesItemsOneSlotACycle()
    {
        Play p = Play.Skipped().WithProduct();
        p.Wait(1.5f);
        Assert.Equal(10000 - 10, Play.Game.ingredient);
        Assert.Single(Make(p).ingredientList);
        p.Wait(6);
        Assert.Equal(1, Make(p).ingredientList.Max(i => i.data.index));
        Assert.Equal(10000 - 20, Play.Game.ingredient);

        int time = Make(p).currentTime;
        p.Tap("Factory[ 0 ]/MakeRail", "CallReduceTimer", "timerObj");
        Assert.Equal(time + 1, Make(p).currentTime);
        p.NoException();
    }

    [Fact]
    public void PastLastSlotJoinsEndStackAndUnfinishedLastSlotSoundsSiren()
    {
        Play p = Play.Skipped().WithProduct();
        MakeRail rail = Make(p);
        Pack(p).assignedProductNumber = -1;
        p.Wait(1.5f);
        Ingredient item = rail.ingredientList[0];
        item.data.index = 6;
        p.Wait(2);
        Assert.True(rail.sirenAnim.enabled);
        Assert.Contains(item, rail.ingredientList);

        item.data.makeCount = 10;
        item.IngredientUpdate();
        Assert.True(item.data.isFinished);
        p.Wait(8);
        Assert.Contains(item, rail.ingredientEndList);
        Assert.False(rail.sirenAnim.enabled);
        Assert.Equal("1", rail.finishProcLbl.text);
        p.NoException();
    }

    [Fact]
    public void FullEndStackSoundsSiren()
    {
        Play p = Play.Skipped().WithProduct();
        MakeRail rail = Make(p);
        for (int i = 0; i < 10; i++) rail.MakeSavedIngredientEnd(Play.Data.NewIngredientData(7, Enums.FACTORY_TYPE.MAKE, 0));
        Pack(p).assignedProductNumber = -1;
        p.Wait(1);
        Assert.True(rail.sirenAnim.enabled);
        Assert.Equal("siren1", rail.siren.spriteName);
        p.NoException();
    }

    [Fact]
    public void PackRailPacksFinishedItemsIntoWarehouse()
    {
        Play p = Play.Skipped().WithProduct();
        Ingredient made = Make(p).MakeSavedIngredientEnd(Play.Data.NewIngredientData(7, Enums.FACTORY_TYPE.MAKE, 0));
        made.data.isFinished = true;
        p.Wait(2);
        Assert.Contains(made, Pack(p).ingredientList);
        made.data.makeCount = 10;
        made.PackUpdate();
        p.Wait(20);
        Assert.Equal(1, Play.Data.warehouseData.productsArray[0]);
        Assert.Equal(1, Play.Data.warehouseData.totalCount);
        p.NoException();
    }

    [Fact]
    public void UpgradesTakeTheirCostAndFailWithoutCoins()
    {
        Play p = Play.Skipped();
        MakeRail rail = Make(p);
        int gold = Play.Game.gold;
        foreach (string up in new[] { "UpgradeRailLv", "UpgradeRailTime", "UpgradeRailClickCount", "UpgradeRailVolume", "UpgradeRailAlbaSpeed", "UpgradeRailAlbaFatigue", "UpgradeRailAlbaStress" })
            p.Tap("Factory[ 0 ]/MakeRail", up, "timerObj");
        Assert.Equal(gold - 500 - 300 - 200 - 300 - 200 - 200 - 200, Play.Game.gold);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { rail.factoryLv, rail.timeLv, rail.clickLv, rail.volumeLv, rail.speedLv, rail.fatigueLv, rail.stressLv });
        Assert.Equal(1, Pack(p).factoryLv);

        Play.Game.gold = 10;
        p.Tap("Factory[ 0 ]/MakeRail", "UpgradeRailTime", "timerObj");
        Assert.Equal(1, rail.timeLv);
        Assert.Equal(10, Play.Game.gold);
        Assert.Contains("alertLbl: Not enough Coins", p.Show("UIManager"));
        p.NoException();
    }

    [Fact]
    public void NewFactoryIsBuiltAndSaved()
    {
        Play p = Play.Skipped();
        p.Tap("Factory[ 0 ]/MakeRail", "MakeNewFactory", "makeFactoryBtn");
        p.Wait(1);
        Assert.Equal(10110 - 5000, Play.Game.gold);
        Assert.Contains("M01", p.Show("Factory[ 1 ]/MakeRail"));
        Assert.Equal(2, p.Restart().Get<GameManager>("GameManager").factoryList.Count);
    }

    [Fact]
    public void SwipesAndRailButtonsMoveTheView()
    {
        Play p = Play.Skipped();
        Transform view = p.Get<UIManager>("UIManager").railViewTrans;
        Runner.Swipe(true);
        p.Wait(1);
        Assert.Equal(-720f, view.localPosition.x);
        Runner.Swipe(false);
        p.Wait(1);
        Assert.Equal(0f, view.localPosition.x);
        p.Tap("Factory[ 0 ]/MakeRail", "MoveToPackRail");
        p.Wait(1);
        Assert.Equal(-720f, view.localPosition.x);
        p.NoException();
    }

    [Fact]
    public void RailLevelsProductAndItemsComeBackOnLoad()
    {
        Play p = Play.Skipped().WithProduct();
        p.Wait(6);
        Make(p).MakeSavedIngredientEnd(Play.Data.NewIngredientData(7, Enums.FACTORY_TYPE.MAKE, 0));
        Make(p).volumeLv = 2;
        int items = Make(p).ingredientList.Count;
        p.Tap("GameManager", "SaveAndQuit");

        Play q = p.Restart();
        Assert.Equal(0, Make(q).assignedProductNumber);
        Assert.Equal(2, Make(q).volumeLv);
        Assert.Equal(items, Make(q).ingredientList.Count);
        Assert.Single(Make(q).ingredientEndList);
        q.NoException();

        Make(q).ingredientEndList[0].data.isFinished = true;
        q.Wait(2);
        q.Tap("GameManager", "SaveAndQuit");
        Assert.Empty(Make(q.Restart()).ingredientEndList);
    }
}
