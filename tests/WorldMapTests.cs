using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldMapTests
{
    static Play OpenMap(int country)
    {
        Play p = Play.Skipped();
        p.Tap("UIManager", "swapTap", "TabWorldMap");
        p.Tap("MapIcon" + country, "SelectCountry");
        return p;
    }

    static List<ProductNeedsData> Needs(int country) { return Play.Data.productNeedsDataListArray[country]; }

    // Buys a truck and sends it to country 0's need for product 0 through the need's cell.
    static TransportData Export(Play p, int stock)
    {
        Play.Data.countryDataList[0].contractState = 2;
        Play.Data.warehouseData.productsArray[0] = stock;
        Play.Data.warehouseData.totalCount = stock;
        TransportData truck = Play.Data.NewTransportBoughtData(0);
        p.Tap("WorldMap", "swapTap", "WorldMap/Tab1");
        p.Wait(0.2f);
        int need = Needs(0).FindIndex(n => n.productDataIndex == 0);
        p.Tap("CountryNeedsGridItem[ " + need + " ]", "OpenAssignTransport");
        p.Tap("AssignTransport", "swapTap", "AssignTransport/Tab1");
        p.Tap("TransportAssignGridItem[ 0 ]", "AssignTransportToNeeds");
        return truck;
    }

    [Fact]
    public void SelectingCountryMarksItsIconAndShowsIt()
    {
        Play p = OpenMap(3);
        p.Wait(0.2f);
        var map = p.Get<WorldMap>("WorldMap");
        Assert.Equal(3, map.countryData.index);
        Assert.Equal(17f, map.mapIconList[3].iconSprite.transform.localPosition.y);
        Assert.Equal(7f, map.mapIconList[9].iconSprite.transform.localPosition.y);
        Assert.Contains("countryNameLbl: Brazil", p.Show("WorldMap"));
        p.NoException();
    }

    [Fact]
    public void ContractCountsDownOrFinishesForGems()
    {
        Play p = OpenMap(0);
        p.Tap("WorldMap", "ContractCountry");
        Assert.Equal(1, Play.Data.countryDataList[0].contractState);
        Assert.Equal(10110 - 1000, Play.Game.gold);
        p.Wait(33);
        Assert.Equal(2, Play.Data.countryDataList[0].contractState);
        Assert.Contains(Play.Data.noticeDataList, n => n.noticeDetail == "[USA] Contract completed");
        Assert.Contains("ach_country_0", GooglePlayManager.Instance.unlockedAchievements);

        p.Tap("MapIcon1", "SelectCountry");
        p.Tap("WorldMap", "ContractCountry");
        p.Tap("WorldMap", "DoneContract");
        Assert.Equal(2, Play.Data.countryDataList[1].contractState);
        Assert.Equal(103 - 5, Play.Game.gem);

        p.Tap("MapIcon2", "SelectCountry");
        Play.Game.gold = 0;
        p.Tap("WorldMap", "ContractCountry");
        Assert.Equal(0, Play.Data.countryDataList[2].contractState);
        Assert.Contains("Not enough Coins", p.Show("UIManager/alertObj"));
        p.NoException();
    }

    [Fact]
    public void EachNeedsCellShowsItsOwnNeedAndWorldNeedsSumThem()
    {
        Play p = OpenMap(0);
        Play.Data.countryDataList[0].contractState = 2;
        p.Tap("WorldMap", "swapTap", "WorldMap/Tab1");
        p.Wait(0.2f);
        List<ProductNeedsData> needs = Needs(0);
        for (int i = 0; i < needs.Count; i++)
            Assert.Contains("productImgSprite [" + needs[i].productDataIndex + "]", p.Show("CountryNeedsGridItem[ " + i + " ]"));
        needs.RemoveAt(0); // 수요 하나가 끝나면 목록도 하나 준다
        p.Wait(0.1f);
        Assert.Equal(needs.Count, p.Get<WorldMap>("WorldMap").Grid.MaxCellData);

        p.Tap("WorldMap", "swapTap", "WorldMap/Tab2");
        int total = Enumerable.Range(0, 20).Sum(c => Needs(c).Where(n => n.productDataIndex == 0).Sum(n => n.needsCount));
        Assert.Equal(total, p.Get<WorldNeedsGridItem>("WorldNeedsGridItem[ 0 ]").oneProductWorldTotalCount);
        p.Tap("WorldNeedsGridItem[ 0 ]", "ShowProductCountryNeeds");
        p.Wait(0.1f);
        int usa = Needs(0).Where(n => n.productDataIndex == 0).Sum(n => n.needsCount);
        Assert.Equal(usa, p.Get<ProductCountryNeedsGridItem>("ProductCountryNeedsGridItem[ 0 ]").needsCount);
        p.NoException();
    }

    [Fact]
    public void NewNeedsComeAfterTimerOrForGems()
    {
        Play p = OpenMap(0);
        CountryData usa = Play.Data.countryDataList[0];
        usa.contractState = 2;
        Needs(0).Clear();
        usa.isNewNeeds = true;
        usa.newNeedsTimer = 2;
        p.Wait(8);
        Assert.InRange(Needs(0).Count, 1, 4);
        Assert.Contains(Needs(0), n => n.productDataIndex == 0);
        Assert.Contains(Needs(0), n => Play.Data.productDataList[n.productDataIndex].procType == usa.weightType);
        Assert.Contains(Play.Data.noticeDataList, n => n.noticeDetail == "[USA] Create new demand");

        int count = Needs(0).Count;
        usa.isNewNeeds = true;
        usa.newNeedsTimer = 100;
        p.Tap("WorldMap", "DoneNewNeeds");
        Assert.Equal(103 - 11, Play.Game.gem);
        Assert.False(usa.isNewNeeds);
        Assert.True(Needs(0).Count >= count);
        p.NoException();
    }

    [Fact]
    public void ExportDeliversForGoldAndFreesTransport()
    {
        Play p = OpenMap(0);
        TransportData truck = Export(p, 30);
        int need = Needs(0).First(n => n.productDataIndex == 0).needsCount;
        Assert.True(truck.isAssinged);
        p.Tap("AssignTransport", "ClosePanel");
        p.Wait(1.5f);
        Assert.True(p.Get<GameManager>("GameManager").transportIconList[1].gameObject.activeSelf);
        p.Wait(60);
        Assert.Equal(10110 + need * 10, Play.Game.gold);
        Assert.Equal(need * 10, Play.Game.totalIncome);
        Assert.Equal(need * 10, Play.Data.countryDataList[0].exportTotal);
        Assert.Equal(30 - need, Play.Data.warehouseData.productsArray[0]);
        Assert.DoesNotContain(Needs(0), n => n.productDataIndex == 0);
        Assert.False(truck.isAssinged);
        int trips = (need + 9) / 10;
        Assert.Equal(5 - (2 * trips - 1), truck.durability);
        Assert.True(Play.Data.countryDataList[0].isNewNeeds);
        p.NoException();
    }

    [Fact]
    public void LoadingWaitsForStockAndUnassignFreesTransport()
    {
        Play p = OpenMap(0);
        TransportData truck = Export(p, 1);
        p.Wait(3);
        Assert.True(truck.isLoading);
        Assert.Equal(0, truck.volume);

        TransportData other = Play.Data.NewTransportBoughtData(0); // 다른 제품을 나르는 트럭
        other.isAssinged = true;
        other.assignedCountryData = Play.Data.countryDataList[0];
        other.assignedProductData = Play.Data.productDataList[1];
        p.Tap("AssignTransport", "swapTap", "AssignTransport/Tab0");
        p.Tap("AssignTransport", "ShowType1_assigned");
        Assert.Same(truck, Assert.Single(p.Get<AssignTransport>("AssignTransport").Grid.DataList));
        p.Tap("TransportAssignedGridItem[ 0 ]", "HideResetPosUnAssignTransport");
        Assert.False(truck.isAssinged);
        Assert.Equal(-1, Needs(0).First(n => n.productDataIndex == 0).assignedTransportDataIndex);
        Assert.Equal(-1, truck.assignedCountryData.index);
        p.NoException();
    }

    [Fact]
    public void WornOutTransportIsDestroyedWithNotice()
    {
        Play p = OpenMap(0);
        TransportData truck = Export(p, 30);
        Needs(0).First(n => n.productDataIndex == 0).needsCount = 100;
        truck.durability = 1;
        p.Wait(20);
        Assert.DoesNotContain(truck, Play.Data.transportBoughtDataList);
        Assert.Contains(Play.Data.noticeDataList, n => n.noticeDetail == "[USA] [Truck 1] Durability has been discarded at [0].");
        p.NoException();
    }

    [Fact]
    public void OneRiskAtATimePausesExportsAndEndsForGems()
    {
        Play p = OpenMap(0);
        CountryData usa = Play.Data.countryDataList[0];
        usa.contractState = 2;
        int[] reset = { usa.politicResetTime, usa.diseaseResetTime, usa.disasterResetTime };
        p.Wait(10);
        Assert.All(new[] { usa.politicResetTime, usa.diseaseResetTime, usa.disasterResetTime }.Select((t, i) => reset[i] - t), d => Assert.InRange(d, 9, 11));
        StatManagerScript.statDB.politicRatioArray[0] = 100;
        StatManagerScript.statDB.diseaseRatioArray[0] = 100;
        usa.politicResetTime = 0;
        p.Wait(1.5f);
        Assert.True(usa.isRecoveringPolitic);
        usa.diseaseResetTime = 0;
        p.Wait(2);
        Assert.False(usa.isRecoveringDisease);
        Assert.Contains(Play.Data.noticeDataList, n => n.noticeDetail.StartsWith("[USA] [Political dispute] 60(s)"));

        int time = usa.politicRecoverTime;
        p.Tap("WorldMap", "ReducePoliticsTime", "politicRecoverBtnObj");
        Assert.Equal(time - 1, usa.politicRecoverTime);
        int gem = (int)Mathf.Ceil(usa.politicRecoverTime / 10) + 1;
        p.Tap("WorldMap", "RecoverPolitic");
        Assert.False(usa.isRecoveringPolitic);
        Assert.Equal(103 - gem, Play.Game.gem);
        StatManagerScript.statDB.politicRatioArray[0] = 10;
        StatManagerScript.statDB.diseaseRatioArray[0] = 10;
        p.NoException();
    }
}
