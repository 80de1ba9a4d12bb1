using UnityEngine;

public partial class MapIcon
{
    // 선택한 국가 아이콘만 올려서 표시 (ResetIcon으로 되돌림)
    public void ActiveIcon()
    {
        for (int i = 0; i < worldMapObj.mapIconList.Count; i++)
        {
            worldMapObj.mapIconList[i].ResetIcon();
        }
        iconSprite.transform.localPosition = new Vector3(0, 17f, 0);
    }
}
