using UnityEngine;

/// <summary>
/// 레일 위의 재료(제작) / 상자(포장)
/// </summary>
public class Ingredient : MonoBehaviour
{
    public IngredientData data;

    public UISprite ingredientSprite;
    public UISprite ingredientGuageSprite;
    public UISprite boxSprite;
    public UISprite boxGuageSprite;
    public GameObject boxOpenBgObj;

    public Alba alba; // 이 재료를 작업중인 알바

    // 제품의 클릭 수
    public float GetClickCount()
    {
        return StatManagerScript.statDB.GetProductClickCount(data.productNumber, DataManager.Instance.productDataList[data.productNumber].lv);
    }

    public bool IsMakeEnd()
    {
        return data.isFinished || data.makeCount >= GetClickCount();
    }

    // 제작 레일 : 게이지와 완성 표시
    public void IngredientUpdate()
    {
        ingredientGuageSprite.fillAmount = Mathf.Clamp01(data.makeCount / GetClickCount());
        if (IsMakeEnd())
        {
            data.isFinished = true;
            ingredientSprite.spriteName = data.productNumber.ToString();
            ingredientGuageSprite.gameObject.SetActive(false);
        }
        else
        {
            ingredientSprite.spriteName = "icnIngredientL";
            ingredientGuageSprite.gameObject.SetActive(true);
        }
    }

    // 포장 레일 : 상자 게이지와 포장 완료 표시
    public void PackUpdate()
    {
        boxGuageSprite.fillAmount = Mathf.Clamp01(data.makeCount / GetClickCount());
        if (IsMakeEnd())
        {
            data.isFinished = true;
            boxSprite.spriteName = "boxClose";
            boxGuageSprite.gameObject.SetActive(false);
            boxOpenBgObj.SetActive(false);
        }
        else
        {
            boxSprite.spriteName = "boxOpen";
        }
    }
}
