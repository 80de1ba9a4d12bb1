using System.Collections;
using UnityEngine;

/// <summary>
/// 세계수요 : 제품 하나의 세계 수요 합계
/// </summary>
public class WorldNeedsGridItem : MonoBehaviour
{
    public WorldMap worldMapObj;
    public int productIndex;
    public int oneProductWorldTotalCount;

    public UISprite productImgSprite;
    public UILabel needsCountLbl;

    public void Init()
    {
        productImgSprite.spriteName = productIndex.ToString();
        needsCountLbl.text = string.Format("{0:n0}", oneProductWorldTotalCount);
    }

    // 이 제품을 원하는 국가 목록 보기
    public void ShowProductCountryNeeds()
    {
        worldMapObj.uiManager.BtnPlaySound();
        worldMapObj.SetProductCountryNeeds(DataManager.Instance.productDataList[productIndex]);
    }
}
