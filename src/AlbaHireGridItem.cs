using System.Collections;
using UnityEngine;

/// <summary>
/// 알바 고용 : 고용할 수 있는 알바 한 명
/// </summary>
public class AlbaHireGridItem : UIReuseScrollViewCell
{
    public AlbaData data;
    public AlbaPanel albaPanel;

    public UISprite albaImgSprite;
    public UILabel nameLbl;
    public UILabel costLbl;
    public UILabel factoryLvLbl;
    public GameObject hireBtnObj;
    public GameObject lockObj;

    string strNotEnoughCoin;
    string strLowFactoryLv;

    public override void UpdateData(IReuseCellData CellData)
    {
        AlbaData cellData = CellData as AlbaData;
        if (cellData == null)
            return;

        data = cellData;
        albaPanel = NGUITools.FindActive<AlbaPanel>()[0];
        SetMuliLang();
        StopAllCoroutines();
        StartCoroutine(InitCoroutine());
    }

    public void SetMuliLang()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            strNotEnoughCoin = "코인이 부족합니다";
            strLowFactoryLv = "공장 레벨이 부족합니다";
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            strNotEnoughCoin = "コインが不足します";
            strLowFactoryLv = "工場レベルが不足します";
        }
        else
        {
            strNotEnoughCoin = "Not enough Coins";
            strLowFactoryLv = "Factory level is too low";
        }
    }

    public IEnumerator InitCoroutine()
    {
        while (true)
        {
            albaImgSprite.spriteName = data.index.ToString();
            nameLbl.text = StatManagerScript.statDB.GetAlbaName(data.index);
            costLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetAlbaCost(data.index));
            factoryLvLbl.text = StatManagerScript.statDB.GetAlbaFactoryLv(data.index).ToString();
            bool isOpen = StatManagerScript.statDB.GetAlbaFactoryLv(data.index) <= albaPanel.facMaxLv;
            hireBtnObj.SetActive(isOpen);
            lockObj.SetActive(!isOpen);
            yield return null;
        }
    }

    // 알바 고용 : 공장 레벨과 코인을 확인하고 고용 목록으로 옮긴다
    public void HireAlba()
    {
        albaPanel.uiManager.TapTutorialUI();
        int cost = StatManagerScript.statDB.GetAlbaCost(data.index);
        if (StatManagerScript.statDB.GetAlbaFactoryLv(data.index) > albaPanel.facMaxLv)
        {
            albaPanel.uiManager.ShowAlert(strLowFactoryLv);
            return;
        }
        if (!DataManager.Instance.IsEnoughCoin(cost))
        {
            albaPanel.uiManager.ShowAlert(strNotEnoughCoin);
            return;
        }

        albaPanel.uiManager.BtnPlaySound();
        DataManager.Instance.gameData.gold -= cost;
        DataManager.Instance.NewAlbaData(data);
        DataManager.Instance.albaOriginalDataList.Remove(data);
        albaPanel.gameManager.SaveMyGame();

        albaPanel.EV_RemoveAll();
        albaPanel.InitAlbaHireScrollView();
    }
}
