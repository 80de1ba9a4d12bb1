/*
 * Runs a three-tab world map popup. The first tab shows the selected country's exports, contract
 * state and political, disease and disaster timers. The second lists that country's product needs
 * in a reusable grid. The third shows world demand per product and each country's demand for one
 * chosen product. All views read the shared countryData field together with DataManager.Instance
 * lists and StatManagerScript.statDB. swapTap stops every running coroutine and starts the refresh
 * loops for the chosen tab. The gem and coin handlers change the game data and then call
 * gameManager.SaveMyGame, whether or not the purchase went through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SA.Common.Pattern;

public class WorldMap : MonoBehaviour {
	// 스크립트 참조
	public UIManager uiManager;
	public GameManager gameManager;
	public GameObject panelObj;
	public AssignTransport assignTransportPanelObj;

	/// <summary>
	/// Indexed by country position in DataManager.Instance.countryDataList. DrawLine only ever
	/// switches entries on.
	/// </summary>
	public List<GameObject> mapLinesList;

	/// <summary>
	/// Indexed by Enums.COUNTRY_TYPE cast to int, as Awake does for KOREA.
	/// </summary>
	public List<MapIcon> mapIconList;
	/// <summary>
	/// The currently selected country. Every Load, Recover, Contract and Reduce method reads it,
	/// and the coroutines for tabs 0 and 1 idle while it is null.
	/// </summary>
	public CountryData countryData;

	/// <summary>
	/// These localized strings are filled by SetMuliLang in Awake, before any handler can show
	/// them.
	/// </summary>
	string strNotEnoughCoin;
	string strNotEnoughGem;

	string strAc1b;
	string strAc20b;
	string strRenewNeed;
	string strNotNego;
	string strNotContract;
	string strNegoTime;
	string strNegoing;
	string strContractDone;
	string strContractDoneDetail;
	string strRecoverTime;
	string strStopTime;

	[Header ("수요 갱신 오브젝트")]
	public GameObject newNeedsInfoObj;
	public GameObject newNeedsInfoDoneObj;
	public UILabel newNeedsGemCostLbl;
	public UILabel newNeedsTimerLbl;

	[Header ("지도 운송기기 오브젝트")]
	public MapIcon startCountry;
	public GameObject transportIconParentObj;

	[Header ("탭 메뉴")]
	public List<UISprite> tapList;
	public List<GameObject> contentList;

	[Header ("맵 스크롤 오브젝트")]
	public UIScrollView mapScrollView;
	public UIPanel mapScrollPanel;
	public UIGrid mapGrid;
	public GameObject mapObj;

	[Header ("국가정보 오브젝트")]
	public UISprite flagSprite;
	public UILabel countryNameLbl;
	public UILabel distanceLbl;
	public UISprite exportBar;
	public UILabel exportLbl;
	public UILabel totalIncomeLbl;

	[Header ("국가계약 오브젝트")]
	public UILabel contractStateLbl;
	public UILabel contractTimeLbl;
	public UILabel contractCostLbl;
	public UILabel contractGemLbl;
	public UISprite contractGuageSpr;
	public GameObject contractBtnObj;
	public GameObject contractGemBtnObj;
	public GameObject contractDoneBtnObj;

	[Header ("정치 오브젝트")]
	public GameObject politicTimerObj;
	public GameObject politicRecoverBtnObj;
	public UILabel politicPercentLbl;
	public UILabel politicAlertLbl;
	public UILabel politicTimerLbl;
	public UISprite politicTimerGuageSprite;
	public UILabel politicRecoverGemCostLbl;
	public UISprite politicRecoverGuageSprite;

	[Header ("전염병 오브젝트")]
	public GameObject diseaseTimerObj;
	public GameObject diseaseRecoverBtnObj;
	public UILabel diseasePercentLbl;
	public UILabel diseaseAlertLbl;
	public UILabel diseaseTimerLbl;
	public UISprite diseaseTimerGuageSprite;
	public UILabel diseaseRecoverGemCostLbl;
	public UISprite diseaseRecoverGuageSprite;

	[Header ("자연재해 오브젝트")]
	public GameObject disasterTimerObj;
	public GameObject disasterRecoverBtnObj;
	public UILabel disasterPercentLbl;
	public UILabel disasterAlertLbl;
	public UILabel disasterTimerLbl;
	public UISprite disasterTimerGuageSprite;
	public UILabel disasterRecoverGemCostLbl;
	public UISprite disasterRecoverGuageSprite;

	[Header ("운송기기 배치버튼 오브젝트")]
	public UILabel assignedTransportCountLbl;

	[Header ("국가수요 스크롤뷰 오브젝트")]
	public UIReuseScrollView countryNeedsScrollView;

	public UILabel needsCountLbl;

	[Header ("무한스크롤")]
	private UIReuseGrid grid;

	[Header ("세계수요 스크롤뷰 오브젝트")]
	public UIScrollView worldNeedsScrollView;
	public UIPanel worldNeedsScrollPanel;
	public UIGrid worldNeedsGrid;
	public WorldNeedsGridItem worldNeedsGridItemPrefab;

	// 무한스크롤용
	public UIReuseGrid Grid {
		get {
			return grid;
		}
	}

	[Header ("세계수요 제품별 국가 스크롤뷰 오브젝트")]
	public UIScrollView productCountryNeedsScrollView;
	public UIPanel productCountryNeedsScrollPanel;
	public UIGrid productCountryNeedsGrid;
	public ProductCountryNeedsGridItem productCountryNeedsGridItemPrefab;

	public GameObject productCountryNeedsNoticeObj;

	void Awake ()
	{
		SetMuliLang ();

		// The panel position and its clipOffset are shifted by opposite amounts, as NGUI scrolling
		// does. This sets a starting scroll offset while the clip window stays in the same place.
		mapScrollPanel.transform.localPosition = new Vector3 (60f, -71f, 0);
		mapScrollPanel.clipOffset = new Vector2 (-60, 71);

		// Selects the KOREA icon at startup, so a country is picked before the first tab opens.
		mapIconList [(int)Enums.COUNTRY_TYPE.KOREA].SelectCountry ();

		// 세계수요 Grid 초기화
		worldNeedsGridItemPrefab.gameObject.SetActive (false);
		// The default lookup counts only active items. The prefab is deactivated first, so items
		// are built once, and only when none are active.
		if (worldNeedsGrid.GetComponentsInChildren<WorldNeedsGridItem> ().Length == 0)
			MakeWorldNeedsScrollView ();

		// 세계수요 제품별 국가 Grid 초기화
		productCountryNeedsGridItemPrefab.gameObject.SetActive (false);
		if (productCountryNeedsGrid.GetComponentsInChildren<ProductCountryNeedsGridItem> ().Length == 0)
			MakeProductCountryNeedsScrollView ();
	}

	void OnEnable ()
	{
		// Reopening the popup always returns to the first tab, which restarts its coroutines.
		swapTap (tapList [0]);

		// 3D Touch
		uiManager.activatedPopUp = this.gameObject;
	}

	void Start()
	{
		// The notice stays visible until SetProductCountryNeeds hides it when a product is chosen.
		productCountryNeedsNoticeObj.SetActive (true);
	}

	public void SetMuliLang ()
	{
		// Picks Korean, then Japanese, and falls back to English for every other system language.
		if (Application.systemLanguage == SystemLanguage.Korean) {
			strNotEnoughCoin = "코인이 부족합니다";
			strNotEnoughGem = "보석이 부족합니다";

			strAc1b = "1억 수출업적달성";
			strAc20b = "20억 수출업적 달성!!";
			strRenewNeed = "수요갱신 ";
			strNotNego = "미협상";
			strNotContract = "미계약";
			strNegoTime = "협상소요시간 ";
			strNegoing = "협상중";
			strContractDone = "계약완료";
			strContractDoneDetail = "계약이 완료되어 수출이 가능합니다";
			strRecoverTime = "남은회복시간 : ";
			strStopTime = "발생시 판매중지 시간(s) ";
				
		} else if (Application.systemLanguage == SystemLanguage.Japanese) {
			strNotEnoughCoin = "コインが不足します";
			strNotEnoughGem = "宝石が不足します";

			strAc1b = "1億輸出業績を達成";
			strAc20b = "20億の輸出業績を達成！";
			strRenewNeed = "需要更新 ";
			strNotNego = "交渉必要";
			strNotContract = "契約必要";
			strNegoTime = "交渉所要時間 ";
			strNegoing = "交渉中";
			strContractDone = "契約完了";
			strContractDoneDetail = "契約が完了してエクスポートが可能です";
			strRecoverTime = "残り回復時間 : ";
			strStopTime = "発生時販売中止時間(s) ";

		} else {
			strNotEnoughCoin = "Not enough Coins";
			strNotEnoughGem = "Not enough Gems";

			strAc1b = "Export 100 Million Achievements";
			strAc20b = "Achieving Exports 2 Billion Achievement!";
			strRenewNeed = "Updates ";
			strNotNego = "Negotiation Required ";
			strNotContract = "Contract Required";
			strNegoTime = "Negotiation Time ";
			strNegoing = "Negotiating";
			strContractDone = "Contract Done";
			strContractDoneDetail = "The Contract Is Complete.Export Is Possible.";
			strRecoverTime = "Remaining Recovery Time";
			strStopTime = "Stop Selling Time(s) ";
		}
	}

	public void swapTap (UISprite tapSprite)
	{
		uiManager.BtnPlaySound ();

		// 모든 탭메뉴를 비활성화
		for (int i = 0; i < tapList.Count; i++) {
			contentList [i].SetActive (false);
			tapList [i].spriteName = "tapOff";
		}

		// 선택한 탭메뉴를 활성화
		int tapIndex = tapList.IndexOf (tapSprite);
		tapList [tapIndex].spriteName = "tapOn";
			
		// Stops the previous tab's endless loops. The per-frame country refresh is started again
		// for every tab, so exactly one copy of it runs.
		StopAllCoroutines ();
		StartCoroutine (ShowCountryDefaultInfo ());

		contentList [tapIndex].SetActive (true);
			
		switch (tapIndex) {

		case 0:
			ResetTransportIcons ();
			StartCoroutine (CountryInfoCoroutine ());
			break;

		case 1:
			uiManager.TapTutorialUI ();
			// The reuse grid is looked up on each visit to this tab, and the stored field is then
			// exposed through Grid.
			grid = countryNeedsScrollView.GetComponentInChildren<UIReuseGrid> ();
			// Clears the rows left from an earlier visit before CountryNeedsInfoCoroutine rebuilds
			// them for the current country.
			EV_RemoveAll ();
			StartCoroutine (CountryNeedsInfoCoroutine ());
			break;

		case 2:
			uiManager.TapTutorialUI ();
			// Hides all world-need items, then refills them by product and starts the per-frame
			// re-sort of the per-country list.
			ResetWorldNeedsGridItems ();
			InitWorldNeedsScrollView ();
			StartCoroutine (ProductCountryNeedsSortCoroutine ());
			break;

		default:
			break;
		}
	}

	// 기본 국가 정보 보여주기
	public IEnumerator ShowCountryDefaultInfo ()
	{
		// Waits one frame before the first refresh, then refreshes the shared labels once per
		// frame until stopped.
		yield return null;

		while (true) {

			LoadCountryInfo ();
			yield return null;
		}
	}


	// 국가정보 코루틴
	public IEnumerator CountryInfoCoroutine ()
	{
		// Transport icons are placed once per visit to tab 0. Lines, politics, disease and
		// disaster are then refreshed every second frame, since each pass yields twice.
		yield return null;
		ShowTransportIcon ();

		while (true) {
			if (countryData == null) {

				yield return null;

			} else {
				yield return null;
			
				DrawLine ();

				LoadPoliticInfo ();
				LoadDiseaseInfo ();
				LoadDisasterInfo ();

				yield return null;
			}
		}
	}

	// 기존 운송기기 아이콘 끄기
	public void ResetTransportIcons ()
	{
		// Only active icons are found and hidden, so icons that are already inactive are skipped.
		TransportMoveOnPathScript[] transportList = transportIconParentObj.GetComponentsInChildren<TransportMoveOnPathScript> ();

		foreach (TransportMoveOnPathScript item in transportList) {
			item.gameObject.SetActive (false);
		}
	}

	// 운송기기 아이콘 움직이게 하기
	public void ShowTransportIcon ()
	{
		// gameManager.transportIconList is read in parallel with the bought transports, so it
		// needs at least as many icons as there are bought transports.
		for (int i = 0; i < DataManager.Instance.transportBoughtDataList.Count; i++) {
			TransportData transportData = DataManager.Instance.transportBoughtDataList [i];
			TransportMoveOnPathScript transportMoveScript = gameManager.transportIconList [i];

			// An assigned transport gets this map and its data before Init runs. An unassigned one
			// stays hidden.
			if (transportData.isAssinged) {

				transportMoveScript.worldMapObj = this;
				transportMoveScript.assignedTransportData = transportData;

				transportMoveScript.gameObject.SetActive (true);
				transportMoveScript.Init ();
			} else {
				transportMoveScript.gameObject.SetActive (false);
			}
		}
	}

	// 수요 갱신하기
	public void DoneNewNeeds ()
	{
		// The gem cost is ceil(timer / 10) + 1. For example, 40 seconds left costs 5 gems and 0
		// seconds costs 1. LoadCountryInfo shows the same figure.
		int costGem = (int)(Mathf.Ceil (countryData.newNeedsTimer / 10) + 1);

		if (DataManager.Instance.IsEnoughGem (costGem)) {

			uiManager.BtnPlaySound ();

			// Minus gems
			DataManager.Instance.gameData.gem -= costGem;

			gameManager.MakeNewProductNeeds (countryData);

		} else {
			uiManager.ShowAlert (strNotEnoughGem);
		}

		// Saves after both success and failure.
		gameManager.SaveMyGame ();
	}

	// 국가 정보 보여주기
	public void LoadCountryInfo ()
	{
		// The flag sprite is named after the country index.
		flagSprite.spriteName = countryData.index.ToString ();
		countryNameLbl.text = StatManagerScript.statDB.GetCountrytName (countryData.index);
		distanceLbl.text = string.Format ("{0:n0}", StatManagerScript.statDB.GetCountryDistance (countryData.index)) + "km";

		// Below billionNum / 20 (integer division) the exact export total is shown with thousand
		// separators. At or above it, the achievement text replaces the number.
		if (DataManager.Instance.countryDataList [countryData.index].exportTotal < (int)gameManager.billionNum / 20)
			exportLbl.text = string.Format ("{0:n0}", DataManager.Instance.countryDataList [countryData.index].exportTotal);
		else
			exportLbl.text = strAc1b;

		// The bar is the export total over that same threshold, computed as a float. For example,
		// half the threshold gives 0.5.
		exportBar.fillAmount = DataManager.Instance.countryDataList [countryData.index].exportTotal / ((int)gameManager.billionNum / 20f);

		// The total income label switches to the achievement text once it reaches billionNum.
		if (DataManager.Instance.gameData.totalIncome < (int)gameManager.billionNum)
			totalIncomeLbl.text = string.Format ("{0:n0}", DataManager.Instance.gameData.totalIncome);
		else
			totalIncomeLbl.text = strAc20b;

		needsCountLbl.text = DataManager.Instance.productNeedsDataListArray [countryData.index].Count.ToString ();

		// 수요
		if (!countryData.isNewNeeds) {
			newNeedsInfoObj.SetActive (true);
			newNeedsInfoDoneObj.SetActive (false);
		} else {
			newNeedsInfoObj.SetActive (false);
			newNeedsInfoDoneObj.SetActive (true);

			TimeSpan newNeedsTimeSpan = TimeSpan.FromSeconds (countryData.newNeedsTimer);
			// Only the minutes and seconds of the TimeSpan are shown, so 3725 seconds displays as
			// 02:05.
			newNeedsTimerLbl.text = strRenewNeed + string.Format ("{0:D2}:{1:D2}", newNeedsTimeSpan.Minutes, newNeedsTimeSpan.Seconds);

			newNeedsGemCostLbl.text = (int)(Mathf.Ceil (countryData.newNeedsTimer / 10) + 1) + "";
		}

		// 계약
		TimeSpan contractTimeSpan = TimeSpan.FromSeconds (countryData.contractTime);
		// Only the Hours, Minutes and Seconds parts are shown, so any whole days are not
		// displayed.
		string contractTimeStr = string.Format ("{0:D2}:{1:D2}:{2:D2}", contractTimeSpan.Hours, contractTimeSpan.Minutes, contractTimeSpan.Seconds);

		// contractState is stored as an int, so each case casts the ContractState value.
		switch (countryData.contractState) {

		case (int)ContractState.NONE:
			contractBtnObj.SetActive (true);
			contractGemBtnObj.SetActive (false);
			contractDoneBtnObj.SetActive (false);

			contractStateLbl.text = strNotNego;
			contractCostLbl.text = string.Format ("{0:n0}", StatManagerScript.statDB.GetCountryCost (countryData.index));
			assignedTransportCountLbl.text = strNotContract;

			contractTimeLbl.text = strNegoTime + contractTimeStr;
			contractGuageSpr.fillAmount = 0;
			break;

		case (int)ContractState.CONTRACTING:
			contractBtnObj.SetActive (false);
			contractGemBtnObj.SetActive (true);
			contractDoneBtnObj.SetActive (false);

			contractStateLbl.text = strNegoing;
			assignedTransportCountLbl.text = strNegoing;
			contractTimeLbl.text = strNegoTime + contractTimeStr;
			// The gauge fills as negotiation time runs down. For example, 30 of 120 seconds left
			// gives 1 - 0.25 = 0.75.
			contractGuageSpr.fillAmount = 1f - (countryData.contractTime / (float)StatManagerScript.statDB.GetContractTime (countryData.index));
			// Uses the same gem formula that DoneContract charges.
			contractGemLbl.text = (int)(Mathf.Ceil (countryData.contractTime / 10) + 1) + "";
			break;

		case (int)ContractState.CONTRACTED:
			contractBtnObj.SetActive (false);
			contractGemBtnObj.SetActive (false);
			contractDoneBtnObj.SetActive (true);

			contractStateLbl.text = strContractDone;
			contractTimeLbl.text = strContractDoneDetail;
			contractGuageSpr.fillAmount = 1f;

			// Counts bought transports assigned to this country whose type is not NONE. Each
			// bought transport's assignedCountryData must be non-null for this comparison.
			int transportCount = 0;
			for (int i = 0; i < DataManager.Instance.transportBoughtDataList.Count; i++) {
				if (countryData.index == DataManager.Instance.transportBoughtDataList [i].assignedCountryData.index)
					if (DataManager.Instance.transportBoughtDataList [i].transportType != Enums.TRANSPORT_TYPE.NONE) 
						transportCount++;
			}

			assignedTransportCountLbl.text = transportCount.ToString ();

			break;
		}
	}

	// 정치 남은 회복시간 보여주기
	public void LoadPoliticInfo ()
	{
		// While recovering, the recovery countdown, its gauge and the gem button are shown.
		// Otherwise the countdown to the next reset and the stop-selling duration are shown.
		politicPercentLbl.text = StatManagerScript.statDB.GetPoliticRatio (countryData.index).ToString ();

		if (countryData.isRecoveringPolitic) {
			politicRecoverGuageSprite.gameObject.SetActive (true);

			politicTimerObj.SetActive (false);
			politicRecoverBtnObj.SetActive (true);

			TimeSpan politicRecoverTimeSpan = TimeSpan.FromSeconds (countryData.politicRecoverTime);
			string politicRecoverTimeStr = string.Format ("{0:D2}:{1:D2}:{2:D2}", politicRecoverTimeSpan.Hours, politicRecoverTimeSpan.Minutes, politicRecoverTimeSpan.Seconds);

			politicAlertLbl.text = strRecoverTime + politicRecoverTimeStr;
			// The recovery gauge grows toward 1 as politicRecoverTime falls toward 0.
			politicRecoverGuageSprite.fillAmount = 1f - (countryData.politicRecoverTime / (float)StatManagerScript.statDB.GetPoliticRecoverTime (countryData.index));
			politicRecoverGemCostLbl.text = (int)(Mathf.Ceil (countryData.politicRecoverTime / 10) + 1) + "";
		} else {

			politicRecoverGuageSprite.gameObject.SetActive (false);

			politicTimerObj.SetActive (true);
			politicRecoverBtnObj.SetActive (false);

			politicAlertLbl.text = strStopTime + StatManagerScript.statDB.GetPoliticRecoverTime (countryData.index);

			TimeSpan politicResetTimeSpan = TimeSpan.FromSeconds (countryData.politicResetTime);
			string politicResetTimeStr = string.Format ("{0:D2}:{1:D2}:{2:D2}", politicResetTimeSpan.Hours, politicResetTimeSpan.Minutes, politicResetTimeSpan.Seconds);

			politicTimerLbl.text = politicResetTimeStr;
			// The reset gauge reaches 1 when politicResetTime reaches 0.
			politicTimerGuageSprite.fillAmount = 1f - (countryData.politicResetTime / (float)StatManagerScript.statDB.GetPoliticResetTime (countryData.index));
		}
	}

	// 전염병 남은 회복시간 보여주기
	public void LoadDiseaseInfo ()
	{
		// Uses the same layout and formulas as LoadPoliticInfo, applied to the disease fields and
		// statDB values.
		diseasePercentLbl.text = StatManagerScript.statDB.GetDiseaseRatio (countryData.index).ToString ();

		if (countryData.isRecoveringDisease) {

			diseaseRecoverGuageSprite.gameObject.SetActive (true);

			diseaseTimerObj.SetActive (false);
			diseaseRecoverBtnObj.SetActive (true);

			TimeSpan diseaseRecoverTimeSpan = TimeSpan.FromSeconds (countryData.diseaseRecoverTime);
			string diseaseRecoverTimeStr = string.Format ("{0:D2}:{1:D2}:{2:D2}", diseaseRecoverTimeSpan.Hours, diseaseRecoverTimeSpan.Minutes, diseaseRecoverTimeSpan.Seconds);

			diseaseAlertLbl.text = strRecoverTime + diseaseRecoverTimeStr;
			diseaseRecoverGuageSprite.fillAmount = 1f - (countryData.diseaseRecoverTime / (float)StatManagerScript.statDB.GetDiseaseRecoverTime (countryData.index));
			diseaseRecoverGemCostLbl.text = (int)(Mathf.Ceil (countryData.diseaseRecoverTime / 10) + 1) + "";

		} else {

			diseaseRecoverGuageSprite.gameObject.SetActive (false);

			diseaseTimerObj.SetActive (true);
			diseaseRecoverBtnObj.SetActive (false);

			diseaseAlertLbl.text = strStopTime + StatManagerScript.statDB.GetDiseaseRecoverTime (countryData.index);

			TimeSpan diseaseResetTimeSpan = TimeSpan.FromSeconds (countryData.diseaseResetTime);
			string diseaseResetTimeStr = string.Format ("{0:D2}:{1:D2}:{2:D2}", diseaseResetTimeSpan.Hours, diseaseResetTimeSpan.Minutes, diseaseResetTimeSpan.Seconds);

			diseaseTimerLbl.text = diseaseResetTimeStr;
			diseaseTimerGuageSprite.fillAmount = 1f - (countryData.diseaseResetTime / (float)StatManagerScript.statDB.GetDiseaseResetTime (countryData.index));
		}
	}

	// 자연재해 남은 회복시간 보여주기
	public void LoadDisasterInfo ()
	{
		// Uses the same layout and formulas as LoadPoliticInfo, applied to the disaster fields and
		// statDB values.
		disasterPercentLbl.text = StatManagerScript.statDB.GetDisasterRatio (countryData.index).ToString ();

		if (countryData.isRecoveringDisaster) {
			disasterRecoverGuageSprite.gameObject.SetActive (true);

			disasterTimerObj.SetActive (false);
			disasterRecoverBtnObj.SetActive (true);

			TimeSpan disasterRecoverTimeSpan = TimeSpan.FromSeconds (countryData.disasterRecoverTime);
			string disasterRecoverTimeStr = string.Format ("{0:D2}:{1:D2}:{2:D2}", disasterRecoverTimeSpan.Hours, disasterRecoverTimeSpan.Minutes, disasterRecoverTimeSpan.Seconds);

			disasterAlertLbl.text = strRecoverTime + disasterRecoverTimeStr;
			disasterRecoverGuageSprite.fillAmount = 1f - (countryData.disasterRecoverTime / (float)StatManagerScript.statDB.GetDisasterRecoverTime (countryData.index));
			disasterRecoverGemCostLbl.text = (int)(Mathf.Ceil (countryData.disasterRecoverTime / 10) + 1) + "";

		} else {
			disasterRecoverGuageSprite.gameObject.SetActive (false);

			disasterTimerObj.SetActive (true);
			disasterRecoverBtnObj.SetActive (false);

			disasterAlertLbl.text = strStopTime + StatManagerScript.statDB.GetDisasterRecoverTime (countryData.index);

			TimeSpan disasterResetTimeSpan = TimeSpan.FromSeconds (countryData.disasterResetTime);
			string disasterResetTimeStr = string.Format ("{0:D2}:{1:D2}:{2:D2}", disasterResetTimeSpan.Hours, disasterResetTimeSpan.Minutes, disasterResetTimeSpan.Seconds);

			disasterTimerLbl.text = disasterResetTimeStr;
			disasterTimerGuageSprite.fillAmount = 1f - (countryData.disasterResetTime / (float)StatManagerScript.statDB.GetDisasterResetTime (countryData.index));
		}
	}

	// 거래된 국가와 선 그어주기
	public void DrawLine ()
	{
		// Turns on the line for every contracted country. Lines are never turned off here.
		for (int i = 0; i < DataManager.Instance.countryDataList.Count; i++) {
			if (DataManager.Instance.countryDataList [i].contractState == (int)ContractState.CONTRACTED)
				mapLinesList [i].SetActive (true);
		}
	}

	// 정치불안정 바로 회복하기
	public void RecoverPolitic ()
	{
		// The price is based on the remaining recovery time. Paying ends recovery and restarts the
		// reset countdown at its full statDB length.
		int costGem = (int)(Mathf.Ceil (countryData.politicRecoverTime / 10) + 1);

		if (DataManager.Instance.IsEnoughGem (costGem)) {
			uiManager.BtnPlaySound ();

			// Minus gems
			DataManager.Instance.gameData.gem -= costGem;

			countryData.isRecoveringPolitic = false;
			countryData.politicResetTime = 0;
			countryData.politicResetTime = StatManagerScript.statDB.GetPoliticResetTime (countryData.index);

		} else {
			uiManager.ShowAlert (strNotEnoughGem);
		}

		gameManager.SaveMyGame ();
	}

	// 전염병 바로 회복하기
	public void RecoverDisease ()
	{
		// Same flow as RecoverPolitic, applied to the disease fields.
		int costGem = (int)(Mathf.Ceil (countryData.diseaseRecoverTime / 10) + 1);

		if (DataManager.Instance.IsEnoughGem (costGem)) {
			uiManager.BtnPlaySound ();

			// Minus gems
			DataManager.Instance.gameData.gem -= costGem;

			countryData.isRecoveringDisease = false;
			countryData.diseaseResetTime = 0;
			countryData.diseaseResetTime = StatManagerScript.statDB.GetDiseaseResetTime (countryData.index);

		} else {
			uiManager.ShowAlert (strNotEnoughGem);
		}

		gameManager.SaveMyGame ();
	}

	// 자연재해 바로 회복하기
	public void RecoverDisaster ()
	{
		// Same flow as RecoverPolitic, applied to the disaster fields.
		int costGem = (int)(Mathf.Ceil (countryData.disasterRecoverTime / 10) + 1);

		if (DataManager.Instance.IsEnoughGem (costGem)) {
			uiManager.BtnPlaySound ();

			// Minus gems
			DataManager.Instance.gameData.gem -= costGem;

			countryData.isRecoveringDisaster = false;
			countryData.disasterResetTime = 0;
			countryData.disasterResetTime = StatManagerScript.statDB.GetDisasterResetTime (countryData.index);

		} else {
			uiManager.ShowAlert (strNotEnoughGem);
		}

		gameManager.SaveMyGame ();
	}

	// 국가 계약하기
	public void ContractCountry ()
	{
		// 튜토리얼버튼 처리
		uiManager.TapTutorialUI ();

		// The coin price comes from statDB for the selected country. On payment, the state is
		// written through DataManager.Instance.countryDataList at that index and becomes
		// CONTRACTING.
		if (DataManager.Instance.IsEnoughCoin (StatManagerScript.statDB.GetCountryCost(countryData.index))) {
			uiManager.BtnPlaySound ();

			// 계약금을 내고
			DataManager.Instance.gameData.gold -= StatManagerScript.statDB.GetCountryCost(countryData.index);

			// 계약상태를 계약중으로 상태변화
			DataManager.Instance.countryDataList [countryData.index].contractState = (int)ContractState.CONTRACTING;
		} else {
			uiManager.ShowAlert (strNotEnoughCoin);
		}

		gameManager.SaveMyGame ();
	}

	// 국가 계약 완료하기
	public void DoneContract ()
	{
		// Finishing negotiation early costs ceil(contractTime / 10) + 1 gems. For example, 100
		// seconds left costs 11 gems.
		int costGem = (int)Mathf.Ceil (countryData.contractTime / 10) + 1;

		if (DataManager.Instance.IsEnoughGem (costGem)) {

			// 3. 4단계일때 아이템카테고리 튜토리얼 버튼 누를시
			if (uiManager.tutorialPanel.tutorialStep == 27)
				uiManager.TapTutorialUI ();

			uiManager.BtnPlaySound ();

			DataManager.Instance.gameData.gem -= costGem;

			// 계약상태를 계약완료로 상태변화
			DataManager.Instance.countryDataList [countryData.index].contractState = (int)ContractState.CONTRACTED;


			// 계약 알림 메세지 추가
			uiManager.PlayNotiSnd ();
			string countryName = StatManagerScript.statDB.GetCountrytName (countryData.index);

			// Adds a CONTRACT_DONE notice carrying the country index, labelled with the country
			// name.
			DataManager.Instance.NewNoticeData ("[" + countryName + "] " + strContractDone, (int)Enums.NOTICE_TYPE.CONTRACT_DONE, 0, countryData.index);

			// Unlocks the Google Play achievement whose ID statDB gives for this country.
			GooglePlayManager.Instance.UnlockAchievementById (StatManagerScript.statDB.GetAchievementCountryID (countryData.index));
		} else {

			uiManager.ShowAlert (strNotEnoughGem);
		}
	
		gameManager.SaveMyGame ();
	}

	// 국가별 수요 목록 Loop
	public IEnumerator CountryNeedsInfoCoroutine ()
	{
		yield return null;

		while (true) {
			if (countryData == null) {
				yield return null;
			} else {
				yield return null;

				List<ProductNeedsData> productNeedsDataList = DataManager.Instance.productNeedsDataListArray [countryData.index];
				int dataCount = productNeedsDataList.Count;

				// Rebuilds the rows only when the number of needs differs from the grid's
				// MaxCellData. A change in contents with the same count does not trigger a
				// rebuild.
				if (dataCount != Grid.MaxCellData)
					InitCountryNeedsScrollView ();
				
				yield return null;
			}
		}
	}

	// 국가별 수요 목록 초기화
	public void InitCountryNeedsScrollView ()
	{
		// Each row is a new CountryData that carries the country index in index and the row
		// position in Index. The grid is refreshed once, after all rows are added.
		EV_RemoveAll ();
		List<ProductNeedsData> productNeedsDataList = DataManager.Instance.productNeedsDataListArray [countryData.index];

		for (int i = 0; i < productNeedsDataList.Count; i++) {

			CountryData tempCountryData = new CountryData ();
			tempCountryData.index = countryData.index;
			tempCountryData.Index = i;
			grid.AddItem (tempCountryData, false);
		}

		grid.UpdateAllCellData ();
	}

	// EVENT - REMOVE - 0
	public void EV_Remove (int idx)
	{
		// Removes the cell currently at position idx.
		grid.RemoveItem (grid.GetCellData (idx), true);
	}

	// EVENT - REMOVE ALL
	public void EV_RemoveAll ()
	{
		grid.ClearItem (true);
	}


	// 세계 수요 목록 초기화
	public void MakeWorldNeedsScrollView ()
	{
		// Builds one hidden item per product. InitWorldNeedsScrollView later fills them by
		// position, so the number of items must cover productDataList.
		int productCount = DataManager.Instance.productDataList.Count;

		for (int i = 0; i < productCount; i++) {
			MakeWorldNeedsItemToGrid ();
		}
	}

	// 세계수요 Grid Item 제조하기
	public WorldNeedsGridItem MakeWorldNeedsItemToGrid ()
	{
		// NGUITools.AddChild instantiates the prefab under the grid. The item stays hidden until
		// SetWorldNeedsDataToItem activates it.
		WorldNeedsGridItem worldNeedsGridItem = NGUITools.AddChild (worldNeedsGrid.gameObject, worldNeedsGridItemPrefab.gameObject).GetComponent<WorldNeedsGridItem> ();

		worldNeedsGridItem.gameObject.SetActive (false);

		worldNeedsGridItem.transform.parent = worldNeedsGrid.transform;
		worldNeedsGridItem.transform.localPosition = new Vector3 (0, 0, -10f);
		worldNeedsGridItem.transform.localScale = Vector3.one;

		worldNeedsGridItem.worldMapObj = this;

		return worldNeedsGridItem;
	}

	// 세계수요 Grid Item 데이터 세팅하기
	public WorldNeedsGridItem SetWorldNeedsDataToItem (WorldNeedsGridItem gridItem, int procIdx)
	{
		// procIdx is matched against productDataIndex in every country's needs list.
		gridItem.productIndex = procIdx;

		gridItem.gameObject.SetActive (true);
		gridItem.name = worldNeedsGridItemPrefab.gameObject.name + "[ " + gridItem.productIndex + " ]";

		// 한 제품의 수입 세계 수입 합치 구하기
		int oneProductTotalCount = 0;

		// Sums the unmet amount, needsCount minus currentCount, across all countries. For example,
		// needs of 10 with 4 filled plus 5 with 0 filled give 11.
		for (int i = 0; i < DataManager.Instance.countryDataList.Count; i++) {
			List<ProductNeedsData> productNeedsDataList = DataManager.Instance.productNeedsDataListArray [i];

			foreach (ProductNeedsData item in productNeedsDataList) {
				if (item.productDataIndex == procIdx) {
					oneProductTotalCount += item.needsCount - item.currentCount;
				}
			}
		}

		gridItem.oneProductWorldTotalCount = oneProductTotalCount;

		gridItem.Init ();

		return gridItem;
	}

	// 세계 수요 목록 초기화
	public void InitWorldNeedsScrollView ()
	{
		// 자식 Active 초기화
		WorldNeedsGridItem[] worldNeedsGridItemList = worldNeedsGrid.GetComponentsInChildren<WorldNeedsGridItem> (true);

		// includeInactive is true, so the hidden items are found and reused in order, one per
		// product.
		for (int i = 0; i < DataManager.Instance.productDataList.Count; i++) {
			ProductData tempProductData = DataManager.Instance.productDataList [i];

			WorldNeedsGridItem worldNeedsGridItem = worldNeedsGridItemList [i];
			SetWorldNeedsDataToItem (worldNeedsGridItem, tempProductData.index);
		}

		// Sorts by productIndex in ascending order.
		worldNeedsGrid.onCustomSort = SortIndexWorldNeedsGridItem;

		worldNeedsGrid.Reposition ();	
		worldNeedsScrollView.ResetPosition ();
		worldNeedsScrollPanel.Refresh ();
	}

	// 세계 수요 정렬하기
	public int SortIndexWorldNeedsGridItem (Transform a, Transform b)
	{
		return a.GetComponent<WorldNeedsGridItem> ().productIndex.CompareTo (b.GetComponent<WorldNeedsGridItem> ().productIndex);
	}

	// 세계 수요 목록 리셋하기
	public void ResetWorldNeedsGridItems ()
	{
		// Finds only active items and hides them, leaving MakeWorldNeedsScrollView's pool in
		// place.
		WorldNeedsGridItem[] worldNeedsGridItemList = worldNeedsGrid.GetComponentsInChildren<WorldNeedsGridItem> ();

		foreach (WorldNeedsGridItem item in worldNeedsGridItemList) {
			item.gameObject.SetActive (false);
		}
	}


	// 제품별 국가 수요 목록 보여주기
	public void SetProductCountryNeeds (ProductData productData)
	{
		// Hides the prompt shown by Start and fills one row per country for the chosen product.
		productCountryNeedsNoticeObj.SetActive (false);
		InitProductCountryNeedsScrollView (productData);
	}

	// 제품별 국가 수요 목록 초기화
	public void MakeProductCountryNeedsScrollView ()
	{
		// Builds one hidden item per country, filled later by position in
		// InitProductCountryNeedsScrollView.
		int countryCount = DataManager.Instance.countryDataList.Count;

		for (int i = 0; i < countryCount; i++) {
			MakeProductCountryNeedsItemToGrid ();
		}
	}

	// 제품별 국가 수요 Grid Item 제조하기
	public ProductCountryNeedsGridItem MakeProductCountryNeedsItemToGrid ()
	{
		ProductCountryNeedsGridItem productCountryNeedsGridItem = NGUITools.AddChild (productCountryNeedsGrid.gameObject, productCountryNeedsGridItemPrefab.gameObject).GetComponent<ProductCountryNeedsGridItem> ();

		productCountryNeedsGridItem.gameObject.SetActive (false);

		productCountryNeedsGridItem.transform.parent = productCountryNeedsGrid.transform;
		productCountryNeedsGridItem.transform.localPosition = new Vector3 (0, 0, -10f);
		productCountryNeedsGridItem.transform.localScale = Vector3.one;

		return productCountryNeedsGridItem;
	}

	// 제품별 국가 수요 목록 초기화
	public void InitProductCountryNeedsScrollView (ProductData productData)
	{
		// 자식 Active 초기화
		ProductCountryNeedsGridItem[] productCountryNeedsGridItemList = productCountryNeedsGrid.GetComponentsInChildren<ProductCountryNeedsGridItem> (true);

		// Items are matched to countries by position, so the list must hold at least
		// countryDataList.Count items.
		for (int i = 0; i < DataManager.Instance.countryDataList.Count; i++) {
			CountryData tempCountryData = DataManager.Instance.countryDataList [i];

			ProductCountryNeedsGridItem productCountryNeedsGridItem = productCountryNeedsGridItemList [i];
			SetProductCountryNeedsDataToItem (productCountryNeedsGridItem, tempCountryData, productData);
		}

		productCountryNeedsGrid.Reposition ();	
		productCountryNeedsScrollView.ResetPosition ();
		productCountryNeedsScrollPanel.Refresh ();
	}

	// 제품별 국가 수요 정렬하기
	public IEnumerator ProductCountryNeedsSortCoroutine ()
	{
		yield return null;

		while (true) {

			// Re-sorts every frame, so the order follows changing needsCount values while tab 2 is
			// open.
			productCountryNeedsGrid.onCustomSort = SortIndexProductCountryNeedsGridItem;

			productCountryNeedsGrid.Reposition ();	

			yield return null;
		}
	}

	// 제품별 국가 수요 Grid Item 데이터 세팅하기
	public ProductCountryNeedsGridItem SetProductCountryNeedsDataToItem (ProductCountryNeedsGridItem gridItem, CountryData countryData, ProductData productData)
	{
		// The row name includes the country index, which helps when inspecting the grid.
		gridItem.countryData = countryData;
		gridItem.productData = productData;

		gridItem.name = productCountryNeedsGridItemPrefab.gameObject.name + "[ " + gridItem.countryData.index + " ]";
		gridItem.gameObject.SetActive (true);

		return gridItem;
	}

	// 제품별 국가 수요 정렬하기
	public int SortIndexProductCountryNeedsGridItem (Transform a, Transform b)
	{
		// Compares b to a, which sorts rows by descending needsCount.
		return b.GetComponent<ProductCountryNeedsGridItem> ().needsCount.CompareTo (a.GetComponent<ProductCountryNeedsGridItem> ().needsCount);
	}


	// 제품별 국가 수요 목록 리셋하기
	public void ResetProductCountryNeedsGridItems ()
	{
		// Hides only active items and keeps the pool.
		ProductCountryNeedsGridItem[] productCountryNeedsGridItemList = productCountryNeedsGrid.GetComponentsInChildren<ProductCountryNeedsGridItem> ();

		foreach (ProductCountryNeedsGridItem item in productCountryNeedsGridItemList) {
			item.gameObject.SetActive (false);
		}
	}


	// 국가에 운송기기 배치하기
	public void AssignTransportToCountry ()
	{
		uiManager.TapTutorialUI ();

		// Opens the assignment panel only for a contracted country. In any other state the tap
		// does nothing beyond advancing the tutorial.
		if (countryData.contractState == (int)ContractState.CONTRACTED) {
			uiManager.BtnPlaySound ();
			
			assignTransportPanelObj.countryData = countryData;
			assignTransportPanelObj.gameObject.SetActive (true);
		}
	}


	// 팝업 닫기
	public void ClosePanel ()
	{
		uiManager.TapTutorialUI ();
		// Closing returns the main UI to its first tab and clears the popup reference used for 3D
		// Touch.
		uiManager.swapTap (uiManager.tapList [0]);

		// 3D Touch
		uiManager.activatedPopUp = null;

		panelObj.SetActive (false);
	}
		
	// 버튼 리피트 정치안정성
	public void ReducePoliticsTime (GameObject obj)
	{
		// A repeating button calls this, and each call removes one second from the politics
		// recovery time. It stops at 0 or once recovery has ended.
		if (countryData.isRecoveringPolitic && countryData.politicRecoverTime > 0) {
			uiManager.BtnClickMotionSound (obj, 1.1f);

			countryData.politicRecoverTime--;
		}
	}

	// 버튼 리피트 전염병
	public void ReduceDiseaseTime (GameObject obj)
	{
		// Same rule as ReducePoliticsTime, applied to disease recovery.
		if (countryData.isRecoveringDisease && countryData.diseaseRecoverTime > 0) {
			uiManager.BtnClickMotionSound (obj, 1.1f);

			countryData.diseaseRecoverTime--;
		}
	}

	// 버튼 리피트 자연재해
	public void ReduceDisasterTime (GameObject obj)
	{
		// Same rule as ReducePoliticsTime, applied to disaster recovery.
		if (countryData.isRecoveringDisaster && countryData.disasterRecoverTime > 0) {
			uiManager.BtnClickMotionSound (obj, 1.1f);

			countryData.disasterRecoverTime--;
		}
	}
}
