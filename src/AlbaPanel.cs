/*
 * Drives the two-tab Alba panel: tab 0 manages owned workers and tab 1 hires new ones. Switching
 * tabs rebinds the shared reusable grid to that tab's scroll view, clears it, and refills it from
 * a DataManager list sorted by index. Opening the panel always starts on tab 0 and registers it
 * with UIManager as the active popup. Closing it undoes that registration.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 알바 관리 / 고용 패널
/// 01 : 알바 관리
/// 02 : 알바 고용
/// </summary>
public class AlbaPanel : MonoBehaviour
{
    public GameManager gameManager;
    public UIManager uiManager;

    public GameObject panelObj;

    public GameObject noAlbaAlertObj;

    [Header("스크롤 리스트 동적 이동 보정치")]
    public float hireAlbaScrollViewFactor;

    [Header("탭 메뉴")]
    public System.Collections.Generic.List<UISprite> tapList;
    public System.Collections.Generic.List<GameObject> contentList;

    [Header("알바관리 오브젝트")]
    public UIReuseScrollView albaMngScrollView;

    [Header("알바고용 오브젝트")]
    public System.Collections.Generic.List<int> factoryLvList;
    public int facMaxLv;
    public UIReuseScrollView albaHireScrollView;

    [Header("무한스크롤")]
    private UIReuseGrid grid;

    public UIReuseGrid Grid
    {
        get
        {
            return grid;
        }
    }

    private void OnEnable()
    {
        // tapList and contentList must line up by position, and tapSprite must be one of tapList's
        // entries.
        swapTap(tapList[0]);

        uiManager.activatedPopUp = gameObject;
    }

    /// <summary>
    /// 탭 바꾸기
    /// </summary>
    /// <param name="tapSprite"></param>
    public void swapTap(UISprite tapSprite)
    {
        for (int i = 0; i < tapList.Count; i++)
        {
            contentList[i].SetActive(false);
            tapList[i].spriteName = "tapOff";
        }

        int tapIndex = tapList.IndexOf(tapSprite);

        tapList[tapIndex].spriteName = "tapOn";
        // Any coroutine running on this panel is stopped before the new tab's content is built.
        StopAllCoroutines();

        contentList[tapIndex].SetActive(true);

        switch (tapIndex)
        {
            case 0:
                grid = albaMngScrollView.GetComponentInChildren<UIReuseGrid>();
                // After the clear, DataList is empty, so the list below is rebuilt on every tab
                // switch.
                EV_RemoveAll();
                InitAlbaScrollView();
                break;

            case 1:
                uiManager.TapTutorialUI();

                GetFactoryLv();
                grid = albaHireScrollView.GetComponentInChildren<UIReuseGrid>();
                EV_RemoveAll();
                InitAlbaHireScrollView();
                break;
        }

        uiManager.BtnPlaySound();
    }

    public void EV_Remove(int idx)
    {
        // idx is a cell position in the current grid.
        grid.RemoveItem(grid.GetCellData(idx), true);
    }

    public void EV_RemoveAll()
    {
        grid.ClearItem(true);
    }

    public void InitAlbaScrollView()
    {
        // The grid is left alone if it already holds items.
        if (grid.DataList.Count > 0)
        {
            return;
        }

        var sortList = DataManager.Instance.albaDataList;
        // The shared DataManager list is sorted in place, so every other reader sees the new
        // order. Index records each item's position after the sort.
        sortList.Sort(SortIndexAlbaMngGridItem);

        for (int i = 0; i < sortList.Count; i++)
        {
            var albaData = sortList[i];
            albaData.Index = i;
           
            grid.AddItem(albaData, false);
        }

        // ↑에서 false인 부분대신 아래 문을 추가 하면 정상
        grid.UpdateAllCellData();
    }

    public int SortIndexAlbaMngGridItem(AlbaData a, AlbaData b)
    {
        return a.index.CompareTo(b.index);
    }
    
    public void GetFactoryLv()
    {
        // The list is appended to without clearing, so each visit to tab 1 adds the levels again.
        // Max is unaffected by the duplicates but throws if there are no factories.
        for (int i=0; i<gameManager.factoryList.Count; i++)
        {
            factoryLvList.Add(gameManager.factoryList[i].makeRail.factoryLv);
        }

        facMaxLv = factoryLvList.Max();
    }

    public void InitAlbaHireScrollView()
    {
        if (grid.DataList.Count > 0)
        {
            return;
        }

        // The hire tab lists albaOriginalDataList, not the owned workers.
        var sortList = DataManager.Instance.albaOriginalDataList;
        sortList.Sort(SortIndexAlbaHireGridItem);

        for (int i = 0; i < sortList.Count; i++)
        {
            var albaData = sortList[i];
            albaData.Index = i;

            grid.AddItem(albaData, false);
        }

        // ↑에서 false인 부분대신 아래 문을 추가 하면 정상
        grid.UpdateAllCellData();
    }

    public int SortIndexAlbaHireGridItem(AlbaData a, AlbaData b)
    {
        return a.index.CompareTo(b.index);
    }

    public void ClosePanel()
    {
        uiManager.TapTutorialUI();

        // The main UI is reset to its first tab before the popup registration is cleared and the
        // panel is hidden.
        uiManager.swapTap(uiManager.tapList[0]);

        uiManager.activatedPopUp = null;

        panelObj.SetActive(false);
    }
}
