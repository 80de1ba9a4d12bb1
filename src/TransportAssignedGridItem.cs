/*
 * A reusable scroll-list cell that shows one bought transport's live state: its load and
 * durability gauges, speed, distance, assigned product price and a status label in the system
 * language. UpdateData stores the cell's data and its index into
 * DataManager.Instance.transportBoughtDataList. OnEnable looks up the active managers and panel,
 * then runs Init. Init sets the status strings and starts a loop that keeps rewriting the display
 * from that list entry through LoadTransportInfo. HideResetPosUnAssignTransport hands the
 * transport back to GameManager, saves, and drops this row from the panel.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening; //Import the DoTween Code
using UnityEngine.UI;

public class TransportAssignedGridItem : UIReuseScrollViewCell
{
	// 게임매니저 참조
	public GameManager gameManager;
	public UIManager uiManager;

	// 제품교환 > 운송기기 배정 객체
	public AssignTransport assignTransportPanelObj;

	/// <summary>
	/// Every read in LoadTransportInfo and InitCoroutine indexes transportBoughtDataList with this
	/// value, so it must stay within that list's range while the cell is shown.
	/// </summary>
	public int boughtTransportIndex; // BoughtTransport 리스트의 인덱스. 

	public TransportData data;


	[Header("운송기기 정보 UI")]
	public GameObject stateObj; // 운송상태 표시 이미지
    public UILabel stateLbl; // 운송상태 표시
	public Color activatedColor;
	public Color unActivatedColor;

	public UISprite transportImgSprite; // 운송기기 이미지
	public UILabel nameLbl; // 운송기기명
	public UILabel loadingCurVolumeLbl; // 현재 적재량
	public UILabel loadingMaxVolumeLbl; // 최대 적재량
	public UISprite loadingVolumeGuageSprite; // 적재량 퍼센트 표시 게이지
	public UILabel durabilityCurLbl; // 현재 내구도
	public UILabel durabilityMaxLbl; // 최대 내구도
	public UISprite durabilityGuageSprite; // 내구도 퍼센트 표시 게이지
	public UILabel speedLbl; // 이동속도
	public UILabel loadingSpeedLbl; // 선적속도
	public UILabel transportDistance; // 운송거리

	public GameObject unAssignBtn; // 이 운송기기 등록을 취소시키는 버튼 활성화 객체
	public GameObject productNoneLblObj;
	public UISprite productCostImgSprite; // 선적중인 제품 이미지
	public UILabel productCostLbl; // 선적중인 제품 운송비용

	public BoxCollider unAssignBoxCollider; // 끌어서 배정 취소 시킬 콜라이더
	
	/// <summary>
	/// Set by SetMuliLang and written into stateLbl by LoadTransportInfo, so they are null until
	/// Init has run.
	/// </summary>
	private string strLoading, strDelivering, strComeback, strUnloading, strWaiting;


    public override void UpdateData( IReuseCellData CellData )
    {
        TransportData data = CellData as TransportData;
        
        if (data == null)
            return;

        this.data = data;
		// Only the index is copied here; the displayed values are read from the shared list on
		// every refresh, not from this data object.
		boughtTransportIndex = data.BoughtTransportIndex;
    }

	private void OnEnable()
	{
		// Each lookup takes the first active instance, so an active GameManager, UIManager and
		// AssignTransport must exist when the cell is enabled.
		gameManager = NGUITools.FindActive<GameManager>()[0];
		uiManager = NGUITools.FindActive<UIManager>()[0];
		assignTransportPanelObj = NGUITools.FindActive<AssignTransport>()[0];

		unAssignBoxCollider.enabled = true;
		
		Init();
	}

	public void Init()
	{
		// Runs before the coroutine starts, so the status strings are ready for its first refresh.
		SetMuliLang();
		StartCoroutine(InitCoroutine());
	}

	

	// 다국어 표시
	public void SetMuliLang()
	{
		// 언어 얻기
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			strLoading = "싣는중";
			strUnloading = "내리는중";
			strDelivering = "배송중";
			strComeback = "복귀중";
			strWaiting = "대기중";
		}
		else if(Application.systemLanguage == SystemLanguage.Japanese)
		{
			strLoading = "出荷";
			strUnloading = "荷役";
			strDelivering = "配送";
			strComeback = "復帰";
			strWaiting = "待機";
		}
		else
		{
			strLoading = "Load";
			strUnloading = "Unload";
			strDelivering = "Delivery";
			strComeback = "Return";
			strWaiting = "Wait";
		}
	}

	public void LoadTransportInfo()
	{
		transportDistance.text = StatManagerScript.statDB.GetTransportDistance( DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index ).ToString() + "km";
		loadingCurVolumeLbl.text = DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].volume.ToString();
		loadingMaxVolumeLbl.text = StatManagerScript.statDB.GetTransportLoadingVolume( DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index ).ToString();
		// Fill is current over maximum; for example, a volume of 30 against a capacity of 120
		// gives 0.25. The durability gauge below uses the same ratio.
		loadingVolumeGuageSprite.fillAmount = (float)DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].volume / (float)StatManagerScript.statDB.GetTransportLoadingVolume( DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index );
		durabilityCurLbl.text = DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].durability.ToString();
		durabilityMaxLbl.text = StatManagerScript.statDB.GetTransportDurability( DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index ).ToString();
		durabilityGuageSprite.fillAmount = (float)DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].durability / (float)StatManagerScript.statDB.GetTransportDurability( DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index );
		speedLbl.text = StatManagerScript.statDB.GetTransportSpeed( DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index ).ToString();
		loadingSpeedLbl.text = StatManagerScript.statDB.GetTransportLoadingSpeed( DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index ).ToString();

		
		// This is the same list entry the lines above index by boughtTransportIndex.
		TransportData btd = DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ]; // 가시성 증대
		
		
		{
			unAssignBtn.SetActive(true);
			productNoneLblObj.SetActive(false);
			productCostImgSprite.gameObject.SetActive(true);
			// The assigned product's index is both its sprite name and its key into
			// productDataList, whose current level sets the shown price.
			productCostImgSprite.spriteName = btd.assignedProductData.index.ToString();
			productCostLbl.text = StatManagerScript.statDB.GetProductValue( btd.assignedProductData.index, DataManager.Instance.productDataList[ btd.assignedProductData.index ].lv ).ToString();

			// The flags are checked in the order loading, delivering, unloading, returning, and
			// the first true one wins. If a product is held but no flag is set, the state image
			// and label keep their previous values.
			if(btd.isHaveProduct)
			{
				// 선적중
				if(btd.isLoading)
				{
					stateObj.SetActive(true);
					stateObj.GetComponent<UISprite>().color = activatedColor;
					stateLbl.text = strLoading;
				}
				// 배송중
				else if(btd.isDelivering)
				{
					stateObj.SetActive(true);
					stateObj.GetComponent<UISprite>().color = activatedColor;
					stateLbl.text = strDelivering;
				}
				// 하역중
				else if(btd.isUnloading)
				{
					stateObj.SetActive(true);
					stateObj.GetComponent<UISprite>().color = activatedColor;
					stateLbl.text = strUnloading;
				}
				// 돌아오는중
				else if(btd.isReturning)
				{
					stateObj.SetActive(true);
					stateObj.GetComponent<UISprite>().color = activatedColor;
					stateLbl.text = strComeback;
				}
			}
			// 배송이 불가능한 상황이면
			else
			{
				stateObj.SetActive(true);
				stateObj.GetComponent<UISprite>().color = unActivatedColor;
				stateLbl.text = strWaiting;
			}

		}
	}

	

	public IEnumerator InitCoroutine()
	{
		yield return null;

		// The loop yields once before and once after each refresh, so the display updates every
		// second frame for as long as the cell stays active.
		while(true)
		{
			yield return null;

			// 이미지 인덱스는 외부 csv 데이터시트의 index 와 일치함.
			transportImgSprite.spriteName = DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index.ToString();
			// 이름 파싱
			nameLbl.text = StatManagerScript.statDB.GetTransportName( DataManager.Instance.transportBoughtDataList[ boughtTransportIndex ].index );
			LoadTransportInfo();

			yield return null;
		}
	}

	/// <summary>
	/// The order matters: the transport is unassigned in GameManager and the game is saved before
	/// the row is removed by data.Index. The collider is then re-enabled and shown for the next use
	/// of the cell.
	/// </summary>
	public void HideResetPosUnAssignTransport()
	{
		gameManager.UnassignTransport( data );
		gameManager.SaveMyGame();
		assignTransportPanelObj.EV_Remove( data.Index );
		unAssignBoxCollider.enabled = true;
		unAssignBoxCollider.gameObject.SetActive(true);
	}
}
