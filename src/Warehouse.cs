using UnityEngine;

/// <summary>
/// 창고 팝업 : 제품별 재고 목록
/// </summary>
public class Warehouse : MonoBehaviour
{
    public UIManager uiManager;
    public UIReuseScrollView warehouseScrollView;
    public UILabel totalCountLbl;

    [Header("무한스크롤")]
    private UIReuseGrid grid;

    private void OnEnable()
    {
        uiManager.activatedPopUp = gameObject;
        refreshGird();
    }

    public void refreshGird()
    {
        grid = warehouseScrollView.GetComponentInChildren<UIReuseGrid>();
        grid.ClearItem(true);
        for (int i = 0; i < DataManager.Instance.productDataList.Count; i++)
        {
            WarehouseCellData data = new WarehouseCellData();
            data.Index = i;
            data.productIdx = DataManager.Instance.productDataList[i].index;
            grid.AddItem(data, false);
        }
        grid.UpdateAllCellData();
        totalCountLbl.text = DataManager.Instance.warehouseData.totalCount + " / " + StatManagerScript.statDB.GetWarehouseVolume(DataManager.Instance.warehouseData.lv);
    }

    public void ClosePanel()
    {
        uiManager.BtnPlaySound();
        uiManager.swapTap(uiManager.tapList[0]);
        uiManager.activatedPopUp = null;
        gameObject.SetActive(false);
    }
}
