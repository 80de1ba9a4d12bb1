/*
 * Mirrors the shared notice list in a reusable scroll grid, with the newest notices first. After
 * clearing all notices or marking them all read, it rebuilds the grid from the data.
 */
using UnityEngine;
using DG.Tweening;

public class NoticePanel : MonoBehaviour {
    public UIManager uiManager;

    public UIReuseScrollView noticeScrollView;

    [Header("무한스크롤")]
    private UIReuseGrid grid;

    public UIReuseGrid Grid {
        get { return grid; }
    }

    private void Awake() {
        // The grid reference is only available after Awake, so the other methods expect Awake to
        // have run first.
        grid = noticeScrollView.GetComponentInChildren<UIReuseGrid>();
    }

    public void InitNoticeScrollView() {
        // Clearing the grid first keeps repeated calls from stacking duplicate cells.
        EV_RemoveAll();
        // Walking backwards puts the last list entry on top. Index keeps the list position, so
        // with three notices the grid receives indices 2, 1, 0.
        for (int i = DataManager.Instance.noticeDataList.Count - 1; i >= 0; i--){
            NoticeData data = DataManager.Instance.noticeDataList[i];
            data.Index = i;
            grid.AddItem(data, false);
        }
        grid.UpdateAllCellData();
    }

    public void RemoveAllNoticeList() {
        uiManager.BtnPlaySound();
        DataManager.Instance.RemoveAllNoticeData();
        this.InitNoticeScrollView();
    }

    public void OffAllIsNew() {
        uiManager.BtnPlaySound();
        for (int i = 0; i < DataManager.Instance.noticeDataList.Count; i++){
            DataManager.Instance.noticeDataList[i].isNew = false;
        }
        this.InitNoticeScrollView();
    }

    public void EV_Remove(int idx) {
        grid.RemoveItem(grid.GetCellData(idx), true);
    }

    public void EV_RemoveAll() {
        grid.ClearItem(true);
    }

}
