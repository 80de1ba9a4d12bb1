using System.Collections;
using DG.Tweening;
using UnityEngine;

public partial class Alba
{
    public float workInterval = 0.5f; // 한 번 작업하는 시간

    /// <summary>
    /// 알바 작업 루프
    /// 재료 찾기 → 달려가기 → 제작/포장 → 일당 지급, 피로도/스트레스가 차면 쉬기, 일당을 못 받으면 파업
    /// </summary>
    public IEnumerator MakeCoroutine()
    {
        yield return null;
        WaitForSeconds delay = new WaitForSeconds(workInterval);
        if (data.fatigue <= 0) data.fatigue = GetAlbaFatigue();
        if (data.stress <= 0) data.stress = GetAlbaStress();

        while (true)
        {
            // 파업중이면 일당을 받을 때까지 쉰다
            if (data.isStrike)
            {
                SetIdleAnim();
                PayAlbaCost();
                yield return delay;
                continue;
            }

            // 피로도 회복
            if (data.fatigue <= 0)
            {
                targetIngredientReset();
                SetIdleAnim();
                float recoverTime = GetAlbaFatigue() / recoverFatigueFactor;
                yield return RecoverFatigueTween(recoverTime).WaitForCompletion();
                data.fatigue = GetAlbaFatigue();
                continue;
            }

            // 스트레스 회복
            if (data.stress <= 0)
            {
                targetIngredientReset();
                SetIdleAnim();
                float recoverTime = GetAlbaStress() / recoverStressFactor;
                yield return RecoverStressTween(recoverTime).WaitForCompletion();
                data.stress = GetAlbaStress();
                continue;
            }

            if (targetIngredient == null || !rail.ingredientList.Contains(targetIngredient) || targetIngredient.IsMakeEnd())
            {
                targetIngredientReset();
                targetIngredient = GetTargetIngredient();
                if (targetIngredient == null)
                {
                    SetIdleAnim();
                    yield return null;
                    continue;
                }
                targetIngredient.alba = this;
            }

            // 타겟까지 달려가기
            SetAlbaSpeed();
            float albaX = transform.position.x;
            float targetX = targetIngredient.transform.position.x;
            if (Mathf.Abs(targetX - albaX) > targetDistanceRange)
            {
                SetRunAnim();
                turnDirection(albaX, targetX);
                float step = Mathf.Min(albaSpeed * Time.deltaTime, Mathf.Abs(targetX - albaX));
                transform.position = new Vector3(albaX + (targetX > albaX ? step : -step), transform.position.y, transform.position.z);
                yield return null;
                continue;
            }

            // 제작 / 포장
            SetMakeAnim();
            yield return delay;
            if (targetIngredient == null || !rail.ingredientList.Contains(targetIngredient))
                continue;

            if (rail.factoryType == Enums.FACTORY_TYPE.MAKE)
            {
                targetIngredient.data.makeCount += StatManagerScript.statDB.GetAlbaMake(data.index, data.lv);
                targetIngredient.IngredientUpdate();
            }
            else
            {
                targetIngredient.data.makeCount += StatManagerScript.statDB.GetAlbaPack(data.index, data.lv);
                targetIngredient.PackUpdate();
            }

            data.fatigue--;
            data.stress--;
            sprFatigueBar.fillAmount = (float)data.fatigue / GetAlbaFatigue();
            sprStressBar.fillAmount = 1f - (float)data.stress / GetAlbaStress();

            if (targetIngredient.IsMakeEnd())
            {
                targetIngredientReset();
                data.pay += StatManagerScript.statDB.GetAlbaPay(data.index, data.lv);
                PayAlbaCost();
                if (data.isStrike)
                {
                    strikeIconObj.transform.DOScale(Vector3.one * 1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetId("strike_" + data.index);
                }
            }
        }
    }
}
