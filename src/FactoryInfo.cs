using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 레일 정보창
/// 00 : 레일 정보
/// 01 : 제품 배정
/// 02 : 알바 배정
/// </summary>
public class FactoryInfo : MonoBehaviour
{
    public UIManager uiManager;
    public Rail rail;

    [Header("탭 메뉴")]
    public List<UISprite> tapList;
    public List<GameObject> contentList;

    [Header("제품 배정 오브젝트")]
    public UIReuseScrollView productScrollView;

    [Header("알바 배정 오브젝트")]
    public UIReuseScrollView albaScrollView;

    [Header("무한스크롤")]
    private UIReuseGrid grid;

    public UIReuseGrid Grid
    {
        get { return grid; }
    }

    private void OnEnable()
    {
        uiManager.activatedPopUp = gameObject;
        swapTap(tapList[0]);
    }

    public void swapTap(UISprite tapSprite)
    {
        for (int i = 0; i < tapList.Count; i++)
        {
            contentList[i].SetActive(false);
            tapList[i].spriteName = "tapOff";
        }

        int tapIndex = tapList.IndexOf(tapSprite);
        tapList[tapIndex].spriteName = "tapOn";
        contentList[tapIndex].SetActive(true);

        switch (tapIndex)
        {
            case 1:
                grid = productScrollView.GetComponentInChildren<UIReuseGrid>();
                LoadProductUI();
                break;
            case 2:
                grid = albaScrollView.GetComponentInChildren<UIReuseGrid>();
                LoadAlbaUI();
                break;
        }
    }

    // 고른 제품을 두 레일에 배정하고, 레일에 없는 제품으로 목록을 다시 만든다
    public void LoadProductUI()
    {
        if (rail.gridAssignedProductNumber >= 0)
        {
            rail.factory.makeRail.assignedProductNumber = rail.gridAssignedProductNumber;
            rail.factory.packRail.assignedProductNumber = rail.gridAssignedProductNumber;
            rail.gridAssignedProductNumber = -1;
            rail.LoadProductRailUI();
            uiManager.gameManager.SaveMyGame();
        }

        EV_RemoveAll();
        int idx = 0;
        for (int i = 0; i < DataManager.Instance.productDataList.Count; i++)
        {
            ProductData data = DataManager.Instance.productDataList[i];
            if (data.index == rail.assignedProductNumber)
                continue;

            data.Index = idx;
            grid.AddItem(data, false);
            idx++;
        }
        grid.UpdateAllCellData();
    }

    // 교체된 제품이 목록에 돌아온 뒤 셀 정보 갱신
    public void ReplaceProductItem()
    {
        grid.UpdateAllCellData();
    }

    // 고른 알바를 레일의 빈 자리에 배치하고, 배치되지 않은 알바로 목록을 다시 만든다
    public void LoadAlbaUI()
    {
        if (rail.gridAlbaOneIdx >= 0)
        {
            rail.albaOne = rail.MakeAlba(DataManager.Instance.albaDataList.Find(item => item.index == rail.gridAlbaOneIdx));
            rail.albaOneIdx = rail.gridAlbaOneIdx;
            rail.gridAlbaOneIdx = -1;
            rail.albaOne.Init();
        }
        if (rail.gridAlbaTwoIdx >= 0)
        {
            rail.albaTwo = rail.MakeAlba(DataManager.Instance.albaDataList.Find(item => item.index == rail.gridAlbaTwoIdx));
            rail.albaTwoIdx = rail.gridAlbaTwoIdx;
            rail.gridAlbaTwoIdx = -1;
            rail.albaTwo.Init();
        }
        rail.LoadAlbaRailUI();

        EV_RemoveAll();
        int idx = 0;
        for (int i = 0; i < DataManager.Instance.albaDataList.Count; i++)
        {
            AlbaData data = DataManager.Instance.albaDataList[i];
            if (data.factoryIndex >= 0)
                continue;

            data.Index = idx;
            grid.AddItem(data, false);
            idx++;
        }
        grid.UpdateAllCellData();
    }

    // 목록에서 고른 알바를 빈 자리에 올린다
    public void AssignAlba(AlbaData data)
    {
        uiManager.TapTutorialUI();
        if (rail.albaOne == null)
            rail.gridAlbaOneIdx = data.index;
        else if (rail.albaTwo == null)
            rail.gridAlbaTwoIdx = data.index;
        else
            return;

        LoadAlbaUI();
        uiManager.gameManager.SaveMyGame();
    }

    public void EV_Remove(int idx)
    {
        grid.RemoveItem(grid.GetCellData(idx), true);
    }

    public void EV_RemoveAll()
    {
        grid.ClearItem(true);
    }

    public void ClosePanel()
    {
        uiManager.BtnPlaySound();
        uiManager.TapTutorialUI();
        uiManager.activatedPopUp = null;
        gameObject.SetActive(false);
    }
}
