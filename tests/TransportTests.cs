using UnityEngine;
using Xunit;

public class TransportTests
{
    static Play OpenTransport(int tab)
    {
        Play p = Play.Skipped();
        p.Tap("UIManager", "swapTap", "TabTransport");
        p.Tap("TransportPanel", "swapTap", "TransportPanel/Tab" + tab);
        return p;
    }

    [Fact]
    public void WarehouseListsStockAndDiscardsIt()
    {
        Play p = Play.Skipped();
        Play.Data.warehouseData.productsArray[0] = 5;
        Play.Data.warehouseData.totalCount = 5;
        p.Tap("UIManager", "swapTap", "TabWarehouse");
        p.Wait(0.2f);
        string shown = p.Show("WarehouseGridItem[ 0 ]");
        Assert.Contains("stockCountLbl: 5", shown);
        Assert.Contains("ratioPercentLbl: 100.00", shown);
        p.Tap("WarehouseGridItem[ 0 ]", "RemoveProductWarehouse");
        Assert.Equal(0, Play.Data.warehouseData.totalCount);
        Assert.Equal(0, ES2.Load<WarehouseData>("WarehouseData").productsArray[0]);
        p.NoException();
    }

    [Fact]
    public void BuyingCostsCoinsAddsTransportAndSaves()
    {
        Play p = OpenTransport(1);
        p.Tap("TransportBuyGridItem[ 0 ]", "BuyTransport");
        Assert.Equal(10110 - 1000, Play.Game.gold);
        Assert.Equal(2, Play.Data.transportBoughtDataList.Count);
        Assert.Equal(2, ES2.LoadList<TransportData>("TransportBoughtDataList").Count);

        Play.Game.gold = 10;
        p.Tap("TransportBuyGridItem[ 0 ]", "BuyTransport");
        Assert.Equal(2, Play.Data.transportBoughtDataList.Count);
        Assert.Contains("Not enough Coins", p.Show("UIManager/alertObj"));
        p.NoException();
    }

    [Fact]
    public void ManageListFiltersByTypeAndManagementListsThem()
    {
        Play p = OpenTransport(1);
        p.Tap("TransportBuyGridItem[ 0 ]", "BuyTransport");
        p.Tap("TransportBuyGridItem[ 5 ]", "BuyTransport");
        p.Tap("TransportPanel", "swapTap", "TransportPanel/Tab0");
        var panel = p.Get<TransportPanel>("TransportPanel");
        Assert.Equal(2, panel.Grid.DataList.Count);
        p.Tap("TransportPanel", "ShowType2_Mng");
        Assert.Equal(Enums.TRANSPORT_TYPE.DRONE, ((TransportData)Assert.Single(panel.Grid.DataList)).transportType);
        p.Tap("TransportPanel", "ShowType1_Mng");
        Assert.Equal(Enums.TRANSPORT_TYPE.TRUCK, ((TransportData)Assert.Single(panel.Grid.DataList)).transportType);

        p.Tap("TransportPanel", "ClosePanel");
        p.Tap("UIManager", "swapTap", "TabManagement");
        p.Tap("Management", "swapTap", "Management/Tab1");
        p.Wait(0.2f);
        Assert.Equal(2, p.Get<Management>("Management").transportMngGrid.GetComponentsInChildren<TransportMngGridItem>().Length);
        p.Tap("Grid/TransportMngGridItem[ 1 ]", "HideResetPosremoveTransport");
        Assert.Single(p.Get<Management>("Management").transportMngGrid.GetComponentsInChildren<TransportMngGridItem>());
        p.NoException();
    }

    [Fact]
    public void RemovingTransportDropsItAndFreesItsNeed()
    {
        Play p = OpenTransport(1);
        p.Tap("TransportBuyGridItem[ 0 ]", "BuyTransport");
        TransportData t = Play.Data.transportBoughtDataList[1];
        ProductNeedsData need = Play.Data.productNeedsDataListArray[0][0];
        t.isAssinged = true;
        t.isHaveProduct = true;
        t.assignedCountryData = Play.Data.countryDataList[0];
        t.assignedProductData = Play.Data.productDataList[need.productDataIndex];
        need.assignedTransportDataIndex = t.index;

        p.Tap("TransportPanel", "swapTap", "TransportPanel/Tab0");
        p.Tap("TransportMngGridItem[ 0 ]", "HideResetPosremoveTransport");
        Assert.DoesNotContain(t, Play.Data.transportBoughtDataList);
        Assert.Equal(-1, need.assignedTransportDataIndex);
        Assert.Single(ES2.LoadList<TransportData>("TransportBoughtDataList"));
        p.NoException();
    }

    [Fact]
    public void LabDevelopsOverTimeOrForGems()
    {
        Play p = OpenTransport(2);
        p.Wait(0.1f);
        p.Tap("TransportFacilityGridItem[ 0 ]", "DevelopeTransportFacility");
        var lab = Play.Data.transportFacilityDataList[0];
        Assert.True(lab.isDeveloping);
        Assert.Equal(10110 - 1000, Play.Game.gold);
        p.Wait(10);
        Assert.InRange(lab.remainDevelopeTime, 48, 52);

        Play.Game.gem = 0;
        p.Tap("TransportFacilityGridItem[ 0 ]", "MakeDevelopeDone");
        Assert.Contains("Not enough Gems", p.Show("UIManager/alertObj"));
        Play.Game.gem = 10;
        p.Tap("TransportFacilityGridItem[ 0 ]", "MakeDevelopeDone");
        Assert.Equal(10 - 2, Play.Game.gem);
        p.Wait(0.5f);
        Assert.True(lab.isDeveloped);
        Assert.Contains("Balloon Lab Development completed", Play.Data.noticeDataList[0].noticeDetail);
        Assert.Contains("ach_transport_0", GooglePlayManager.Instance.unlockedAchievements);

        Play.Game.gold = 10;
        p.Tap("TransportFacilityGridItem[ 1 ]", "DevelopeTransportFacility");
        Assert.False(Play.Data.transportFacilityDataList[1].isDeveloping);
        p.NoException();
    }

    [Fact]
    public void ScrollBarThumbFollowsActiveShare()
    {
        Play p = OpenTransport(1);
        p.Tap("EndlessScrollBar", "Init");
        p.Tap("TransportBuyGridItem[ 0 ]", "BuyTransport");
        p.Tap("TransportBuyGridItem[ 1 ]", "BuyTransport");
        p.Tap("TransportPanel", "swapTap", "TransportPanel/Tab0");
        p.Get<TransportPanel>("TransportPanel").Grid.Cells[1].gameObject.SetActive(false);
        p.Tap("EndlessScrollBar", "Init");
        Assert.Equal(617, p.Get<EndlessScrollBar>("EndlessScrollBar").foregroundSprite.height);
    }
}
