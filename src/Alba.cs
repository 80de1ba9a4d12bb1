/*
 * Runs one Alba worker on a rail. It reads speed, fatigue and stress from
 * StatManagerScript.statDB, keyed by the worker's index, level and rail. Wages are paid from the
 * player's gold, and the worker goes on strike when the gold is short. Each step picks an
 * unclaimed, unfinished ingredient from the rail and turns the sprite to face it. Fatigue and
 * stress bars are animated with DOTween, and named states are mapped onto three Animator booleans.
 * Init must run first so the Animator has a controller before any state is set.
 */
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class Alba : MonoBehaviour
{
    public AlbaData data;
    public Rail rail;

    public UISprite sprFatigueBar;
    public UISprite sprFatigueBarBg;

    public UISprite sprStressBar;
    public UISprite sprStressBarBg;

    public UI2DSprite sprite2d;

    /// <summary>
    /// ObscuredFloat keeps these values obscured in memory while reading like a normal float.
    /// </summary>
    ObscuredFloat recoverFatigueFactor = 10;    //피로회복속도계수
    ObscuredFloat recoverStressFactor = 10;

    float targetDistanceRange = 30;    //타겟을 찾는 범위

    Ingredient targetIngredient;
    public Animator anim;
    public float albaSpeed;

    public GameObject strikeIconObj;
    public GameObject strikeCoinObj;
    public GameObject strikeLblObj;

    public void Init()
    {
        // The controller is loaded before SetAnimState, so the Idle, Run and Fall booleans are
        // written to this worker's own controller.
        changeAniCon();

        SetAnimState("Idle");

        StartCoroutine(MakeCoroutine());

    }
    public void SetAlbaSpeed()
    {
        // The result is cached in albaSpeed, and nothing in this class refreshes it, so call this
        // again after data.lv or rail changes.
        albaSpeed = StatManagerScript.statDB.GetAlbaSpeed(data.index, data.lv, rail);
    }

    public int GetAlbaFatigue()
    {
        int AlbaFatigue = StatManagerScript.statDB.GetAlbaFatigue(data.index, data.lv, rail);
        return AlbaFatigue;
    }

    public int GetAlbaStress()
    {
        int AlbaStress = StatManagerScript.statDB.GetAlbaStress(data.index, data.lv, rail);
        return AlbaStress;
    }

    public void PayAlbaCost ()
    {
        // With pay 100 and gold 250, gold becomes 150 and is saved, and pay is zeroed so the same
        // wage is not charged twice.
        if(DataManager.Instance.IsEnoughCoin (data .pay))
        {
            DataManager.Instance.gameData.gold -= data.pay;
            DataManager.Instance.SaveGameData();
            data.pay = 0;
            if(data .isStrike == true)
            {
                // For index 3 the id is "strike_3". Passing false to Kill stops the tween where it
                // is without jumping to its end.
                string strTweenId = "strike_" + data.index;
                DOTween.Kill(strTweenId, false);

                strikeIconObj.SetActive (false);
            }

            data.isStrike = false;
        }
        else
        {
            strikeIconObj.SetActive(true);
            data.isStrike = true;
        }
    }

    public void targetIngredientReset()
    {
        // Both sides of the claim are cleared so GetTargetIngredient lets other workers pick this
        // ingredient again.
        if (targetIngredient != null)
        {
            targetIngredient.alba = null;
        }
        targetIngredient = null;
    }

    public void turnDirection(float albaX, float ingredientX)
    {
        float dir;
        // Equal x counts as facing right (dir 1).
        if (albaX <= ingredientX)
        {
            dir = 1f;
        }
        else
        {
            dir = -1f;
        }

        Vector3 ls = transform.localScale;
        // Scale x is set to exactly 1 or -1, which discards any other x magnitude.
        ls.x = dir;
        transform.localScale = ls;

        Vector3 ls2 = sprFatigueBar.transform.localScale;
        ls2.x = dir;
        sprFatigueBar.transform.localScale = ls2;
        // The stress bar takes a copy of the fatigue bar's scale, so its y and z follow the
        // fatigue bar.
        sprStressBar.transform.localScale = ls2;

        // The coin and label reuse the worker's own scale vector, so they flip with it.
        strikeCoinObj.transform.localScale = ls;
        strikeLblObj.transform.localScale = ls;
    }

    /// <summary>
    /// 피로도 회복 연출
    /// </summary>
    public Sequence RecoverFatigueTween(float recoverTime)
    {
        // The id "recoverFatigue_" + index lets this tween be looked up or killed by worker.
        // Recovery fills the fatigue bar up to 1.
        Sequence fatigueRecoverTween = DOTween.Sequence().SetId ("recoverFatigue_" + data.index);
        fatigueRecoverTween.Join(sprFatigueBar.DOFillAmount(1f, recoverTime));
        return fatigueRecoverTween;
    }

    /// <summary>
    /// 스트레스도 회복 연출
    /// </summary>
    public Sequence RecoverStressTween(float recoverTime)
    {
        Sequence stressRecoverTween = DOTween.Sequence().SetId("recoverStress_" + data.index);
        // Stress recovery runs the other way from fatigue and empties the bar to 0.
        stressRecoverTween.Join(sprStressBar.DOFillAmount (0f, recoverTime));
        return stressRecoverTween;
    }

    public Ingredient GetTargetIngredient()
    {
        if(rail .ingredientList.Count == 0)
        {
            return null;
        }

        // The scan runs from the end, so the most recently listed ingredient that is unclaimed and
        // not finished wins. Null means there is nothing to take.
        for (int i = rail.ingredientList.Count - 1; i >= 0; i--)
        {
            Ingredient temp = rail.ingredientList[i];

            //누군가 선점한 제품인경우 다음 제품을 타겟으로 잡기
            if (temp.alba != null)
                continue;

            if (!temp.IsMakeEnd())
            {
                return temp;
            }
        }

        return null;
    }

    public void SpriteDepthChange()
    {
        // Normal layers are sprite 2, backgrounds 3 and bars 4. The bottom factory uses 5, 6 and
        // 7.
        int depth = 2;

        //최하단 공장의 알바인 경우 뒤로 보냄
        if (data.factoryDepth == 0)
        {
            depth = 5;
        }

        sprite2d.depth = depth;
        sprFatigueBarBg.depth = ++depth;
        sprStressBarBg.depth = depth;
        sprFatigueBar.depth = ++depth;
        sprStressBar.depth = depth;
    }

    public void changeAniCon()
    {
        // For index 7 this loads "AlbaAnims/7_AniController". If the asset is missing or of
        // another type, the as cast gives null.
        string resName = "AlbaAnims/" + data.index.ToString () + "_AniController";
        anim.runtimeAnimatorController = Resources.Load(resName) as RuntimeAnimatorController;
    }

    public void SetIdleAnim ()
    {
        SetAnimState("Idle");
    }

    public void SetMakeAnim()
    {
        SetAnimState("Make");
    }

    public void SetRunAnim()
    {
        SetAnimState("Run");
    }
    public void SetAnimState (string state)
    {
        switch (state)
        {
            case "Idle":
                anim.SetBool("Idle", true);
                anim.SetBool("Run", false);
                anim.SetBool("Fall", false);
                break;

            case "Run":
                anim.SetBool("Idle", false);
                anim.SetBool("Run", true);
                anim.SetBool("Fall", false);
                break;

            // The "Make" state is shown by the Fall parameter. An unknown state leaves all three
            // booleans unchanged.
            case "Make":
                anim.SetBool("Idle", false);
                anim.SetBool("Run", false);
                anim.SetBool("Fall", true);
                break;

            default:
                break;
        }
    }
}
