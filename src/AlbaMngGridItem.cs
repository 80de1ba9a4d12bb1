using System.Collections;
using UnityEngine;

/// <summary>
/// 알바 한 명의 정보 줄 (알바 관리, 레일 알바 배정)
/// </summary>
public class AlbaMngGridItem : UIReuseScrollViewCell
{
    public AlbaData data;
    public UIManager uiManager;
    public GameManager gameManager;

    public UISprite albaImgSprite;
    public UILabel nameLbl;
    public UILabel lvLbl;
    public UILabel payLbl;
    public UILabel fatigueLbl;
    public UILabel stressLbl;
    public UILabel factoryLbl;
    public GameObject strikeObj;

    public override void UpdateData(IReuseCellData CellData)
    {
        AlbaData cellData = CellData as AlbaData;
        if (cellData == null)
            return;

        data = cellData;
        Init();
    }

    public void Init()
    {
        StopAllCoroutines();
        StartCoroutine(InitCoroutine());
    }

    public IEnumerator InitCoroutine()
    {
        while (true)
        {
            albaImgSprite.spriteName = data.index.ToString();
            nameLbl.text = StatManagerScript.statDB.GetAlbaName(data.index);
            lvLbl.text = (data.lv + 1).ToString();
            payLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetAlbaPay(data.index, data.lv));
            fatigueLbl.text = data.fatigue.ToString();
            stressLbl.text = data.stress.ToString();
            if (data.factoryIndex < 0)
                factoryLbl.text = "-";
            else
                factoryLbl.text = (data.factoryType == Enums.FACTORY_TYPE.MAKE ? "M" : "P") + data.factoryIndex.ToString("D2");
            strikeObj.SetActive(data.isStrike);
            yield return null;
        }
    }

    // 레일 정보창에서 이 알바를 레일에 배치
    public void AssignAlbaToRail()
    {
        NGUITools.FindActive<FactoryInfo>()[0].AssignAlba(data);
    }
}
