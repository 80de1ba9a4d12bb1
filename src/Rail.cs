/*
 * Drives one conveyor rail of a factory, either the make side or the pack side as set by
 * factoryType. It holds the rail's upgrade levels, its two worker slots, the ingredients riding on
 * it and its UI. Purchases check coins through DataManager, subtract gold and save, then raise a
 * level or spawn a new Factory under the shared grid. Several methods write to both
 * factory.makeRail and factory.packRail, so the two rails of a factory show the same product and
 * factory level. The tween methods only build and return DOTween animations; SirenOn starts
 * looping tweens tagged with string ids.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Rail : MonoBehaviour
{
    public bool isLoadedSavedData;

    [Header("레일 정보")]
    //Factory 정보 연결
    public Factory factory;
    /// <summary>
    /// Sets the rail geometry in IngredientListMoveTween: a MAKE rail has slots up to 7, any other
    /// type has slots up to 3, spaced wider.
    /// </summary>
    public Enums.FACTORY_TYPE factoryType;

    // 정보 생성 위치
    public Transform albaSpawnPoint;
    public Transform ingredientSpawnPoint;

    [Header("레일 레벨 및 정보")]
    // 레일 레벨
    public int factoryLv;  // 작류 Lv
    public int timeLv;     // 시간단축 Lv
    public int clickLv;    // 클릭 카운트추가 Lv
    public int volumeLv;   // 물량 Lv
    public int speedLv;    // 알바 속도
    public int fatigueLv;  // 피로도
    public int stressLv;   // 스트레스

    public bool isSirenOn; // 경고 사이렌 온오프 여부

    // 재료 리스트
    public List<Ingredient> ingredientList;
    /// <summary>
    /// Holds ingredients that moved past the last slot; IngredientListMoveTween moves them here
    /// from ingredientList and hides their gauge.
    /// </summary>
    public List<Ingredient> ingredientEndList;

    [Header("레일 UI")]
    //UI 
    public UILabel factoryLvLbl;
    public UILabel factoryNumLbl;

    public UILabel finishProcLbl;
    public UILabel finishProcTotalLbl;

    public UILabel makeFinishProcLbl;
    public UILabel makeFinishProcTotalLbl;

    public UISprite productImgSprite;
    public UILabel productValueLbl;
    public UILabel ingredientValueLbl;

    public UISprite assignedAlbaOneSprite;
    public UISprite assignedAlbaTwoSprite;

    public UILabel timerLbl;           // 타이머 레이블
    public UISprite timerGuageSprite;  // 타이머 게이지 이미지
    public GameObject timerObj;        // 타이머 게이지 이미지 오브젝트
    public GameObject timerMaxObj;

    public GameObject makeFactoryBtn;
    public UILabel makeFactoryCostLbl;

    public GameObject productAssignBtn;
    public GameObject albaOneAssignBtn;
    public GameObject albaTwoAssignBtn;

    public GameObject ingredientAlertObj; // 최종재료 부족 알림 오브젝트

    // 사이렌
    public UISprite siren;
    public UISpriteAnimation sirenAnim;
    public UISprite sirenLight;

    //페이드 애니메이션 id를 찾기 위함
    public System.Text.StringBuilder sirenFadeIdStr = new System.Text.StringBuilder();
    /// <summary>
    /// SirenOn turns both builders into strings and uses them as DOTween ids, so anything that
    /// finds the siren tweens by id must use the same text.
    /// </summary>
    public System.Text.StringBuilder sirenScaleIdStr = new System.Text.StringBuilder();

    //Rail에 할당된 제품, 알바 인덱스
    public int assignedProductNumber = -1;
    public int albaOneIdx = -1;
    public int albaTwoIdx = -1;

    public int gridAssignedProductNumber = -1;
    public int gridAlbaOneIdx = -1;
    public int gridAlbaTwoIdx = -1;

    // -------------------------------------------------
    //Rail에 할당된 알바들

    public Alba albaOne;
    public Alba albaTwo;

    public Renderer railRender;
    public Renderer arrowRender;

    /// <summary>
    /// Width of one rail step; RailMoveTween wraps the rail offset at twice this value.
    /// </summary>
    public float railMoveDisInterval = 1.38f;
    public float railMoveSpeed = 0.25f;

    /// <summary>
    /// Spacing between ingredient slots on a MAKE rail; other rail types use 2.3 times this.
    /// </summary>
    public float ingredientMoveDisInterval = 46.57f;

    /// <summary>
    /// Distance the arrow slides in each loop, taking arrowMoveSpeed seconds.
    /// </summary>
    public float arrowMoveDisInterval = 1f;
    public float arrowMoveSpeed = 2f;

    public int currentTime;

    public float ingredientStackDisInterval;

    /// <summary>
    /// Gold price charged by MakeNewFactory.
    /// </summary>
    public int newFacotyReducingCoin;

    /// <summary>
    /// Chooses the message by device language: Korean and Japanese get their own text, and every
    /// other language falls back to English.
    /// </summary>
    public string GetNotEnoughCoinMultiLang()
    {
        string result = string.Empty;

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            result = "코인이 부족합니다";
            return result;
        }
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            result = "コインが不足します";
            return result;
        }

        result = "Not enough Coins";

        return result;
    }

    /// <summary>
    /// Refreshes the product panel on both rails of the owning factory from this rail's
    /// assignedProductNumber, where -1 means no product. With a product assigned, the number is
    /// used as the sprite name and as the index into DataManager's product list, and that product's
    /// level feeds the value and ingredient lookups.
    /// </summary>
    public void LoadProductRailUI()
    {
        if (assignedProductNumber == -1)
        {
            if (!factory.makeRail.productAssignBtn.activeSelf)
                //Active 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active가 아닐 때엔 호출
                factory.makeRail.productAssignBtn.SetActive(true);
            if (!factory.packRail.productAssignBtn.activeSelf)
                //Active 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active가 아닐 때엔 호출
                factory.packRail.productAssignBtn.SetActive(true);

            if (factory.makeRail.productImgSprite.gameObject.activeSelf)
                //Deactive 상태면 SetActive를 호출하지 않기 때문에 검사해서 Deactive가 아닐 때엔 호출
                factory.makeRail.productImgSprite.gameObject.SetActive(false);
            if (factory.packRail.productImgSprite.gameObject.activeSelf)
                //Deactive 상태면 SetActive를 호출하지 않기 때문에 검사해서 Deactive 아닐 때엔 호출
                factory.packRail.productImgSprite.gameObject.SetActive(false);

            factory.makeRail.productValueLbl.text = string.Empty;
            factory.packRail.productValueLbl.text = string.Empty;
            factory.makeRail.ingredientValueLbl.text = string.Empty;
            factory.packRail.ingredientValueLbl.text = string.Empty;
        }
        else
        {
            if (factory.makeRail.productAssignBtn.activeSelf)
                //Deactive 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active 상태일 때엔 호출
                factory.makeRail.productAssignBtn.SetActive(false);
            if (factory.packRail.productAssignBtn.activeSelf)
                //Deactive 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active 상태일 때엔 호출
                factory.packRail.productAssignBtn.SetActive(false);

            if (!factory.makeRail.productImgSprite.gameObject.activeSelf)
                //Active 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active 아닐 때엔 호출
                factory.makeRail.productImgSprite.gameObject.SetActive(true);
            factory.makeRail.productImgSprite.spriteName = assignedProductNumber.ToString();
            if (!factory.packRail.productImgSprite.gameObject.activeSelf)
                //Active 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active 아닐 때엔 호출
                factory.packRail.productImgSprite.gameObject.SetActive(true);
            factory.packRail.productImgSprite.spriteName = assignedProductNumber.ToString();

            // The n0 format adds group separators and drops decimals, so a value of 12345 shows as
            // 12,345 in an English culture.
            factory.makeRail.productValueLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductValue(assignedProductNumber, DataManager.Instance.productDataList[assignedProductNumber].lv));
            factory.packRail.productValueLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductValue(assignedProductNumber, DataManager.Instance.productDataList[assignedProductNumber].lv));

            factory.makeRail.ingredientValueLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductIngredient(assignedProductNumber, DataManager.Instance.productDataList[assignedProductNumber].lv));
            factory.packRail.ingredientValueLbl.text = string.Format("{0:n0}", StatManagerScript.statDB.GetProductIngredient(assignedProductNumber, DataManager.Instance.productDataList[assignedProductNumber].lv));
        }
    }

    /// <summary>
    /// Handles each slot separately: a filled slot hides its assign button and uses the worker's
    /// data index as sprite name, and an empty slot shows the assign button and the noneIcon
    /// sprite.
    /// </summary>
    public void LoadAlbaRailUI()
    {
        if (albaOne != null)
        {
            if (albaOneAssignBtn.activeSelf)
                //Deactive 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active 상태일 때엔 호출
                albaOneAssignBtn.SetActive(false);
            assignedAlbaOneSprite.spriteName = albaOne.data.index.ToString();
        }
        else
        {
            if (!albaOneAssignBtn.activeSelf)
                //Active 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active 아닐 때엔 호출
                albaOneAssignBtn.SetActive(true);
            assignedAlbaOneSprite.spriteName = "noneIcon";
        }

        if (albaTwo != null)
        {
            if (albaTwoAssignBtn.activeSelf)
                //Deactive 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active 상태일 때엔 호출
                albaTwoAssignBtn.SetActive(false);
            assignedAlbaTwoSprite.spriteName = albaTwo.data.index.ToString();
        }
        else
        {
            if (!albaTwoAssignBtn.activeSelf)
                //Active 상태면 SetActive를 호출하지 않기 때문에 검사해서 Active 아닐 때엔 호출
                albaTwoAssignBtn.SetActive(true);
            assignedAlbaTwoSprite.spriteName = "noneIcon";
        }
    }

    /// <summary>
    /// Advances the tutorial tap, plays the button sound, then lets UIManager switch to the pack
    /// rail view.
    /// </summary>
    public void MoveToPackRail()
    {
        factory.uiManager.TapTutorialUI();
        factory.uiManager.BtnPlaySound();
        factory.uiManager.MoveToPackRail();
    }

    public void MoveToMakeRail()
    {
        factory.uiManager.BtnPlaySound();
        factory.uiManager.MoveToMakeRail();
    }

    /// <summary>
    /// Advances the tutorial only when it is at step 19, then opens the info panel for this rail.
    /// </summary>
    public void SetOpenFactoryInfo()
    {
        if (factory.uiManager.tutorialPanel.tutorialStep == 19)
        {
            factory.uiManager.TapTutorialUI();
        }
        factory.uiManager.OpenRailInfo(this);
    }

    /// <summary>
    /// Builds a worker under albaSpawnPoint and stamps it with this rail's factory index and type.
    /// Its depth is 0 while albaOne is empty and 1 once albaOne is filled. The result is not stored
    /// in albaOne or albaTwo, so the caller has to store it, and albaOne must be filled first for
    /// the depth to match the slot.
    /// </summary>
    public Alba MakeAlba(AlbaData data)
    {
        int albaDepth = 0;
        if (albaOne != null)
            albaDepth = 1;

        data.factoryIndex = factory.data.index;
        data.factoryType = this.factoryType;
        data.factoryDepth = albaDepth;

        Alba alba = Instantiate(factory.gameManager.albaPrefabs);
        alba.gameObject.SetActive(true);
        // Setting parent keeps the world position, so the local position and scale are reset
        // afterwards to put the worker exactly on the spawn point at unit scale.
        alba.transform.parent = albaSpawnPoint.transform;
        alba.transform.localPosition = Vector3.zero;
        alba.transform.localScale = Vector3.one;

        alba.data = data;
        alba.rail = this;

        // Runs only after data, including factoryDepth, and rail are assigned.
        alba.SpriteDepthChange();


        return alba;
    }

    /// <summary>
    /// Each upgrade method below follows the same order: look up the cost for the current level,
    /// check it with IsEnoughCoin, play the button motion, subtract the gold and save, then raise
    /// the level by one. A shortfall only shows the localized alert. This one raises factoryLv on
    /// both rails of the factory at once, so both stay at the same level.
    /// </summary>
    public void UpgradeRailLv(GameObject obj)
    {
        if (DataManager.Instance.IsEnoughCoin(StatManagerScript.statDB.GetFactoryLvUpCost(factoryLv)))
        {
            factory.uiManager.BtnClickMotionSound(obj, 1.1f);

            // The cost is read at the level before the increment, so upgrading from level 3
            // charges GetFactoryLvUpCost(3).
            DataManager.Instance.gameData.gold -= StatManagerScript.statDB.GetFactoryLvUpCost(factoryLv);
            DataManager.Instance.SaveGameData();

            factory.makeRail.factoryLv++;
            factory.packRail.factoryLv++;
        }
        else
        {
            factory.uiManager.ShowAlert(GetNotEnoughCoinMultiLang());
        }
    }

    public void UpgradeRailTime(GameObject obj)
    {
        if (DataManager.Instance.IsEnoughCoin(StatManagerScript.statDB.GetFactoryTimeLvUpCost(timeLv)))
        {
            factory.uiManager.BtnClickMotionSound(obj, 1.1f);

            DataManager.Instance.gameData.gold -= StatManagerScript.statDB.GetFactoryTimeLvUpCost(timeLv);
            DataManager.Instance.SaveGameData();

            // Only this rail's time level changes, unlike factoryLv, which both rails share.
            timeLv++;
        }
        else
        {
            factory.uiManager.ShowAlert(GetNotEnoughCoinMultiLang());
        }
    }

    public void UpgradeRailClickCount(GameObject obj)
    {
        if (DataManager.Instance.IsEnoughCoin(StatManagerScript.statDB.GetAddClickLvUpCost(clickLv)))
        {
            factory.uiManager.BtnClickMotionSound(obj, 1.1f);

            DataManager.Instance.gameData.gold -= StatManagerScript.statDB.GetAddClickLvUpCost(clickLv);
            DataManager.Instance.SaveGameData();

            clickLv++;
        }
        else
        {
            factory.uiManager.ShowAlert(GetNotEnoughCoinMultiLang());
        }
    }

    public void UpgradeRailVolume(GameObject obj)
    {
        if (DataManager.Instance.IsEnoughCoin(StatManagerScript.statDB.GetFactoryVolumeLvUpCost(volumeLv)))
        {
            factory.uiManager.BtnClickMotionSound(obj, 1.1f);

            DataManager.Instance.gameData.gold -= StatManagerScript.statDB.GetFactoryVolumeLvUpCost(volumeLv);
            DataManager.Instance.SaveGameData();

            volumeLv++;
        }
        else
        {
            factory.uiManager.ShowAlert(GetNotEnoughCoinMultiLang());
        }
    }

    public void UpgradeRailAlbaSpeed(GameObject obj)
    {
        if (DataManager.Instance.IsEnoughCoin(StatManagerScript.statDB.GetAddAlbaSpeedLvUpCost(speedLv)))
        {
            factory.uiManager.BtnClickMotionSound(obj, 1.1f);

            DataManager.Instance.gameData.gold -= StatManagerScript.statDB.GetAddAlbaSpeedLvUpCost(speedLv);
            DataManager.Instance.SaveGameData();

            speedLv++;
        }
        else
        {
            factory.uiManager.ShowAlert(GetNotEnoughCoinMultiLang());
        }
    }

    public void UpgradeRailAlbaFatigue(GameObject obj)
    {
        if (DataManager.Instance.IsEnoughCoin(StatManagerScript.statDB.GetAddAlbaFatigueLvUpCost(fatigueLv)))
        {
            factory.uiManager.BtnClickMotionSound(obj, 1.1f);

            DataManager.Instance.gameData.gold -= StatManagerScript.statDB.GetAddAlbaFatigueLvUpCost(fatigueLv);
            DataManager.Instance.SaveGameData();

            fatigueLv++;
        }
        else
        {
            factory.uiManager.ShowAlert(GetNotEnoughCoinMultiLang());
        }
    }

    public void UpgradeRailAlbaStress(GameObject obj)
    {
        if (DataManager.Instance.IsEnoughCoin(StatManagerScript.statDB.GetAddAlbaStressLvUpCost(stressLv)))
        {
            factory.uiManager.BtnClickMotionSound(obj, 1.1f);

            DataManager.Instance.gameData.gold -= StatManagerScript.statDB.GetAddAlbaStressLvUpCost(stressLv);
            DataManager.Instance.SaveGameData();

            stressLv++;
        }
        else
        {
            factory.uiManager.ShowAlert(GetNotEnoughCoinMultiLang());
        }
    }

    /// <summary>
    /// Returns true when the shared ingredient stock covers the amount: with 5 in stock, a cost of
    /// 5 passes (5 - 5 = 0) and a cost of 6 fails.
    /// </summary>
    public bool IsEnoughIngredient(int reducingValue)
    {
        int currentIngredient = DataManager.Instance.gameData.ingredient;
        if (currentIngredient - reducingValue >= 0)
            return true;

        return false;
    }

    /// <summary>
    /// Buys a new Factory for newFacotyReducingCoin gold. The make-factory buttons on both rails of
    /// this factory are hidden first, so the purchase can't be repeated from here. SaveMyGame runs
    /// after either branch.
    /// </summary>
    public void MakeNewFactory(GameObject obj)
    {
        if (DataManager.Instance.IsEnoughCoin(newFacotyReducingCoin))
        {
            factory.uiManager.BtnClickMotionSound(obj, 1.1f);
            factory.makeRail.makeFactoryBtn.SetActive(false);
            factory.packRail.makeFactoryBtn.SetActive(false);

            DataManager.Instance.gameData.gold -= newFacotyReducingCoin;
            DataManager.Instance.SaveGameData();

            Factory newFactory = Instantiate(factory.gameManager.factoryPrefabs);
            FactoryData newFactoryData = DataManager.Instance.NewFactoryData();

            newFactory.gameObject.SetActive(true);
            newFactory.transform.parent = factory.gameManager.factoryGrid.transform;
            newFactory.transform.localPosition = Vector3.zero;
            newFactory.transform.localScale = Vector3.one;

            newFactory.gameManager = factory.gameManager;
            newFactory.uiManager = factory.uiManager;

            newFactory.data = newFactoryData;
            // The name is the prefab's name followed by the index, so index 3 adds the suffix "[ 3
            // ]".
            newFactory.name = factory.gameManager.factoryPrefabs.gameObject.name + "[ " + newFactory.data.index + " ]";

            factory.gameManager.factoryList.Add(newFactory);
            // Reposition lays out the grid again so the new child gets its place.
            factory.gameManager.factoryGrid.Reposition();

            // Init runs last, after the managers, data, list entry and grid layout are in place.
            newFactory.Init();
        }
        else
        {
            factory.uiManager.ShowAlert(GetNotEnoughCoinMultiLang());
        }

        factory.gameManager.SaveMyGame();
    }

    /// <summary>
    /// Looks up the product's current level in DataManager and returns the click count that statDB
    /// gives for that product and level.
    /// </summary>
    public float GetProductClickCount(int productIndex)
    {
        int lv = DataManager.Instance.productDataList[productIndex].lv;
        float count = StatManagerScript.statDB.GetProductClickCount(productIndex, lv);

        return count;
    }

    /// <summary>
    /// Opens this rail's info panel on tab 1, then advances the tutorial without any condition;
    /// SetOpenFactoryInfo may already have advanced it once at step 19.
    /// </summary>
    public void OpenAssignProduct()
    {
        SetOpenFactoryInfo();
        factory.uiManager.factoryInfo.swapTap(factory.uiManager.factoryInfo.tapList[1]);
        factory.uiManager.TapTutorialUI();
    }

    /// <summary>
    /// The tutorial check runs before SetOpenFactoryInfo, so at step 16 the tap registers before
    /// the panel opens. Both worker slots open tab 2.
    /// </summary>
    public void OpenAssignAlbaOne()
    {
        if (factory.uiManager.tutorialPanel.tutorialStep == 16)
        {
            factory.uiManager.TapTutorialUI();
        }
        SetOpenFactoryInfo();
        factory.uiManager.factoryInfo.swapTap(factory.uiManager.factoryInfo.tapList[2]);
    }

    public void OpenAssignAlbaTwo()
    {
        SetOpenFactoryInfo();
        factory.uiManager.factoryInfo.swapTap(factory.uiManager.factoryInfo.tapList[2]);
    }

    // 레일 화살표가 계속 흐르는 연출
    public Tween ArrowMoveTween()
    {
        // Loops forever in the default restart mode: the arrow slides arrowMoveDisInterval to the
        // right over arrowMoveSpeed seconds, then snaps back. With the defaults that is 1 unit
        // every 2 seconds.
        Vector3 pos = arrowRender.transform.localPosition;
        return arrowRender.transform.DOLocalMove(new Vector3(pos.x + arrowMoveDisInterval, pos.y, pos.z), arrowMoveSpeed).SetEase(Ease.Linear).SetLoops(-1);
    }

    // 레일이 한 칸 움직이는 연출
    public Tween RailMoveTween()
    {
        // The target wraps modulo twice the step: from x = 0 the target is 1.38, and from 1.38 it
        // is 2.76 % 2.76 = 0, so the rail alternates between two offsets instead of drifting away.
        Vector3 pos = railRender.transform.localPosition;
        return railRender.transform.DOLocalMove(new Vector3((pos.x + railMoveDisInterval) % (railMoveDisInterval * 2f), pos.y, pos.z), railMoveSpeed);
    }

    // 레일 위 재료를 한 칸씩 옮기고, 마지막 칸을 지난 재료는 완료 목록으로 보낸다
    public Sequence IngredientListMoveTween()
    {
        // Each call advances every ingredient by one slot. Walking the list backwards keeps
        // RemoveAt from shifting items that still need a visit. The target x is the interval times
        // the slot, capped at endIndex. On a MAKE rail, an ingredient going from slot 6 to 7
        // leaves the list and moves to 46.57 * 7 = 325.99. On other rails the interval is 107.111,
        // and reaching slot 3 ends the run at 321.333.
        int endIndex = factoryType == Enums.FACTORY_TYPE.MAKE ? 7 : 3;
        float interval = factoryType == Enums.FACTORY_TYPE.MAKE ? ingredientMoveDisInterval : ingredientMoveDisInterval * 2.3f;
        Sequence seq = DOTween.Sequence();
        for (int i = ingredientList.Count - 1; i >= 0; i--)
        {
            Ingredient ingredient = ingredientList[i];
            ingredient.data.index++;
            if (ingredient.data.index >= endIndex)
            {
                // SendMessage calls the method of that name on this GameObject's components, once
                // for each leaving ingredient and before it joins ingredientEndList.
                SendMessage("IngredientEndListIndexPlusOne");
                ingredientList.RemoveAt(i);
                ingredientEndList.Add(ingredient);
                ingredient.ingredientGuageSprite.gameObject.SetActive(false);
            }
            // Join makes all the moves run together over railMoveSpeed seconds.
            seq.Join(ingredient.transform.DOLocalMove(new Vector3(interval * Mathf.Min(ingredient.data.index, endIndex), 0f, 0f), railMoveSpeed));
        }
        return seq;
    }

    // 새 재료가 0번 칸에 떨어지는 연출
    public Sequence IngredientDropTween(Ingredient ingredient)
    {
        // Drops the ingredient onto slot 0, the local origin, with a bounce over 0.3 seconds.
        Sequence seq = DOTween.Sequence();
        seq.Join(ingredient.transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.OutBounce));
        return seq;
    }

    // 재료를 집어 올리는 연출 (포장 레일로, 창고로)
    public Sequence AbsorbIngredientTween(Ingredient ingredient)
    {
        // Lifts the ingredient 90 units straight up from where it is, over 0.3 seconds.
        Vector3 pos = ingredient.transform.localPosition;
        Sequence seq = DOTween.Sequence();
        seq.Join(ingredient.transform.DOLocalMove(new Vector3(pos.x, pos.y + 90f, pos.z), 0.3f));
        return seq;
    }

    /// <summary>
    /// Marks the siren on, starts its sprite animation, and pulses the light's alpha and scale
    /// forever in yoyo loops of 0.3 seconds. The tweens carry the ids from sirenFadeIdStr and
    /// sirenScaleIdStr, so they can be found again by those strings.
    /// </summary>
    public void SirenOn()
    {
        isSirenOn = true;
        sirenAnim.enabled = true;
        siren.spriteName = "siren1";
        sirenLight.enabled = true;
        sirenLight.DOFade(1f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetId(sirenFadeIdStr.ToString());
        sirenLight.transform.DOScale(Vector3.one, 0.3f).SetLoops(-1, LoopType.Yoyo).SetId(sirenScaleIdStr.ToString());
    }
}
