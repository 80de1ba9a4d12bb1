using UnityEngine;
using System.Collections;
using System;
using DG.Tweening; //Import the DoTween Code
using UnityEngine.UI;

/// <summary>
/// Reusable scroll cell for one product. It redraws every frame and enables the assign button only
/// when the factory level is high enough.
/// </summary>
public class ProductGridItem : UIReuseScrollViewCell
{
	public ProductData data; /// 제품 정보
    public FactoryInfo factoryInfo; /// 공장 창 객체

    public UISprite productImgSprite; /// 제품 이미지
    public UILabel productLvLbl; /// 제품 레벨 표시 UILabel
    public UILabel productValueLbl; /// 제품 가격
    public UILabel productIngredientLbl; /// 원가
    public UILabel laborPowerLbl; /// 노동력
    public UILabel railLvLbl; /// 열차 레벨

    public BoxCollider assignProductBoxCollider; /// 끌어서 적용시킬 제품 아이콘 콜라이더
    public GameObject assignBtnObj; /// 이 제품을 배정시킬 수 있다.
    public GameObject disableBtnObj;


    public override void UpdateData( IReuseCellData CellData )
    {
        ProductData data = CellData as ProductData;

        if (data == null)
            return;

        this.data = data;
        // Takes the first active FactoryInfo. If none is active, indexing the empty result throws.
        factoryInfo = NGUITools.FindActive<FactoryInfo>()[0];
        Init();
    }

    public void Init()
	{
		assignProductBoxCollider.enabled = true;
		assignProductBoxCollider.gameObject.SetActive(true);
        StopAllCoroutines(); // 재사용된 셀의 이전 루프를 멈춘다
        StartCoroutine(InitCoroutine());
    }

    // 제품과 관련된 정보 업데이트
    public IEnumerator InitCoroutine()
    {
        // Nothing is drawn until one frame after Init.
        yield return null;

        // Runs until the cell stops its coroutines or its object is deactivated. Level and factory
        // changes therefore show without another UpdateData call.
        while(true)
        {
            productImgSprite.spriteName = data.index.ToString();
            productLvLbl.text = data.lv.ToString();
            productValueLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductValue(data.index, data.lv));
            productIngredientLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductIngredient(data.index, data.lv));
            laborPowerLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductClickCount(data.index, data.lv));
            railLvLbl.text = StatManagerScript.statDB.GetProductFactoryLv(data.index).ToString();

            int curFactoryLv = factoryInfo.rail.factory.makeRail.factoryLv; // 현재 공장 레벨을 가져옴
            int procLv = StatManagerScript.statDB.GetProductFactoryLv(data.index); // 이 제품이 요구하는 공장 레벨을 가져옴

            // Equal levels count as enough to assign.
            if(procLv <= curFactoryLv) // 요구하는 레벨이 같거나 낮으면
            {
                assignBtnObj.SetActive(true);
                disableBtnObj.SetActive(false);
            }
            else // But, 높으면 버튼 비활성화
            {
                assignBtnObj.SetActive(false);
                disableBtnObj.SetActive(true);
            }
            
            yield return null;
        }
    }

    // 이 제품을 배정시키고 공장 정보를 갱신시킨다.
    public void HideAndAssignProduct()
    {
        // The rail stores data.index, while removal goes by data.Index.
        factoryInfo.rail.gridAssignedProductNumber = data.index; // 배정할 제품
        factoryInfo.EV_Remove(data.Index); // 이 제품 아이템을 삭제시킨다.
        factoryInfo.LoadProductUI(); // 제품 리스트를 다시 불러온다.
        // The collider is turned back on because this cell object is reused for later items.
        assignProductBoxCollider.enabled = true;
        assignProductBoxCollider.gameObject.SetActive(true);
    }

    // 이 제품을 교체시키고 공장 정보를 갱신시킨다.
    public void HideAndReplaceProduct()
    {
        factoryInfo.rail.gridAssignedProductNumber = data.index; // 교체할 제품
        factoryInfo.EV_Remove(data.Index); // 이 제품 아이템을 삭제시킨다.
        factoryInfo.LoadProductUI(); // 제품 리스트를 다시 불러온다.
        assignProductBoxCollider.enabled = true;
        assignProductBoxCollider.gameObject.SetActive(true);
        // This is the only difference from HideAndAssignProduct, and it runs after the list
        // reload.
        factoryInfo.ReplaceProductItem();
    }

}
