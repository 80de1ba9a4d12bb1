using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 세계수요 : 고른 제품을 원하는 국가 하나
/// </summary>
public class ProductCountryNeedsGridItem : MonoBehaviour
{
    public CountryData countryData;
    public ProductData productData;
    public int needsCount;

    public UISprite flagSprite;
    public UILabel countryNameLbl;
    public UILabel needsCountLbl;

    private void OnEnable()
    {
        StartCoroutine(InitCoroutine());
    }

    public IEnumerator InitCoroutine()
    {
        while (true)
        {
            needsCount = 0;
            List<ProductNeedsData> needsList = DataManager.Instance.productNeedsDataListArray[countryData.index];
            foreach (ProductNeedsData item in needsList)
            {
                if (item.productDataIndex == productData.index)
                    needsCount += item.needsCount - item.currentCount;
            }

            flagSprite.spriteName = countryData.index.ToString();
            countryNameLbl.text = StatManagerScript.statDB.GetCountrytName(countryData.index);
            needsCountLbl.text = string.Format("{0:n0}", needsCount);
            yield return null;
        }
    }
}
