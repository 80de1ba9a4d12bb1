using UnityEngine;

/// <summary>
/// 운송기기 배치 : 배치되지 않은 운송기기 하나
/// </summary>
public class TransportAssignGridItem : UIReuseScrollViewCell
{
    public TransportData data;
    public AssignTransport assignTransportPanelObj;

    public UISprite transportImgSprite;
    public UILabel nameLbl;
    public UILabel loadingVolumeLbl;
    public UILabel durabilityLbl;
    public UILabel speedLbl;

    public override void UpdateData(IReuseCellData CellData)
    {
        TransportData cellData = CellData as TransportData;
        if (cellData == null)
            return;

        data = cellData;
        assignTransportPanelObj = NGUITools.FindActive<AssignTransport>()[0];
        transportImgSprite.spriteName = data.index.ToString();
        nameLbl.text = StatManagerScript.statDB.GetTransportName(data.index);
        loadingVolumeLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetTransportLoadingVolume(data.index));
        durabilityLbl.text = data.durability.ToString();
        speedLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetTransportSpeed(data.index));
    }

    // 이 운송기기를 고른 국가의 수요에 배치
    public void AssignTransportToNeeds()
    {
        assignTransportPanelObj.uiManager.TapTutorialUI();
        assignTransportPanelObj.uiManager.BtnPlaySound();
        data.isAssinged = true;
        data.isHaveProduct = false;
        data.volume = 0;
        data.currentDistance = 0;
        data.assignedCountryData = assignTransportPanelObj.countryData;
        data.assignedProductData = DataManager.Instance.productDataList[assignTransportPanelObj.productNeedsData.productDataIndex];
        assignTransportPanelObj.gameManager.SaveMyGame();
        assignTransportPanelObj.EV_Remove(data.Index);
    }
}
