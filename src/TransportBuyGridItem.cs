using System.Collections;
using UnityEngine;

/// <summary>
/// 운송기기 구입 : 살 수 있는 운송기기 하나
/// </summary>
public class TransportBuyGridItem : UIReuseScrollViewCell
{
    public TransportData data;
    public TransportPanel transportPanel;

    public UISprite transportImgSprite;
    public UILabel nameLbl;
    public UILabel costLbl;
    public UILabel loadingVolumeLbl;
    public UILabel durabilityLbl;
    public UILabel speedLbl;

    string strNotEnoughCoin;

    public override void UpdateData(IReuseCellData CellData)
    {
        TransportData cellData = CellData as TransportData;
        if (cellData == null)
            return;

        data = cellData;
        transportPanel = NGUITools.FindActive<TransportPanel>()[0];
        SetMuliLang();
        LoadTransportInfo();
    }

    public void SetMuliLang()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
            strNotEnoughCoin = "코인이 부족합니다";
        else if (Application.systemLanguage == SystemLanguage.Japanese)
            strNotEnoughCoin = "コインが不足します";
        else
            strNotEnoughCoin = "Not enough Coins";
    }

    public void LoadTransportInfo()
    {
        transportImgSprite.spriteName = data.index.ToString();
        nameLbl.text = StatManagerScript.statDB.GetTransportName(data.index);
        costLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetTransportCost(data.index));
        loadingVolumeLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetTransportLoadingVolume(data.index));
        durabilityLbl.text = StatManagerScript.statDB.GetTransportDurability(data.index).ToString();
        speedLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetTransportSpeed(data.index));
    }

    // 운송기기 구입
    public void BuyTransport()
    {
        transportPanel.uiManager.TapTutorialUI();
        int cost = StatManagerScript.statDB.GetTransportCost(data.index);
        if (DataManager.Instance.IsEnoughCoin(cost))
        {
            transportPanel.uiManager.BtnPlaySound();
            DataManager.Instance.gameData.gold -= cost;
            DataManager.Instance.NewTransportBoughtData(data.index);
            transportPanel.gameManager.SaveMyGame();
        }
        else
        {
            transportPanel.uiManager.ShowAlert(strNotEnoughCoin);
        }
    }
}
