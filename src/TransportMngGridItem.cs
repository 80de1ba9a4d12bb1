/*
 * Reusable scroll-view cell that shows one bought transport: its stats, its assigned product and
 * country, and its current delivery phase. UpdateData binds the cell to a TransportData. OnEnable
 * finds the managers, re-arms the remove collider and starts a coroutine that redraws everything
 * from that data about every second frame. HideResetPosremoveTransport unassigns the transport and
 * deletes it from the bought list. It then saves and either asks the transport panel to drop the
 * row or hides the row itself when no panel is active.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TransportMngGridItem : UIReuseScrollViewCell  {
	public GameManager gameManager;
	public UIManager uiManager;

	public TransportPanel mng;
	public TransportData data;

	public int nameIndex;

	[Header("운송기기 정보 UI")]
	public GameObject stateObj;
	public UILabel stateLbl;
	public Color activatedColor;
	public Color unActivatedColor;

	public UISprite transportImgSprite;
	public UILabel nameLbl;

	public UILabel loadingCurVolumeLbl;
	public UILabel loadingMaxVolumeLbl;
	public UISprite loadingVolumeGuageSprite;

	public UILabel durabilityCurLbl;
	public UILabel durabilityMaxLbl;
	public UISprite durabilityGuageSprite;

	public UILabel speedLbl;
	public UILabel loadingSpeedLbl;
	public UILabel transportDistance;

	public GameObject productInfoNoneObj;
	public UISprite productCostImgSprite;
	public UILabel productCostLbl;

	public GameObject countryInfoNoneObj;
	public UISprite countryFlagImgSprite;
	public UILabel countryNameLbl;

	public BoxCollider removeBoxCollider;

	//string for mult language
	string strLoading;
	string strDelivering;
	string strComeback;
	string strUnloading;
	string strWaiting;

	public override void UpdateData (IReuseCellData CellData)
	{
		// The `as` cast gives null for other cell types, and the early return then keeps the
		// previously bound data.
		TransportData cellData = CellData as TransportData;

		if(cellData == null)
			return;

		data = cellData;
	}

	void OnEnable() {
		// Indexing [0] needs at least one active GameManager and one active UIManager when the
		// cell is enabled.
		gameManager = NGUITools.FindActive<GameManager>() [0];
		uiManager = NGUITools.FindActive<UIManager> () [0];
		mng = NGUITools.FindActive<TransportPanel>().FirstOrDefault(); // 경영 패널에서는 운송 패널이 닫혀 있다

		// Cells are reused, so the remove collider is switched back on every time the cell is
		// enabled.
		removeBoxCollider.enabled = true;
		removeBoxCollider.gameObject.SetActive (true);
		// Unity stops a component's coroutines when it is disabled, so each enable starts exactly
		// one new refresh loop.
		Init();
	}


	public void Init() {
		SetMuliLang();
		StartCoroutine(InitCoroutine());
	}

	public void SetMuliLang() {
		if (Application.systemLanguage == SystemLanguage.Korean) {
			strLoading = "싣는중";
			strUnloading = "내리는중";
			strDelivering = "배송중";
			strComeback = "복귀중";
			strWaiting = "대기중";
		}
		else if (Application.systemLanguage == SystemLanguage.Japanese) {
			strLoading = "出荷";
			strUnloading = "荷役";
			strDelivering = "配送";
			strComeback = "復帰";
			strWaiting = "待機";
		}
		else {
			strLoading = "Load";
			strUnloading = "Unload";
			strDelivering = "Delivery";
			strComeback = "Return";
			strWaiting = "Wait";
		}
	}

	public void LoadTransportInfo() {
		// The transport index is used directly as the distance lookup key.
		transportDistance.text = string.Format("{0:n0}", StatManagerScript.statDB.GetTransportDistance(data.index)) + "km";
		loadingCurVolumeLbl.text = string.Format("{0:n0}", data.volume);
		loadingMaxVolumeLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetTransportLoadingVolume(data.index));
		// The load gauge is the current volume over the maximum, so 30 of 120 fills to 0.25.
		loadingVolumeGuageSprite.fillAmount = (float)data.volume / (float)StatManagerScript.statDB.GetTransportLoadingVolume (data.index);
		durabilityCurLbl.text = data.durability.ToString();
		durabilityMaxLbl.text = StatManagerScript.statDB.GetTransportDurability(data.index).ToString();
		durabilityGuageSprite.fillAmount = (float)data.durability / (float)StatManagerScript.statDB.GetTransportDurability (data.index);
		speedLbl.text = string.Format("{0:n0}",StatManagerScript.statDB.GetTransportSpeed(data.index));
		loadingSpeedLbl.text = string.Format("{0:n0}",StatManagerScript.statDB.GetTransportLoadingSpeed(data.index));

		// The product and country sections read assignedProductData and assignedCountryData only
		// when isAssinged is true.
		if (data.isAssinged) {
			productInfoNoneObj.SetActive (false);
			productCostImgSprite.gameObject.SetActive (true);
			productCostImgSprite.spriteName = data.assignedProductData.index.ToString ();
			// The product value uses that product's current level from DataManager, found by the
			// product index.
			productCostLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductValue(data.assignedProductData.index, DataManager.Instance.productDataList[data.assignedProductData.index].lv));
			// The phases are checked in order: loading, delivering, unloading, returning. If none
			// is set, the badge keeps the previous frame's text and color.
			if (data.isHaveProduct) {
				if (data.isLoading) {
					stateObj.SetActive (true);
					stateObj.GetComponent<UISprite>().color = activatedColor;
					stateLbl.text = strLoading;
				}
				else if (data.isDelivering) {
					stateObj.SetActive (true);
					stateObj.GetComponent<UISprite>().color = activatedColor;
					stateLbl.text = strDelivering;
				}
				else if (data.isUnloading ) {
					stateObj.SetActive (true);
					stateObj.GetComponent<UISprite>().color = activatedColor;
					stateLbl.text = strUnloading;
				}
				else if (data.isReturning ) {
					stateObj.SetActive (true);
					stateObj.GetComponent<UISprite>().color = activatedColor;
					stateLbl.text = strComeback;
				}
			} else {
				// A transport that is assigned but carries no product shows the waiting text in
				// the inactive color.
				stateObj.SetActive (true);
				stateObj.GetComponent<UISprite> ().color = unActivatedColor;
				stateLbl.text = strWaiting;
			}

			countryInfoNoneObj.SetActive(false);
			countryFlagImgSprite.gameObject.SetActive(true);
			countryFlagImgSprite.spriteName = data.assignedCountryData.index.ToString();
			countryNameLbl.text = StatManagerScript.statDB.GetCountrytName (data.assignedCountryData.index);
		} else {
			// An unassigned transport hides the state badge and shows the empty placeholders for
			// product and country.
			stateObj.SetActive (false);
			productInfoNoneObj.SetActive (true);
			productCostImgSprite.gameObject.SetActive (false);
			countryInfoNoneObj.SetActive (true);
			countryFlagImgSprite.gameObject.SetActive (false);
		}
	}

	public IEnumerator InitCoroutine() {
		yield return null;
		// Each pass yields twice, so the cell is redrawn about every second frame.
		while (true) {
			yield return null;
			transportImgSprite.spriteName = data.index.ToString();
			nameLbl.text = StatManagerScript.statDB.GetTransportName (data.index);

			LoadTransportInfo ();
			yield return null;

		}

	}

	public void HideResetPosremoveTransport ()
	{
		// The order is unassign, delete from the bought list, save, then update the view.
		if (data.isAssinged)
			gameManager.UnassignTransport (data);
		DataManager.Instance.transportBoughtDataList.Remove (data);
		gameManager.SaveMyGame ();
		// mng is null when no TransportPanel was active at enable time, so the row is only hidden.
		if (mng != null)
			mng.EV_Remove(data.Index);
		else
			gameObject.SetActive(false); // 경영 패널의 줄은 숨긴다
		removeBoxCollider.enabled = true;
		removeBoxCollider.gameObject.SetActive (true);
	}

	/// <summary>
	/// Returns true when the needs entry refers to the same product index as the assigned product,
	/// so a product must be assigned first.
	/// </summary>
	bool IsAssignedProductNeeds (ProductNeedsData procItem)
	{
		return procItem.productDataIndex == data.assignedProductData.index;
	}
}
