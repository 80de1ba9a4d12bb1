/*
 * Runs a management pop-up with three tabs: alba, transport and company. Alba and transport grid
 * items are cloned from a hidden prefab. Each time a tab opens, its items are hidden and then
 * re-bound by position to the matching DataManager list, and the grid sorts them by data index or
 * nameIndex. The company tab runs a coroutine that redraws the stock, value, sell, buy and loan
 * panels from companyData and the StatManagerScript tables. Its button handlers change gold and
 * companyData directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Management : MonoBehaviour
{
	public GameManager gameManager;

	public UIManager uiManager;

	public GameObject panelObj;

	[Header("스크롤 리스트 동적 이동 보정치")]
	public float trsportScrollViewFactor;

	[Header("탭 메뉴")]
	public List<UISprite> tapList;

	public List<GameObject> contentList;

	[Header("알바관리 오브젝트")]
	public UIScrollView albaMngScrollView;

	public UIPanel albaMngScrollPanel;

	public UIGrid albaMngGrid;

	public AlbaMngGridItem albaMngGridItemPrefab;

	[Header("운송기기관리 오브젝트")]
	public UIScrollView transportMngScrollView;

	public UIPanel transportMngScrollPanel;

	public UIGrid transportMngGrid;

	public TransportMngGridItem transportMngGridItemPrefab;

	[Header("회사관리 오브젝트")]
	public UILabel cashRankLbl;

	public UISprite cashRankGuageSprite;

	public UILabel stockLbl;

	public UILabel stockPercentLbl;

	public UILabel stockTotalIncreaseCostLbl;

	public GameObject stockTotalIncreaseBtn;

	public GameObject stockTotalIncreaseMaxObj;

	public UISprite stockGuageSprite;

	public UILabel stockValueLbl;

	public UILabel stockValueIncreaseCostLbl;

	public GameObject stockValueIncreaseBtn;

	public GameObject stockValueIncreaseMaxObj;

	public UILabel earnStockCoinLbl;

	public GameObject earnStockCoinBtn;

	public GameObject earnStockCoinNotEnoughObj;

	public UILabel buyStockValueLbl;

	public UILabel buyStockCostLbl;

	public GameObject buyStockBtn;

	public GameObject notEnoughTotalStockObj;

	public GameObject loanObj;

	public UILabel loanValueLbl;

	public UILabel loanAlertLbl;

	public GameObject paybackObj;

	public UILabel remainLoanTimeLbl;

	public UILabel attachingStockLbl;

	public UISprite remainLoanTimeGuageSprite;

	public UILabel paybackCoinLbl;

	/// <summary>
	/// Taken from DataManager in Awake; every company panel and handler reads and writes through
	/// it.
	/// </summary>
	public CompanyData companyData;

	[Header("주식 및 대출 팩터")]
	public float sellStockRatio;

	/// <summary>
	/// Number of shares moved by one sell or buy; it is also the minimum holding that must remain
	/// after a sale.
	/// </summary>
	public int sellStockUnitValue;

	/// <summary>
	/// Fraction of the current shares that backs a loan.
	/// </summary>
	public float loanStockRatio;

	/// <summary>
	/// Payback coins as a multiple of the loaned coins.
	/// </summary>
	public float loanPaybackCoinRatio;

	/// <summary>
	/// Fraction of the loan shares that is recorded as attachingStock.
	/// </summary>
	public float attachingStockRatio;

	/// <summary>
	/// Loan seconds per attached share; LoadLoanInfo reads remainLoanTime as seconds.
	/// </summary>
	public float loanTimeRatio;

	/// <summary>
	/// Hides the template prefab. If the grid has no active alba items, it adds one hidden item per
	/// entry in the alba table.
	/// </summary>
	private void Awake()
	{
		albaMngGridItemPrefab.gameObject.SetActive(false);
		if (albaMngGrid.GetComponentsInChildren<AlbaMngGridItem>().Length == 0)
		{
			MakeAlbaScrollView();
		}
		companyData = DataManager.Instance.companyData;
	}

	/// <summary>
	/// Runs each time the pop-up is enabled. It tops up the transport grid, opens the first tab and
	/// registers this object as the active pop-up.
	/// </summary>
	private void OnEnable()
	{
		transportMngGridItemPrefab.gameObject.SetActive(false);
		if (transportMngGrid.GetComponentsInChildren<TransportMngGridItem>(true).Length <= DataManager.Instance.transportBoughtDataList.Count)
		{
			MakeTransportScrollView();
		}
		swapTap(tapList[0]);
		uiManager.activatedPopUp = gameObject;
	}

	/// <summary>
	/// Hides all content and marks every tab off, then turns on the chosen tab. StopAllCoroutines
	/// ends any running company loop, so reopening tab 2 never stacks two loops. Tab 0 is alba, 1
	/// is transport and 2 is company.
	/// </summary>
	public void swapTap(UISprite tapSprite)
	{
		for (int i = 0; i < tapList.Count; i++)
		{
			contentList[i].SetActive(false);
			tapList[i].spriteName = "tapOff";
		}
		int index = tapList.IndexOf(tapSprite);
		tapList[index].spriteName = "tapOn";
		StopAllCoroutines();
		contentList[index].SetActive(true);
		switch (index)
		{
		case 0:
			ResetAlbaGridItems();
			InitAlbaScrollView();
			break;
		case 1:
			ResetTransportGridItems();
			InitTransportScrollView();
			break;
		case 2:
			StartCoroutine(InitCompanyCoroutine());
			break;
		}
	}

	public void MakeAlbaScrollView()
	{
		int albaArrayLength = StatManagerScript.statDB.albaArrayLength;
		for (int i = 0; i < albaArrayLength; i++)
		{
			MakeAlbaItemToGrid();
		}
	}

	public AlbaMngGridItem MakeAlbaItemToGrid()
	{
		// NGUITools.AddChild clones the prefab under the grid. The clone stays hidden until
		// SetAlbaDataToItem binds data to it, and it receives the managers it needs.
		AlbaMngGridItem gridItem = NGUITools.AddChild(albaMngGrid.gameObject, albaMngGridItemPrefab.gameObject).GetComponent<AlbaMngGridItem>();
		gridItem.gameObject.SetActive(false);
		gridItem.transform.parent = albaMngGrid.transform;
		gridItem.transform.localPosition = Vector3.zero;
		gridItem.transform.localScale = Vector3.one;
		gridItem.uiManager = uiManager;
		gridItem.gameManager = gameManager;
		return gridItem;
	}

	public AlbaMngGridItem SetAlbaDataToItem(AlbaMngGridItem gridItem, AlbaData data)
	{
		gridItem.data = data;
		gridItem.gameObject.SetActive(true);
		// The item is named after the prefab followed by its data index, for example "[ 3 ]".
		gridItem.name = albaMngGridItemPrefab.gameObject.name + "[ " + gridItem.data.index + " ]";
		gridItem.Init();
		return gridItem;
	}

	public void InitAlbaScrollView()
	{
		AlbaMngGridItem[] gridItems = albaMngGrid.GetComponentsInChildren<AlbaMngGridItem>(true);
		// Items are matched to data by position, so albaDataList must not have more entries than
		// the grid has items.
		for (int i = 0; i < DataManager.Instance.albaDataList.Count; i++)
		{
			AlbaData data = DataManager.Instance.albaDataList[i];
			AlbaMngGridItem gridItem = gridItems[i];
			SetAlbaDataToItem(gridItem, data);
		}
		// Reposition uses the custom sort, so the grid order follows data.index rather than child
		// order.
		albaMngGrid.onCustomSort = SortIndexAlbaGridItem;
		albaMngGrid.Reposition();
		albaMngScrollView.ResetPosition();
		albaMngScrollPanel.Refresh();
	}

	public int SortIndexAlbaGridItem(Transform a, Transform b)
	{
		return a.GetComponent<AlbaMngGridItem>().data.index.CompareTo(b.GetComponent<AlbaMngGridItem>().data.index);
	}

	public void ResetAlbaGridItems()
	{
		// Without includeInactive, only visible items are found; hidden ones need no change.
		AlbaMngGridItem[] gridItems = albaMngGrid.GetComponentsInChildren<AlbaMngGridItem>();
		foreach (AlbaMngGridItem albaMngGridItem in gridItems)
		{
			albaMngGridItem.gameObject.SetActive(false);
		}
	}

	public void MakeTransportScrollView()
	{
		// Creates only the shortfall. With 5 bought entries and 3 existing items, 2 are added; a
		// zero or negative difference adds none.
		int missingCount = DataManager.Instance.transportBoughtDataList.Count - transportMngGrid.GetComponentsInChildren<TransportMngGridItem>(true).Length;
		for (int i = 0; i < missingCount; i++)
		{
			MakeTransportItemToGrid();
		}
	}

	public TransportMngGridItem MakeTransportItemToGrid()
	{
		TransportMngGridItem gridItem = NGUITools.AddChild(transportMngGrid.gameObject, transportMngGridItemPrefab.gameObject).GetComponent<TransportMngGridItem>();
		gridItem.gameObject.SetActive(false);
		gridItem.transform.parent = transportMngGrid.transform;
		gridItem.transform.localPosition = Vector3.zero;
		gridItem.transform.localScale = Vector3.one;
		gridItem.uiManager = uiManager;
		gridItem.gameManager = gameManager;
		return gridItem;
	}

	public TransportMngGridItem SetTransportDataToItem(TransportMngGridItem gridItem, TransportData data, int nameIndex)
	{
		gridItem.data = data;
		// nameIndex is the entry's position in transportBoughtDataList and drives both the item
		// name and the sort.
		gridItem.nameIndex = nameIndex;
		gridItem.gameObject.SetActive(true);
		gridItem.name = transportMngGridItemPrefab.gameObject.name + "[ " + nameIndex + " ]";
		gridItem.Init();
		return gridItem;
	}

	public void InitTransportScrollView()
	{
		TransportMngGridItem[] gridItems = transportMngGrid.GetComponentsInChildren<TransportMngGridItem>(true);
		for (int i = 0; i < DataManager.Instance.transportBoughtDataList.Count; i++)
		{
			TransportData data = DataManager.Instance.transportBoughtDataList[i];
			// Entries of type NONE leave their item hidden, so position i and nameIndex still line
			// up with the data list when there are gaps.
			if (data.transportType != Enums.TRANSPORT_TYPE.NONE)
			{
				TransportMngGridItem gridItem = gridItems[i];
				SetTransportDataToItem(gridItem, data, i);
			}
		}
		transportMngGrid.onCustomSort = SortIndexTransportGridItem;
		transportMngGrid.Reposition();
		transportMngScrollView.ResetPosition();
		transportMngScrollPanel.Refresh();
	}

	public int SortIndexTransportGridItem(Transform a, Transform b)
	{
		return a.GetComponent<TransportMngGridItem>().nameIndex.CompareTo(b.GetComponent<TransportMngGridItem>().nameIndex);
	}

	public void ResetTransportGridItems()
	{
		TransportMngGridItem[] gridItems = transportMngGrid.GetComponentsInChildren<TransportMngGridItem>();
		foreach (TransportMngGridItem transportMngGridItem in gridItems)
		{
			transportMngGridItem.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Finds the item's 1-based position among the grid's children by name. It then springs the
	/// panel to cellHeight * position plus the transport offset, with strength 8. The first item is
	/// treated as the second, and a name that is not found gives one past the child count. For
	/// example, the third child with cellHeight 100 on the transport grid with factor 20 targets Y
	/// 320.
	/// </summary>
	public void MoveScrollToTarget(Transform gridItem, UIGrid grid, UIPanel panel)
	{
		List<Transform> childList = grid.GetChildList();
		int order = 1;
		foreach (Transform child in childList)
		{
			if (child.name == gridItem.name)
			{
				break;
			}
			order++;
		}
		if (order == 1)
		{
			order = 2;
		}
		float factor = 0f;
		if (grid == transportMngGrid)
		{
			factor = trsportScrollViewFactor;
		}
		float targetY = grid.cellHeight * order + factor;
		SpringPanel.Begin(panel.gameObject, new Vector3(0f, targetY, 0f), 8f);
	}

	/// <summary>
	/// Each loop iteration spans two frames, so the panels redraw every other frame. The loop ends
	/// through StopAllCoroutines in swapTap or when the object is deactivated.
	/// </summary>
	public IEnumerator InitCompanyCoroutine()
	{
		yield return null;
		while (true)
		{
			yield return null;
			LoadCompanyCashRank();
			LoadStockRatioInfo();
			LoadStockValueInfo();
			LoadSellStockInfo();
			LoadBuyStockInfo();
			LoadLoanInfo();
			yield return null;
		}
	}

	public void LoadCompanyCashRank()
	{
		cashRankLbl.text = "1";
		cashRankGuageSprite.fillAmount = 1f;
	}

	/// <summary>
	/// Share ratio is current shares over the total for stockTotalLv; for example, 25 of 100 shows
	/// 25% and a quarter gauge. The raise button gives way to the max marker at the last company
	/// level.
	/// </summary>
	public void LoadStockRatioInfo()
	{
		int currentStock = companyData.currentStock;
		int stockTotal = StatManagerScript.statDB.GetStockTotal(companyData.stockTotalLv);
		stockLbl.text = "보유주식 " + currentStock + " / " + stockTotal;
		float stockRatio = (float)currentStock / stockTotal;
		stockPercentLbl.text = "지분율 " + stockRatio * 100f + "%";
		stockGuageSprite.fillAmount = stockRatio;
		stockTotalIncreaseCostLbl.text = StatManagerScript.statDB.GetStockTotalIncreaseCost(companyData.stockTotalLv).ToString();
		if (companyData.stockTotalLv < StatManagerScript.statDB.companyLength - 1)
		{
			stockTotalIncreaseBtn.SetActive(true);
			stockTotalIncreaseMaxObj.SetActive(false);
		}
		else
		{
			stockTotalIncreaseBtn.SetActive(false);
			stockTotalIncreaseMaxObj.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the current value next to the next level's value, with the same last-level button rule
	/// as the stock total.
	/// </summary>
	public void LoadStockValueInfo()
	{
		int stockValue = StatManagerScript.statDB.GetStockValue(companyData.stockValueLv);
		int nextStockValue = StatManagerScript.statDB.GetStockValue(companyData.stockValueLv + 1);
		stockValueLbl.text = stockValue + " > " + nextStockValue;
		stockValueIncreaseCostLbl.text = StatManagerScript.statDB.GetStockValueIncreaseCost(companyData.stockValueLv).ToString();
		if (companyData.stockValueLv < StatManagerScript.statDB.companyLength - 1)
		{
			stockValueIncreaseBtn.SetActive(true);
			stockValueIncreaseMaxObj.SetActive(false);
		}
		else
		{
			stockValueIncreaseBtn.SetActive(false);
			stockValueIncreaseMaxObj.SetActive(true);
		}
	}

	/// <summary>
	/// Sale coins are unit * value * sellStockRatio, truncated; for example, 10 shares at value 50
	/// with ratio 0.8 give 400. Selling is offered only when at least one share would remain,
	/// matching the check in SellStock.
	/// </summary>
	public void LoadSellStockInfo()
	{
		int sellStockCoin = (int)(sellStockUnitValue * StatManagerScript.statDB.GetStockValue(companyData.stockValueLv) * sellStockRatio);
		earnStockCoinLbl.text = "주식팔기 : " + sellStockCoin + " 코인 획득";
		if (companyData.currentStock <= sellStockUnitValue)
		{
			earnStockCoinBtn.SetActive(false);
			earnStockCoinNotEnoughObj.SetActive(true);
		}
		else
		{
			earnStockCoinBtn.SetActive(true);
			earnStockCoinNotEnoughObj.SetActive(false);
		}
	}

	/// <summary>
	/// Buying costs value * unit with no ratio. It is blocked when the purchase would take the
	/// holding above the stock total for stockTotalLv.
	/// </summary>
	public void LoadBuyStockInfo()
	{
		buyStockValueLbl.text = "주식사기 : " + sellStockUnitValue + "주 구입";
		int buyStockCost = StatManagerScript.statDB.GetStockValue(companyData.stockValueLv) * sellStockUnitValue;
		buyStockCostLbl.text = buyStockCost.ToString();
		int stockAfterBuy = companyData.currentStock + sellStockUnitValue;
		int stockTotal = StatManagerScript.statDB.GetStockTotal(companyData.stockTotalLv);
		if (stockAfterBuy > stockTotal)
		{
			buyStockBtn.SetActive(false);
			notEnoughTotalStockObj.SetActive(true);
		}
		else
		{
			buyStockBtn.SetActive(true);
			notEnoughTotalStockObj.SetActive(false);
		}
	}

	/// <summary>
	/// A positive remainLoanTime shows the repayment view: days and h:m:s, so 90061 seconds reads
	/// 01일 01:01:01, plus the seized shares and the payback cost. Otherwise it previews a new loan
	/// with the same formulas as LoanCoin.
	/// </summary>
	public void LoadLoanInfo()
	{
		if (companyData.remainLoanTime > 0)
		{
			loanObj.SetActive(false);
			paybackObj.SetActive(true);
			System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(companyData.remainLoanTime);
			string remainLoanTimeStr = string.Format("{0:D2}일 {1:D2}:{2:D2}:{3:D2}", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			remainLoanTimeLbl.text = "남은 대출 시간 " + remainLoanTimeStr;
			attachingStockLbl.text = "미납시 주식 " + companyData.attachingStock + "주 압류";
			remainLoanTimeGuageSprite.fillAmount = (float)companyData.remainLoanTime / companyData.originalLoanTime;
			paybackCoinLbl.text = companyData.attachingCoin.ToString();
			return;
		}
		loanObj.SetActive(true);
		paybackObj.SetActive(false);
		int loanStock = (int)(companyData.currentStock * loanStockRatio);
		int loanCoin = loanStock * StatManagerScript.statDB.GetStockValue(companyData.stockValueLv);
		loanValueLbl.text = loanCoin.ToString();
		int attachingStock = (int)(loanStock * attachingStockRatio);
		loanAlertLbl.text = "미납시 주식 " + attachingStock + "주 압류";
	}

	public void IncreaseStockTotal()
	{
		// The button is hidden at the last level by LoadStockRatioInfo; otherwise gold must cover
		// the cost or an alert is shown.
		int stockTotalIncreaseCost = StatManagerScript.statDB.GetStockTotalIncreaseCost(companyData.stockTotalLv);
		if (DataManager.Instance.IsEnoughCoin(stockTotalIncreaseCost))
		{
			DataManager.Instance.gameData.gold -= stockTotalIncreaseCost;
			companyData.stockTotalLv++;
		}
		else
		{
			uiManager.ShowAlert("코인이 부족합니다");
		}
	}

	public void IncreaseStockValue()
	{
		int stockValueIncreaseCost = StatManagerScript.statDB.GetStockValueIncreaseCost(companyData.stockValueLv);
		if (DataManager.Instance.IsEnoughCoin(stockValueIncreaseCost))
		{
			DataManager.Instance.gameData.gold -= stockValueIncreaseCost;
			companyData.stockValueLv++;
		}
		else
		{
			uiManager.ShowAlert("코인이 부족합니다");
		}
	}

	public void SellStock()
	{
		// Requires at least one share to remain after the sale; otherwise it returns silently
		// without an alert.
		if (companyData.currentStock - sellStockUnitValue > 0)
		{
			int sellStockCoin = (int)(sellStockUnitValue * StatManagerScript.statDB.GetStockValue(companyData.stockValueLv) * sellStockRatio);
			DataManager.Instance.gameData.gold += sellStockCoin;
			companyData.currentStock -= sellStockUnitValue;
		}
	}

	public void BuyStock()
	{
		// Uses the same cost formula that LoadBuyStockInfo displays.
		int buyStockCost = StatManagerScript.statDB.GetStockValue(companyData.stockValueLv) * sellStockUnitValue;
		if (DataManager.Instance.IsEnoughCoin(buyStockCost))
		{
			DataManager.Instance.gameData.gold -= buyStockCost;
			companyData.currentStock += sellStockUnitValue;
		}
		else
		{
			uiManager.ShowAlert("코인이 부족합니다");
		}
	}

	/// <summary>
	/// For example, 100 shares at loanStockRatio 0.3 back 30 shares, and at value 50 that yields
	/// 1500 coins. With attachingStockRatio 0.5 that records 15 shares, with payback ratio 1.2 it
	/// records 1800 coins, and with loanTimeRatio 3600 it sets 54000 seconds. Shares are only
	/// recorded, not deducted. originalLoanTime keeps the starting time for the gauge.
	/// </summary>
	public void LoanCoin()
	{
		int loanStock = (int)(companyData.currentStock * loanStockRatio);
		int loanCoin = loanStock * StatManagerScript.statDB.GetStockValue(companyData.stockValueLv);
		DataManager.Instance.gameData.gold += loanCoin;
		int attachingStock = (int)(loanStock * attachingStockRatio);
		companyData.attachingStock = attachingStock;
		companyData.attachingCoin = (int)(loanCoin * loanPaybackCoinRatio);
		companyData.remainLoanTime = (int)(attachingStock * loanTimeRatio);
		companyData.originalLoanTime = companyData.remainLoanTime;
	}

	/// <summary>
	/// Setting remainLoanTime to 0 is what switches LoadLoanInfo back to the new-loan view.
	/// </summary>
	public void PaybackLoan()
	{
		int attachingCoin = companyData.attachingCoin;
		if (DataManager.Instance.IsEnoughCoin(attachingCoin))
		{
			DataManager.Instance.gameData.gold -= attachingCoin;
			companyData.originalLoanTime = 0;
			companyData.remainLoanTime = 0;
			companyData.attachingStock = 0;
			companyData.attachingCoin = 0;
		}
		else
		{
			uiManager.ShowAlert("코인이 부족합니다");
		}
	}

	/// <summary>
	/// Switches the UIManager's own tab bar back to its first tab, clears the active pop-up and
	/// hides the panel.
	/// </summary>
	public void ClosePanel()
	{
		uiManager.swapTap(uiManager.tapList[0]);
		uiManager.activatedPopUp = null;
		panelObj.SetActive(false);
	}
}
