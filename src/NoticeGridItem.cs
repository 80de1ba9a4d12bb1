using UnityEngine;

/// <summary>
/// 알림 목록 : 알림 하나
/// </summary>
public class NoticeGridItem : UIReuseScrollViewCell
{
    public NoticeData data;
    public UILabel noticeDetailLbl;
    public GameObject newIconObj;

    public override void UpdateData(IReuseCellData CellData)
    {
        NoticeData cellData = CellData as NoticeData;
        if (cellData == null)
            return;

        data = cellData;
        noticeDetailLbl.text = data.noticeDetail;
        newIconObj.SetActive(data.isNew);
    }
}
