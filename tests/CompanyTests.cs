using Xunit;

public class CompanyTests
{
    static Play OpenCompany()
    {
        Play p = Play.Skipped();
        p.Tap("UIManager", "swapTap", "TabManagement");
        p.Tap("Management", "swapTap", "Management/Tab2");
        return p;
    }

    static CompanyData Company { get { return Play.Data.companyData; } }

    [Fact]
    public void StocksChangeGoldAndCompanyData()
    {
        Play p = OpenCompany();
        p.Tap("Management", "IncreaseStockTotal");
        p.Tap("Management", "IncreaseStockValue");
        Assert.Equal(10110 - 1000 - 101, Play.Game.gold);
        Assert.Equal(1, Company.stockTotalLv);
        p.Tap("Management", "SellStock");
        Assert.Equal(990, Company.currentStock);
        Assert.Equal(10110 - 1101 + 900, Play.Game.gold);
        p.Tap("Management", "BuyStock");
        Assert.Equal(1000, Company.currentStock);
        p.Wait(0.1f);
        Assert.Contains("stockValueLbl: 100 > 150", p.Show("Management"));
        Assert.Contains("stockLbl: 보유주식 1000 / 1100", p.Show("Management"));

        Play.Game.gold = 5;
        p.Tap("Management", "BuyStock");
        Assert.Equal(1000, Company.currentStock);
        Assert.Contains("코인이 부족합니다", p.Show("UIManager/alertObj"));
        p.NoException();
    }

    [Fact]
    public void LoanLendsAgainstStockAndIsRepaid()
    {
        Play p = OpenCompany();
        p.Tap("Management", "LoanCoin");
        Assert.Equal(10110 + 25000, Play.Game.gold);
        Assert.Equal(1000, Company.attachingStock);
        Assert.Equal(30000, Company.attachingCoin);
        Assert.Equal(600, Company.remainLoanTime);

        Play.Game.gold = 100;
        p.Tap("Management", "PaybackLoan");
        Assert.Equal(1000, Company.attachingStock);
        Play.Game.gold = 40000;
        p.Tap("Management", "PaybackLoan");
        Assert.Equal(10000, Play.Game.gold);
        Assert.Equal(0, Company.attachingStock);
        Assert.Equal(0, Company.remainLoanTime);
        p.NoException();
    }

    [Fact]
    public void LoanCountsDownAlertsAndRepaysItself()
    {
        Play p = OpenCompany();
        p.Tap("Management", "LoanCoin");
        Company.originalLoanTime = 6;
        Company.remainLoanTime = 4;
        p.Wait(1.5f);
        Assert.True(p.Get<UIManager>("UIManager").loanPreAlertObj.activeSelf);
        Assert.Contains(Play.Data.noticeDataList, n => n.noticeDetail.StartsWith("대출금 : 30000"));
        p.Wait(4);
        Assert.Equal(10110 + 25000 - 30000, Play.Game.gold);
        Assert.Equal(0, Company.attachingStock);
        Assert.Equal(1000, Company.currentStock);
        p.NoException();
    }

    [Fact]
    public void UnpaidLoanSeizesStock()
    {
        Play p = OpenCompany();
        Company.attachingStock = 300;
        Company.attachingCoin = 99999;
        Company.remainLoanTime = 1;
        p.Wait(2.5f);
        Assert.Equal(700, Company.currentStock);
        Assert.Equal(0, Company.attachingStock);
        Assert.False(p.Get<UIManager>("UIManager").gameOverAlertObj.activeSelf);
        p.NoException();
    }

    [Fact]
    public void BankruptcyResetsAllButUpgradesResearchAndAlbas()
    {
        Play p = OpenCompany();
        p.Tap("Management", "LoanCoin");
        p.Tap("Factory[ 0 ]/MakeRail", "MakeNewFactory", "makeFactoryBtn");
        Play.Data.productDataList[3].lv = 2;
        Play.Data.transportFacilityDataList[0].isDeveloped = true;
        Play.Data.NewAlbaData(Play.Data.albaOriginalDataList[0]).factoryIndex = 1;
        Play.Data.NewNoticeData("old", 0, 0, -1);
        Play.Game.gold = 0;
        Company.remainLoanTime = 1;
        p.Wait(2.5f);
        Assert.True(p.Get<UIManager>("UIManager").gameOverAlertObj.activeSelf);
        Assert.Contains("파산하였습니다", p.Show("UIManager/gameOverAlertObj"));

        p.Tap("UIManager", "ConfirmGameOver");
        p.Wait(1);
        Assert.Equal(2, Play.Game.playCount);
        Assert.Equal(10000, Play.Game.gold);
        Assert.Single(p.Get<GameManager>("GameManager").factoryList);
        Assert.Equal(1000, Company.currentStock);
        Assert.Equal(2, Play.Data.productDataList[3].lv);
        Assert.True(Play.Data.transportFacilityDataList[0].isDeveloped);
        Assert.Equal(2, Play.Data.albaDataList.Count);
        Assert.All(Play.Data.albaDataList, a => Assert.Equal(-1, a.factoryIndex));
        Assert.All(Play.Data.productNeedsDataListArray, needs => Assert.NotEmpty(needs));
        Assert.Equal(1f, UnityEngine.Time.timeScale);
        Assert.DoesNotContain(Play.Data.noticeDataList, n => n.noticeDetail == "old");
        p.NoException();
    }

    [Fact]
    public void LoanTipShowsOnce()
    {
        Play p = Play.Skipped();
        var ui = p.Get<UIManager>("UIManager");
        p.Tap("GameManager", "ShowAssistantLoanPopup");
        Assert.True(ui.assistantLoanPanel.activeSelf);
        p.Tap("UIManager", "CloseAssistantLoanPanel");
        p.Tap("GameManager", "ShowAssistantLoanPopup");
        Assert.False(ui.assistantLoanPanel.activeSelf);
        Assert.True(Play.Game.assistantLoanTip);
    }
}
