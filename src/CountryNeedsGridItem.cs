using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 국가수요 : 한 국가의 수요 하나
/// </summary>
public class CountryNeedsGridItem : UIReuseScrollViewCell
{
    public int countryIndex;
    public int needsIndex;
    public WorldMap worldMapObj;

    public UISprite productImgSprite;
    public UILabel productNameLbl;
    public UILabel needsCountLbl;
    public UILabel currentCountLbl;
    public UISprite needsGuageSprite;
    public GameObject assignedObj;

    public override void UpdateData(IReuseCellData CellData)
    {
        CountryData cellData = CellData as CountryData;
        if (cellData == null)
            return;

        countryIndex = cellData.index;
        needsIndex = cellData.Index;
        worldMapObj = NGUITools.FindActive<WorldMap>()[0];
        StopAllCoroutines();
        StartCoroutine(InitCoroutine());
    }

    public ProductNeedsData GetNeedsData()
    {
        List<ProductNeedsData> needsList = DataManager.Instance.productNeedsDataListArray[countryIndex];
        return needsIndex < needsList.Count ? needsList[needsIndex] : null;
    }

    public IEnumerator InitCoroutine()
    {
        while (true)
        {
            ProductNeedsData needsData = GetNeedsData();
            if (needsData != null)
            {
                productImgSprite.spriteName = needsData.productDataIndex.ToString();
                productNameLbl.text = StatManagerScript.statDB.GetProductName(needsData.productDataIndex);
                needsCountLbl.text = string.Format("{0:n0}", needsData.needsCount);
                currentCountLbl.text = string.Format("{0:n0}", needsData.currentCount);
                needsGuageSprite.fillAmount = (float)needsData.currentCount / needsData.needsCount;
                assignedObj.SetActive(needsData.assignedTransportDataIndex != DataManager.Instance.transportBoughtDataList[0].index);
            }
            yield return null;
        }
    }

    // 이 수요에 운송기기 배치창 열기
    public void OpenAssignTransport()
    {
        worldMapObj.assignTransportPanelObj.productNeedsData = GetNeedsData();
        worldMapObj.AssignTransportToCountry();
    }
}
