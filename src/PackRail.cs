/*
 * Runs the packing stage of a factory line on top of the Rail base class. A coroutine restores
 * saved boxes, then loops. On each pass it takes the last finished item from the same factory's
 * make rail when slot 0 is free and enough ingredient stock remains. It charges the cost to game
 * data, animates the item in and drops it as a box at the front of ingredientList. Finished packs
 * collect in ingredientEndList, and the last one is sent to the warehouse on a pass where
 * IsEmptyWarehouse returns true. The timer advances once a second only when the end list has room
 * and slot 2 is finished. Otherwise the siren is turned on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Text;

public class PackRail : Rail
{
    public void Init(){
        // These tween ids include the factory index so that SirenOff can kill only this rail's
        // siren tweens by id.
        sirenFadeIdStr.Append("sirenFadeTween_");
        sirenFadeIdStr.Append(factoryType);
        sirenFadeIdStr.Append("_");
        sirenFadeIdStr.Append(factory.data.index);
        sirenScaleIdStr.Append("sirenScaleTween_");
        sirenScaleIdStr.Append(factoryType);
        sirenScaleIdStr.Append("_");
        sirenScaleIdStr.Append(factory.data.index);
        factoryType = Enums.FACTORY_TYPE.PACK;
        this.ArrowMoveTween();
        // The build button can appear only on the last factory in the list, and only while the
        // cost table still has an entry for its index. For example, with three factories only
        // index 2 can show it.
        if (factory.data.index < DataManager.Instance.factoryDataList.Count - 1) {
            this.makeFactoryBtn.SetActive(false);
        } else {
            if (factory.data.index < StatManagerScript.statDB.newFactoryCostArrayLength) {
                this.newFacotyReducingCoin = StatManagerScript.statDB.GetNewFactoryCost(factory.data.index);
                this.makeFactoryBtn.SetActive(true);
                // The n0 format adds group separators and drops decimals, so 12500 becomes 12,500
                // in cultures that use a comma as the separator.
                this.makeFactoryCostLbl.text = string.Format("{0:n0}", this.newFacotyReducingCoin);
            } else {
                this.makeFactoryBtn.SetActive(false);
            }
        }
        StartCoroutine(InitCoroutine());
    }

    public void LoadSavedIngredient() {
        // Save keys are per factory, so factory 2 reads PackRail_IngredientList_2.
        string loadKey = "PackRail_IngredientList_" + factory.data.index;
        if (ES2.Exists(loadKey)) {
            // ES2 returns Ingredient objects here only to carry data. Each one's data is handed to
            // a pooled object and the loaded object is destroyed.
            List<Ingredient> loadedList = ES2.LoadList<Ingredient>(loadKey);
            for (int i = 0; i < loadedList.Count; i++){
                Ingredient ingredient = MakeSavedIngredient(loadedList[i].data, i);
                // The index is rewritten to the list position, so the restored boxes occupy slots
                // 0, 1, 2 in order, which IsIngredientZeroEmpty and IsLastIngredientEnd look up.
                ingredient.data.index = i;
                Destroy(loadedList[i].gameObject);
            }
        }
        string endLoadKey = "PackRail_IngredientEndList_" + factory.data.index;
        if (ES2.Exists(endLoadKey)) {
            List<Ingredient> loadedEndList = ES2.LoadList<Ingredient>(endLoadKey);
            for (int i = 0; i < loadedEndList.Count; i++){
                MakeSavedIngredientEnd(loadedEndList[i].data);
                Destroy(loadedEndList[i].gameObject);
            }
            // Every restored finished box is placed at the same x position, so stacking is what
            // spreads them vertically.
            this.IngredientEndListStack();
        }
        // A saved timer at or past its limit restarts at 0 rather than showing a negative
        // remainder.
        if (this.currentTime >= StatManagerScript.statDB.GetFactoryTime(this.timeLv)) {
            this.currentTime = 0;
        }
        this.timerLbl.text = (StatManagerScript.statDB.GetFactoryTime(this.timeLv) - this.currentTime).ToString();
        this.timerGuageSprite.fillAmount = (float)currentTime / (float)StatManagerScript.statDB.GetFactoryTime(this.timeLv);
        LoadAlbaRailUI();
    }

    public Ingredient MakeSavedIngredient(IngredientData data, int orderIdx) {
        Ingredient ingredient = factory.gameManager.GetPooledObjectIngredient();
        ingredient.ingredientSprite.depth = 7;
        ingredient.gameObject.SetActive(true);
        ingredient.transform.parent = ingredientSpawnPoint.transform;
        // Boxes are spaced 2.3 movement intervals apart, so orderIdx 2 sits 4.6 intervals from the
        // spawn point.
        ingredient.transform.localPosition = new Vector3(ingredientMoveDisInterval * 2.3f * orderIdx, 0, 0);
        ingredient.transform.localScale = Vector3.one;
        ingredient.boxSprite.gameObject.SetActive(true);
        ingredient.data = data;
        ingredient.ingredientSprite.spriteName = data.productNumber.ToString();
        ingredient.ingredientGuageSprite.gameObject.SetActive(false);
        ingredient.boxGuageSprite.gameObject.SetActive(true);
        ingredient.boxOpenBgObj.gameObject.SetActive(true);
        // PackUpdate is called after data is assigned, so the box visuals reflect the restored
        // data.
        ingredient.PackUpdate();
        this.ingredientList.Add(ingredient);

        return ingredient;
    }

    public Ingredient MakeSavedIngredientEnd(IngredientData data) {
        Ingredient ingredient = factory.gameManager.GetPooledObjectIngredient();
        ingredient.ingredientSprite.depth = 7;
        ingredient.gameObject.SetActive(true);
        ingredient.transform.parent = ingredientSpawnPoint.transform;
        // Finished boxes all sit at the x position of slot 3, which is 6.9 intervals out.
        // IngredientEndListStack sets their height afterwards.
        ingredient.transform.localPosition = new Vector3(ingredientMoveDisInterval * 2.3f * 3f, 0, 0);
        ingredient.transform.localScale = Vector3.one;
        ingredient.boxSprite.gameObject.SetActive(true);
        ingredient.ingredientGuageSprite.gameObject.SetActive(false);
        ingredient.boxOpenBgObj.gameObject.SetActive(true);
        ingredient.ingredientSprite.spriteName = data.productNumber.ToString();
        ingredient.boxGuageSprite.gameObject.SetActive(false);
        ingredient.boxSprite.spriteName = "boxClose";
        ingredient.boxOpenBgObj.SetActive(false);
        ingredient.data = data;
        this.ingredientEndList.Add(ingredient);
        return ingredient;
    }

    private IEnumerator InitCoroutine() {
        // Saved boxes are restored before the first frame, so the loop never sees an empty rail
        // that should have contents.
        this.LoadSavedIngredient();
        yield return null;
        WaitForSeconds delay = new WaitForSeconds(1f);
        while (true) {
            this.LoadAlbaRailUI();
            this.factoryLvLbl.text = factory.makeRail.factoryLv.ToString();
            // The ingredient alert shows whenever stock cannot cover one unit of the assigned
            // product at its current level. The check runs every pass, whether or not the make
            // rail has loaded.
            if (this.assignedProductNumber >= 0) {
                if (IsEnoughIngredient(
                        StatManagerScript.statDB.GetProductIngredient(this.assignedProductNumber, DataManager.Instance.productDataList[this.assignedProductNumber].lv))) {
                    this.ingredientAlertObj.SetActive(false);
                } else {
                    this.ingredientAlertObj.SetActive(true);
                }
            }
            StringBuilder facNumStr = new StringBuilder();
            facNumStr.Append("P");
            // D2 pads the index to two digits, so factory index 3 is labelled P03.
            facNumStr.Append(factory.data.index.ToString("D2"));
            this.factoryNumLbl.text = facNumStr.ToString();
            // The timer display is replaced by the max marker when timeLv is the last table entry.
            // For example, with a table length of 10, timeLv 9 shows max.
            if (this.timeLv + 1 < StatManagerScript.statDB.factoryTimeArrayLength) {
                this.timerObj.SetActive(true);
                this.timerMaxObj.SetActive(false);
            } else {
                this.timerObj.SetActive(false);
                this.timerMaxObj.SetActive(true);
            }
            // Nothing moves until the make rail reports its saved data is loaded, so the two rails
            // restore before items pass between them.
            if (this.factory.makeRail.isLoadedSavedData) {
                if (this.currentTime >= StatManagerScript.statDB.GetFactoryTime(this.timeLv)) {
                    this.timerLbl.text = "0";
                    this.timerGuageSprite.fillAmount = 0f;
                } else {
                    this.timerLbl.text = (StatManagerScript.statDB.GetFactoryTime(this.timeLv) - this.currentTime).ToString();
                    this.timerGuageSprite.fillAmount = (float)currentTime / (float)StatManagerScript.statDB.GetFactoryTime(this.timeLv);
                }
                this.finishProcLbl.text = this.ingredientEndList.Count.ToString();
                this.finishProcTotalLbl.text = StatManagerScript.statDB.GetFactoryVolume(this.volumeLv).ToString();
                // With no product assigned, the labels stay current but no items are taken and the
                // timer does not run.
                if (this.assignedProductNumber < 0) {
                    yield return null;
                    continue;
                }
                bool isIngredientZeroEmpty = this.IsIngredientZeroEmpty();
                // An item is pulled only when slot 0 is free and the make rail has a finished
                // item. The last entry in its end list is the one taken.
                if (isIngredientZeroEmpty == true && this.factory.makeRail.ingredientEndList.Count > 0) {
                    int lastIngredientIdx = factory.makeRail.ingredientEndList.Count - 1;
                    Ingredient lastIngredient = factory.makeRail.ingredientEndList[lastIngredientIdx];
                    // The cost depends on the pulled item's own product and that product's current
                    // level, not on this rail's assigned product.
                    int reducingValue = StatManagerScript.statDB.GetProductIngredient(lastIngredient.data.productNumber, DataManager.Instance.productDataList[lastIngredient.data.productNumber].lv);
                    bool isEnoughIngredient = this.IsEnoughIngredient(reducingValue);
                    if (isEnoughIngredient == true) {
                        Ingredient ingredientEnd = this.AbsorbIngredient();
                        // Stock is deducted as soon as the item is detached, before the absorb
                        // animation plays.
                        DataManager.Instance.gameData.ingredient -= reducingValue;
                        Sequence AbsorbIngredientTweenSeq = this.AbsorbIngredientTween(ingredientEnd);
                        yield return AbsorbIngredientTweenSeq.WaitForCompletion();
                        yield return null;
                        // The absorbed object is reused as the new box and dropped from 90 units
                        // above the spawn point into slot 0.
                        Ingredient ingredient = this.MakeIngredient(ingredientEnd);
                        Sequence ingredientMakeTweenSeq = this.IngredientDropTween(ingredient);
                        yield return ingredientMakeTweenSeq.WaitForCompletion();
                        ingredient.PackUpdate();
                    } else {
                        if (!this.sirenAnim.enabled) { this.SirenOn(); }
                    }

                }
                if (this.ingredientEndList.Count > 0) {
                    Ingredient ingredientFinishLastPack = this.GetFinshedLastPack();
                    if (DataManager.Instance.IsEmptyWarehouse()) {
                        // Warehouse panel 5 is asked to refresh only while it is open and this
                        // product's count is still zero at this point.
                        if ((DataManager.Instance.warehouseData.productsArray[ingredientFinishLastPack.data.productNumber] == 0) && (factory.uiManager.allPanelList[5].activeSelf))
                            factory.uiManager.allPanelList[5].GetComponent<Warehouse>().refreshGird();
                        DataManager.Instance.AddToWarehouse(ingredientFinishLastPack.data.productNumber);
                        // The pack is removed from the list before the tween, so the next pass
                        // cannot pick it again while it animates.
                        this.ingredientEndList.Remove(ingredientFinishLastPack);
                        Sequence AddToWarehouseTweenSeq = this.AbsorbIngredientTween(ingredientFinishLastPack);
                        yield return AddToWarehouseTweenSeq.WaitForCompletion();
                        // After the fly-out, the object is hidden and returned to the plain
                        // ingredient look, with its gauges zeroed and the box open.
                        ingredientFinishLastPack.gameObject.SetActive(false);
                        ingredientFinishLastPack.ingredientSprite.spriteName = "icnIngredientL";
                        ingredientFinishLastPack.ingredientGuageSprite.gameObject.SetActive(true);
                        ingredientFinishLastPack.ingredientGuageSprite.fillAmount = 0f;
                        ingredientFinishLastPack.boxSprite.spriteName = "boxOpen";
                        ingredientFinishLastPack.boxSprite.gameObject.SetActive(false);
                        ingredientFinishLastPack.boxGuageSprite.fillAmount = 0f;
                        ingredientFinishLastPack.boxGuageSprite.gameObject.SetActive(true);
                        ingredientFinishLastPack.boxOpenBgObj.gameObject.SetActive(true);
                    }
                }
                // Only the last branch lets the timer tick, and it then waits one second. The
                // other two keep the siren on and recheck every frame.
                if(this.ingredientEndList.Count >= StatManagerScript.statDB.GetFactoryVolume(this.volumeLv)) {
                    if (!this.sirenAnim.enabled) { this.SirenOn(); }
                    yield return null;
                    continue;
                } else if ((this.IsLastIngredientEnd() == false)) {
                    if (!this.sirenAnim.enabled) { this.SirenOn(); }
                    yield return null;
                    continue;
                } else {
                    this.SirenOff();
                    this.ReduceTimer();
                    yield return delay;
                    continue;
                }
            } else {
                yield return null;
                continue;
            }
        }
    }

    public IEnumerator MoveRail() {
        this.RailMoveTween();
        Sequence ingredientListMoveTweenSeq = this.IngredientListMoveTween();
        // The end list is restacked only after the move tween finishes, so the finished boxes
        // settle at their final height.
        yield return ingredientListMoveTweenSeq.WaitForCompletion();
        this.IngredientEndListStack();
        yield break;
    }

    public void ReduceTimer() {
        if (this.assignedProductNumber >= 0) {
            // The comparison is strict, so a cycle takes limit plus one calls. With a limit of 5,
            // the label shows 5, 4, 3, 2, 1, 0, then the call at currentTime 6 resets to 0, starts
            // MoveRail and shows 5 again.
            if (this.currentTime > StatManagerScript.statDB.GetFactoryTime(this.timeLv)) {
                this.currentTime = 0;
                StartCoroutine(MoveRail());
            }
            this.timerLbl.text = (StatManagerScript.statDB.GetFactoryTime(this.timeLv) - this.currentTime).ToString();
            this.timerGuageSprite.fillAmount = (float)currentTime / (float)StatManagerScript.statDB.GetFactoryTime(this.timeLv);
            // currentTime is incremented after display, so the label always shows the value before
            // this tick.
            this.currentTime++;
        }
    }

    public void CallReduceTimer(GameObject obj) {
        factory.uiManager.BtnClickMotionSound(obj, 1.1f);
        // A tap applies the same gates as the loop, so a manual tick can never move a full or
        // blocked rail.
        if (this.ingredientEndList.Count >= StatManagerScript.statDB.GetFactoryVolume(this.volumeLv)) {
            if (!this.sirenAnim.enabled) { this.SirenOn(); }
            return;
        } else if ((this.IsLastIngredientEnd() == false)) {
            if (!this.sirenAnim.enabled) { this.SirenOn(); }
            return;
        } else {
            this.ReduceTimer();
        }
    }

    public Ingredient MakeIngredient(Ingredient ingredient) {
        ingredient.ingredientSprite.depth = 7;
        ingredient.transform.parent = ingredientSpawnPoint.transform;
        ingredient.transform.localPosition = new Vector3(0f, 90f, 0f);
        ingredient.transform.localScale = Vector3.one;
        ingredient.boxSprite.gameObject.SetActive(true);
        ingredient.boxGuageSprite.fillAmount = 0f;
        ingredient.boxGuageSprite.gameObject.SetActive(true);
        ingredient.boxOpenBgObj.gameObject.SetActive(true);
        // makeCount is taken from the click-level table, replacing the 0 that AbsorbIngredient
        // set.
        ingredient.data.makeCount = StatManagerScript.statDB.GetAddClick(this.clickLv);
        // Inserting at the front puts the new box at the head of ingredientList. AbsorbIngredient
        // has already set its data.index to 0, which marks slot 0 as taken.
        this.ingredientList.Insert(0, ingredient);
        return ingredient;
    }

    /// <summary>
    /// Returns true when no box has data.index 0, including when the list is empty.
    /// </summary>
    public bool IsIngredientZeroEmpty() {
        if (this.ingredientList.Count == 0) {
            return true;
        } else {
            for (int i = 0; i < this.ingredientList.Count; i++){
                if (this.ingredientList[i].data.index == 0)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Slot 2 is the last position on the rail. If no box has index 2, or that box is finished, the
    /// rail may advance. If several boxes share index 2, the last one found decides.
    /// </summary>
    public bool IsLastIngredientEnd() {
        if (this.ingredientList.Count == 0) {
            return true;
        } else {
            Ingredient ingredientLast = null;
            for (int i = 0; i < this.ingredientList.Count; i++){
                if (this.ingredientList[i].data.index == 2) {
                    ingredientLast = this.ingredientList[i];
                }
            }
            if (ingredientLast == null) {
                return true;
            }
            if (ingredientLast.data.isFinished) {
                return true;
            } else {
                return false;
            }
        }
    }

    public void IngredientEndListIndexPlusOne() {
        for (int i = 0; i < this.ingredientEndList.Count; i++){
            Ingredient ingredientEnd = this.ingredientEndList[i];
            ingredientEnd.data.index++;
        }
    }

    public void IngredientEndListStack() {
        // The height is capped at three steps. With six boxes, the offsets are 0, 1, 2, 3, 3, 3
        // intervals, so the top boxes overlap.
        for (int i = 0; i < this.ingredientEndList.Count; i++){
            Ingredient ingredientEnd = this.ingredientEndList[i];
            float stackCount = i;
            if (i > 3) {
                stackCount = 3;
            }
            Vector2 targetPos = new Vector2(ingredientEnd.transform.localPosition.x, stackCount * ingredientStackDisInterval);
            // Assigning a Vector2 sets the local z position to 0.
            ingredientEnd.transform.localPosition = targetPos;
        }
    }

    /// <summary>
    /// This expects the make rail's end list to be non-empty. The loop checks that before calling.
    /// The pulled item's data is reset so it starts this stage fresh at slot 0.
    /// </summary>
    public Ingredient AbsorbIngredient() {
        int lastIngredientIdx = factory.makeRail.ingredientEndList.Count - 1;
        Ingredient absorbIngredient = factory.makeRail.ingredientEndList[lastIngredientIdx];
        this.factory.makeRail.ingredientEndList.Remove(absorbIngredient);
        absorbIngredient.data.index = 0;
        absorbIngredient.data.factoryType = this.factoryType;
        absorbIngredient.data.makeCount = 0;
        absorbIngredient.data.isFinished = false;
        return absorbIngredient;
    }

    /// <summary>
    /// This expects ingredientEndList to be non-empty. The loop only calls it when Count is above
    /// zero.
    /// </summary>
    public Ingredient GetFinshedLastPack() {
        int lastIngredientIdx = this.ingredientEndList.Count - 1;
        Ingredient absorbIngredient = this.ingredientEndList[lastIngredientIdx];
        return absorbIngredient;
    }

    public void SirenOff() {
        this.isSirenOn = false;
        this.sirenAnim.enabled = false;
        this.siren.spriteName = "siren0";
        this.sirenLight.enabled = false;
        // Killing by id stops any running siren fade or scale tween before the light is faded out.
        DOTween.Kill(this.sirenFadeIdStr.ToString());
        DOTween.Kill(this.sirenScaleIdStr.ToString());
        // The fade result is not yielded, so the method returns at once and the 0.3 second fade
        // plays on its own.
        this.sirenLight.DOFade(0f, 0.3f).SetEase(Ease.InOutQuad).WaitForCompletion();
        this.sirenLight.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
    }

}
