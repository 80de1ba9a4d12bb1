/*
 * Shows one transport facility row and lets the player start its development with coins or finish
 * it early with gems. Init first sets the language-dependent label text, then starts a coroutine.
 * After one frame, the coroutine fills the fixed labels. It then loops every frame, refreshing the
 * numbers and showing the button group that matches isDeveloping and isDeveloped. The coroutine
 * only reads those flags; the two purchase methods change data and save the game on both success
 * and failure.
 */
using UnityEngine;
using System.Collections;

public class TransportFacilityGridItem : MonoBehaviour {
	public TransportFacilityData data;

	public TransportPanel labObj;

	[Header("개발 단계별 출력 UI")]
	public GameObject developeBtn;
	public GameObject developingInfoObj;
	public GameObject developingBtn;
	public GameObject doneBtn;

	[Header("기본 UI")]
	public UILabel transportDistance;
	public UILabel facilityNameLbl;
	public UISprite facilityImgSprite;
	public UISprite developeGauageSprite;
	public UILabel developeCostLbl;
	public UILabel developingTimerLbl;
	public UILabel makeDevelopeDoneGemCostLbl;

	//string for mult language
	string strTransportRange;

	public void Init() {
		SetMuliLang();
		StartCoroutine(InitCoroutine());
	}

	public void SetMuliLang() {
		if (Application.systemLanguage == SystemLanguage.Korean) {
			strTransportRange = "운송 범위 : ";
		}
		else if (Application.systemLanguage == SystemLanguage.Japanese) {
			strTransportRange = "輸送範囲 : ";
		}
		else {
			strTransportRange = "Transport Range : ";
		}
	}

	public IEnumerator InitCoroutine() {
		yield return null;
		// The distance lookup key is the facility index times five, so index 2 reads key 10.
		transportDistance.text = strTransportRange + string.Format("{0:n0}", StatManagerScript.statDB.GetTransportDistance(data.index * 5)) + "km";
		facilityNameLbl.text = StatManagerScript.statDB.GetTransportFacilityName(data.index);
		facilityImgSprite.spriteName = "transportFacility_" + data.index.ToString ();

		// This loop has no exit; Unity stops it only when the component's GameObject is disabled
		// or destroyed.
		while (true) {
			LoadTransportFacilityInfo ();
			if (data.isDeveloping) {
				developeBtn.SetActive (false);
				developingInfoObj.SetActive (true);
				developingBtn.SetActive(true);
				doneBtn.SetActive (false);
				yield return null;
				continue;
			}
			else if(data.isDeveloped == false){
				developeBtn.SetActive (true);
				developingInfoObj.SetActive (false);
				developingBtn.SetActive (false);
				doneBtn.SetActive (false);
				yield return null;
				continue;
			}
			else if(data.isDeveloped){
				// The gauge is hidden once development is done, and no branch here turns it back
				// on.
				developeGauageSprite.gameObject.SetActive(false);
				developeBtn.SetActive (false);
				developingInfoObj.SetActive (false);
				developingBtn.SetActive (false);
				doneBtn.SetActive (true);
				yield return null;
				continue;
			}
			yield return null;
		}
	}

	public void LoadTransportFacilityInfo() {
		if (data.isDeveloping) {
			// Remaining seconds become a day and clock string, so 90061 seconds shows as "01D
			// 01:01:01".
			System.TimeSpan timespan = System.TimeSpan.FromSeconds (data.remainDevelopeTime);
			string time = string.Format ("{0:D2}D {1:D2}:{2:D2}:{3:D2}", timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds);
			developingTimerLbl.text = time;
			// Remaining time is divided by the full development time, so the gauge empties as
			// development goes on; 300 of 600 seconds gives 0.5.
			developeGauageSprite.fillAmount = (float)data.remainDevelopeTime / (float)StatManagerScript.statDB.GetTransportFacilityDevTime(data.index);
			// The gem cost is the remaining seconds divided by 100, rounded up, plus one: 150
			// seconds costs 3 gems, and zero seconds still costs 1.
			int diaCost = (int)Mathf.Ceil ((data.remainDevelopeTime * 0.1f) * 0.1f) + 1;
			makeDevelopeDoneGemCostLbl.text = diaCost.ToString ();

		} else if (data.isDeveloped == false) {
			// The coin cost is shown only before development starts.
			int cost = StatManagerScript.statDB.GetTransportFacilityCost (data.index);
			developeCostLbl.text = string.Format("{0:n0}", cost);
		}
	}

	public void DevelopeTransportFacility() {
		// The tutorial tap is sent before the coin check, so it runs even when the purchase fails.
		labObj.uiManager.TapTutorialUI ();
		int cost = StatManagerScript.statDB.GetTransportFacilityCost (data.index);
		if(DataManager.Instance.IsEnoughCoin(cost)) {
			labObj.uiManager.BtnPlaySound ();
			DataManager.Instance.gameData.gold -= cost;
			data.isDeveloping = true;
			// The timer starts at the same full time the gauge divides by, so the gauge starts
			// full.
			data.remainDevelopeTime = StatManagerScript.statDB.GetTransportFacilityDevTime(data.index);
		}
		else {
			string text = string.Empty;
			if (Application.systemLanguage == SystemLanguage.Korean) { 
				text = "코인이 부족합니다";
			}
			else if (Application.systemLanguage == SystemLanguage.Japanese) { 
				text = "コインが不足します。";
			}
			else { 
				text = "Not enough coins.";
			}
			labObj.uiManager.ShowAlert (text);
		}
		labObj.gameManager.SaveMyGame ();
	}

	public void MakeDevelopeDone() {
		// The cost is worked out again at tap time, with the same formula as the label, so the
		// charge matches the current remaining time.
		int diaCost = (int)Mathf.Ceil ((data.remainDevelopeTime * 0.1f) * 0.1f) + 1;
		if (DataManager.Instance.IsEnoughGem (diaCost)) {
			// Only tutorial step 31 is moved forward by this button.
			if (labObj.uiManager.tutorialPanel.tutorialStep == 31) {
				labObj.uiManager.TapTutorialUI ();
			}
			labObj.uiManager.BtnPlaySound ();
			DataManager.Instance.gameData.gem -= diaCost;
			// Only the remaining time is zeroed here; isDeveloping and isDeveloped are left
			// unchanged.
			data.remainDevelopeTime = 0;
			// Refreshing at once makes the timer read zero and the cost label show 1 straight
			// away.
			LoadTransportFacilityInfo ();
		}
		else {
			
			string text = string.Empty;
			if (Application.systemLanguage == SystemLanguage.Korean) { 
				text = "보석이 부족합니다";
			}
			else if (Application.systemLanguage == SystemLanguage.Japanese) { 
				text = "宝石が不足します";
			}
			else { 
				text = "Not enough Gems";
			}
			labObj.uiManager.ShowAlert (text);
		}
		labObj.gameManager.SaveMyGame ();
	}
}
