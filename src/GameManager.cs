/*
 * Runs the main loop of a factory and export game as one MonoBehaviour. On startup it builds the
 * factory objects from DataManager data and overlays any saved rail state. It then starts
 * coroutines, each owning one timer or state machine over the shared DataManager lists. Upgrades,
 * research, contracts, new demand and the three country risks first subtract the offline seconds
 * in elapsedTime, then count down. Transports cycle through loading, delivering, unloading and
 * returning, selling into the demand entries that MakeNewProductNeeds creates. Completions post
 * notices, unlock achievements and call SaveMyGame, which also runs by InvokeRepeating while the
 * app has focus.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    #region 변수
    /// <summary>
    /// Cap for gold and total income. Each country's export total is capped at a twentieth of it,
    /// which is 100000000 with this default. It is an ObscuredInt, so every arithmetic use casts it
    /// to int first.
    /// </summary>
    public ObscuredInt billionNum = 2000000000;
    /// <summary>
    /// Seconds between the saved time and now, set once in Start. Each timer coroutine subtracts it
    /// once from the countdowns that were running, which accounts for time spent offline.
    /// </summary>
    public ObscuredInt elapsedTime;
    /// <summary>
    /// TimerCoroutine flips this between 1 and -1. Loops that run every frame compare it with
    /// oldTimerTick to take off whole seconds.
    /// </summary>
    private int timerTick = 0;
    /// <summary>
    /// TimerCoroutine copies timerTick into this after each one-second wait. The two are equal for
    /// only about one frame per second.
    /// </summary>
    private int oldTimerTick = 0;
    public GPGSMng gpgsMng;
    #endregion

    #region instantiate 오브젝트
    public GameObject tutorialPanelObj;
    /// <summary>
    /// Alert icons that AlertIconCoroutine switches on when gold runs out, ingredient runs out or
    /// the warehouse fills.
    /// </summary>
    public GameObject coinAlertIcn;
    public GameObject ingredientAlertIcn;
    public GameObject warehouseAlertIcn;
    [Header("[주요 오브젝트]")]
    public UIManager uiManager;
    /// <summary>
    /// Template that CheckTransportIconCoroutine clones, one icon per bought transport.
    /// </summary>
    public TransportMoveOnPathScript transportIconPrefab;
    /// <summary>
    /// Grows to match the number of bought transports. CheckTransportIconCoroutine only ever adds
    /// to it.
    /// </summary>
    public List<TransportMoveOnPathScript> transportIconList;
    public GameObject transportIconParentObj;
    /// <summary>
    /// Factories built in Start in the order of DataManager.factoryDataList. SaveMyGame writes this
    /// list and Start reads it back by the same positions.
    /// </summary>
    public List<Factory> factoryList;
    public UIGrid factoryGrid;
    /// <summary>
    /// Scene object used as the factory template. Start deactivates it and clones it once per
    /// factory data entry.
    /// </summary>
    public Factory factoryPrefabs;
    public Alba albaPrefabs;
    public Ingredient IngredientPrefab;
    #endregion

    #region 언어 관련
    /// <summary>
    /// Localized notice fragments. SetLang fills them in Awake, and the notices below join them to
    /// country, product and transport names.
    /// </summary>
    private string strDoneProcUp;
    private string strAirball;
    private string strDrone;
    private string strAir;
    private string strRocket;
    private string strNone;
    private string strDoneDev;
    private string strDoneContract;
    private string strStopExport;
    private string strDonePolitics;
    private string strHitPolitics;
    private string strDoneDesease;
    private string strHitDesease;
    private string strDoneDisaster;
    private string strHitDisaster;
    private string strDoneSupply;
    private string strDestroyTransport;
    private string strNewNeeds;
    #endregion

    #region 재료 풀링
    [Header("[재료 풀링]")]
    public Ingredient Ingredient;
    /// <summary>
    /// Number of inactive ingredients that InitPoolingIngredient creates up front.
    /// </summary>
    public int pooledAmountIngredient = 1000;
    /// <summary>
    /// Controls what GetPooledObjectIngredient does when every pooled ingredient is active. True
    /// creates a new one; false recycles the pooled ones in turn.
    /// </summary>
    public bool willGrowIngredient = false;
    /// <summary>
    /// Position of the last recycled ingredient. Starting at -1 makes the first recycle take index
    /// 0.
    /// </summary>
    public int IngredientSort = -1;
    public List<Ingredient> PooledIngredientList;
    #endregion

    #region 레일 정렬
    /// <summary>
    /// Comparison used by the factory UIGrid. It orders transforms by the data index of their
    /// Factory component, so each transform passed in must carry one.
    /// </summary>
    public int SortIndex(Transform a, Transform b)
    {
        return a.GetComponent<Factory>().data.index.CompareTo(b.GetComponent<Factory>().data.index);
    }
    #endregion

    #region 셋
    /// <summary>
    /// Runs before Start, so the frame cap, the data check and the localized strings are ready
    /// before factories and coroutines use them.
    /// </summary>
    private void Awake()
    {
        // Frame Rate 설정
        Application.targetFrameRate = 30;

        // 게임 데이터 체크
        DataManager.Instance.CheckGameData();

        // 언어 세팅
        SetLang();
    }

    /// <summary>
    /// Chooses one of three string sets from the device language: Korean, Japanese, or English for
    /// any other language. It sets Localization.language and every notice fragment used by the
    /// timers and the transport code.
    /// </summary>
    public void SetLang()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Localization.language = "Korean";
            strDoneProcUp = " 업그레이드가 완료되었습니다";
            strAirball = "열기구 연구소";
            strDrone = "드론 연구소";
            strAir = "항공기 연구소";
            strRocket = "로켓 연구소";
            strNone = "시설명없음";
            strDoneDev = " 개발이 완료되었습니다.";
            strDoneContract = "계약이 완료 되었습니다";
            strDonePolitics = " 정치 분쟁 해결";
            strHitPolitics = "[정치 분쟁] ";
            strStopExport = "수출 일시중단";
            strDoneDesease = " 질병 문제 해결";
            strHitDesease = "[질병 문제] ";
            strDoneDisaster = " 자연재해 해결";
            strHitDisaster = "[자연재해] ";
            strDoneSupply = "제품 납품완료되어 운송기기의 배치가 해제되었습니다. 신규 수요 타이머가 작동합니다.";
            strDestroyTransport = "운송가능횟수가 [0]이 되어 폐기 되었습니다.";
            strNewNeeds = "새 수요가 생성되었습니다.";
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            Localization.language = "Japanese";
            strDoneProcUp = " アップグレードの完了";
            strAirball = "バルーンラボ";
            strDrone = "ドローンラボ";
            strAir = "航空機実験室";
            strRocket = "ロケットラボ";
            strNone = "None";
            strDoneDev = " 開発完了";
            strDoneContract = "契約完了";
            strDonePolitics = " 政治紛争解決されました。";
            strHitPolitics = "[政治紛争] ";
            strStopExport = "輸出を一時停止";
            strDoneDesease = " 病気の問題を解決しました。";
            strHitDesease = "[病気の問題] ";
            strDoneDisaster = " 自然災害解決しました。";
            strHitDisaster = "[自然災害] ";
            strDoneSupply = "納品完了して輸送機器の配置が解除されました。新規需要タイマーが動作します。";
            strDestroyTransport = "耐久度が[0]になって廃棄された。";
            strNewNeeds = "新たな需要を作成";
        }
        else
        {
            Localization.language = "English";
            strDoneProcUp = " Upgrade complete";
            strAirball = "Balloon Lab";
            strDrone = "Drone Lab";
            strAir = "Aircraft Lab";
            strRocket = "Rocket Lab";
            strNone = "None";
            strDoneDev = " Development completed";
            strDoneContract = "Contract completed";
            strDonePolitics = " Political disputes have been resolved.";
            strHitPolitics = "[Political dispute] ";
            strStopExport = "Pause export";
            strDoneDesease = " The disease problem has been resolved.";
            strHitDesease = "[Disease problem] ";
            strDoneDisaster = " Disaster has been resolved.";
            strHitDisaster = "[Disaster] ";
            strDoneSupply = "Delivery has been completed and the transportation equipment has been unassigned. The new demand timer works.";
            strDestroyTransport = "Durability has been discarded at [0].";
            strNewNeeds = "Create new demand";
        }
    }
    /// <summary>
    /// Wraps the attendance index to 0 once it passes 19, keeping it in 0 to 19. It then opens the
    /// attendance panel if the current unbiased time is past the stored reset time.
    /// </summary>
    public void ShowAttendanceReward()
    {
        if (DataManager.Instance.gameData.attendanceIndex > 19)
        {
            DataManager.Instance.gameData.attendanceIndex = 0;
        }

        // Positive once now is later than attendanceResetTime. Thirty seconds past the reset time
        // gives 30 and the panel opens. A reset time still ahead gives a negative value and
        // nothing is shown.
        int remainResetTime = (int)(UnbiasedTime.Instance.Now() - (DateTime)DataManager.Instance.gameData.attendanceResetTime).TotalSeconds;
        if (remainResetTime > 0)
        {
            uiManager.BtnPlaySound();
            uiManager.allPanelList[4].SetActive(true);
        }
    }
    /// <summary>
    /// Order matters here. elapsedTime is set before the timer coroutines start, the ingredient
    /// pool is created before the factories, and the factories exist before InitCoroutine calls
    /// their Init. Saved rail values override the data defaults only when a FactoryList key exists.
    /// </summary>
    private void Start()
    {
        if (DataManager.Instance.gameData.isTutorial)
        {
            tutorialPanelObj.SetActive(true);
        }

        // elapsedTime 셋
        elapsedTime = (int)(UnbiasedTime.Instance.Now() - (DateTime)DataManager.Instance.gameData.savedTime).TotalSeconds;

        // 출석보상 체크
        ShowAttendanceReward();

        // Keeps the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // 오디오 체크
        if (DataManager.Instance.gameData.isBGM == true)
        {
            // Restores the saved music and sound mute flags onto the two audio sources.
            uiManager.BGMaudioSource.mute = false;
        }
        else
        {
            uiManager.BGMaudioSource.mute = true;
        }
        if (DataManager.Instance.gameData.isSnd == true)
        {
            uiManager.uiAudioSource.mute = false;
        }
        else
        {
            uiManager.uiAudioSource.mute = true;
        }

        // Creates the inactive ingredient pool before any factory is built.
        InitPoolingIngredient();

        // instantiate 셋
        factoryPrefabs.gameObject.SetActive(false);
        // Hides the template objects so that only the clones made below are visible.
        albaPrefabs.gameObject.SetActive(false);
        IngredientPrefab.gameObject.SetActive(false);
        List<Factory> savedFactoryList = new List<Factory>();
        // ES2 loads the list only when the key exists. Otherwise savedFactoryList stays empty and
        // every factory keeps its data defaults.
        if (ES2.Exists("FactoryList") == true)
        {
            savedFactoryList = ES2.LoadList<Factory>("FactoryList");
        }
        // Builds one factory per data entry. The saved list is read at the same position i, so its
        // order must match factoryDataList.
        for (int i = 0; i < DataManager.Instance.factoryDataList.Count; i++)
        {
            Factory _factory = Instantiate(factoryPrefabs);
            FactoryData _data = DataManager.Instance.factoryDataList[i];
            _factory.gameObject.SetActive(true);
            // Each factory is parented under the grid with zero local position and unit scale;
            // factoryGrid.Reposition lays them out afterwards.
            _factory.transform.parent = factoryGrid.transform;
            _factory.transform.localPosition = new Vector3(0, 0, 0);
            _factory.transform.localScale = new Vector3(1, 1, 1);
            _factory.gameManager = this;
            _factory.uiManager = this.uiManager;
            _factory.data = _data;
            // Appends the data index to the template name. A template named Factory with index 3
            // gives Factory[ 3 ].
            _factory.name = factoryPrefabs.gameObject.name + "[ " + _factory.data.index + " ]";
            // Copies saved levels, the assigned product number and current time onto both rails of
            // the new factory, and rebuilds any worker that was placed on them.
            if (savedFactoryList.Count > 0)
            {
                // 원본 데이터에 저장된 데이터를 덮어씀
                _factory.makeRail.factoryLv = savedFactoryList[i].makeRail.factoryLv;
                _factory.makeRail.timeLv = savedFactoryList[i].makeRail.timeLv;
                _factory.makeRail.clickLv = savedFactoryList[i].makeRail.clickLv;
                _factory.makeRail.volumeLv = savedFactoryList[i].makeRail.volumeLv;
                _factory.makeRail.speedLv = savedFactoryList[i].makeRail.speedLv;
                _factory.makeRail.fatigueLv = savedFactoryList[i].makeRail.fatigueLv;
                _factory.makeRail.stressLv = savedFactoryList[i].makeRail.stressLv;
                _factory.makeRail.assignedProductNumber = savedFactoryList[i].makeRail.assignedProductNumber;
                _factory.makeRail.currentTime = savedFactoryList[i].makeRail.currentTime;
                // Workers are looked up by their index field, not by list position. A fresh worker
                // is built with MakeAlba, its index is stored and Init is called.
                if (savedFactoryList[i].makeRail.albaOneIdx >= 0) // 알바가 배치되어 있을때는 -1이 아니니까
                {
                    // FindIndex matches the saved worker index against AlbaData.index, and the
                    // result is then used directly as a list position.
                    int albaIdx = DataManager.Instance.albaDataList.FindIndex(item => item.index == savedFactoryList[i].makeRail.albaOneIdx);
                    AlbaData albaData = DataManager.Instance.albaDataList[albaIdx];
                    _factory.makeRail.albaOne = _factory.makeRail.MakeAlba(albaData);
                    _factory.makeRail.albaOneIdx = albaData.index;
                    _factory.makeRail.albaOne.Init();
                }
                // Same restore for the second worker slot on the make rail.
                if (savedFactoryList[i].makeRail.albaTwoIdx >= 0)
                {
                    int albaIdx = DataManager.Instance.albaDataList.FindIndex(item => item.index == savedFactoryList[i].makeRail.albaTwoIdx);
                    AlbaData albaData = DataManager.Instance.albaDataList[albaIdx];
                    _factory.makeRail.albaTwo = _factory.makeRail.MakeAlba(albaData);
                    _factory.makeRail.albaTwoIdx = albaData.index;
                    _factory.makeRail.albaTwo.Init();
                }

                // The pack rail restore mirrors the make rail restore above, including both worker
                // slots.
                _factory.packRail.factoryLv = savedFactoryList[i].packRail.factoryLv;
                _factory.packRail.timeLv = savedFactoryList[i].packRail.timeLv;
                _factory.packRail.clickLv = savedFactoryList[i].packRail.clickLv;
                _factory.packRail.volumeLv = savedFactoryList[i].packRail.volumeLv;
                _factory.packRail.speedLv = savedFactoryList[i].packRail.speedLv;
                _factory.packRail.fatigueLv = savedFactoryList[i].packRail.fatigueLv;
                _factory.packRail.stressLv = savedFactoryList[i].packRail.stressLv;
                _factory.packRail.assignedProductNumber = savedFactoryList[i].packRail.assignedProductNumber;
                _factory.packRail.currentTime = savedFactoryList[i].packRail.currentTime;
                if (savedFactoryList[i].packRail.albaOneIdx >= 0) // 알바가 배치되어 있을때는 -1이 아니니까
                {
                    int albaIdx = DataManager.Instance.albaDataList.FindIndex(item => item.index == savedFactoryList[i].packRail.albaOneIdx);
                    AlbaData albaData = DataManager.Instance.albaDataList[albaIdx];
                    _factory.packRail.albaOne = _factory.packRail.MakeAlba(albaData);
                    _factory.packRail.albaOneIdx = albaData.index;
                    _factory.packRail.albaOne.Init();
                }
                if (savedFactoryList[i].packRail.albaTwoIdx >= 0)
                {
                    int albaIdx = DataManager.Instance.albaDataList.FindIndex(item => item.index == savedFactoryList[i].packRail.albaTwoIdx);
                    AlbaData albaData = DataManager.Instance.albaDataList[albaIdx];
                    _factory.packRail.albaTwo = _factory.packRail.MakeAlba(albaData);
                    _factory.packRail.albaTwoIdx = albaData.index;
                    _factory.packRail.albaTwo.Init();
                }
                // 임시 저장해둔 공장 파괴
                Destroy(savedFactoryList[i].makeRail.gameObject);
                // The loaded factories only carry saved values. Once those values are copied,
                // their rails and objects are destroyed.
                Destroy(savedFactoryList[i].packRail.gameObject);
                Destroy(savedFactoryList[i].gameObject);
            }
            factoryList.Add(_factory);
        }
        // Lays out all new factories in the grid once the loop has finished.
        factoryGrid.Reposition();

        // InitCoroutine runs its factory Init loop synchronously, before its first yield. The
        // timer coroutines each wait one frame before applying elapsedTime.
        StartCoroutine(InitCoroutine());
        StartCoroutine(TimerCoroutine());
        StartCoroutine(ProductUpgradeCoroutine());
        StartCoroutine(TransportFacilityDevelopeCoroutine());
        StartCoroutine(ContractTimeCoroutine());
        StartCoroutine(NewNeedsCoroutine());
        StartCoroutine(PoliticCoroutine());
        StartCoroutine(DiseaseCoroutine());
        StartCoroutine(DisasterCoroutine());
        StartCoroutine(TransportCoroutine());
        StartCoroutine(CheckTransportIconCoroutine());
        StartCoroutine(ReduceRemailLoanTime());
        StartCoroutine(SearchingProductByTransportCoroutine());
        StartCoroutine(AlertIconCoroutine());
        // Sort callback for the grid. Repositions from here on order the factories by data index.
        factoryGrid.onCustomSort = SortIndex;
        uiManager.Init();
        // Starts periodic saving now that factories and data are in place.
        AutoSaveStart();
        // The store connection and the Play Games connection start 10 and 15 seconds later. Each
        // checks reachability once, at that moment.
        Invoke("ConnectInApp", 10.0f);
        Invoke("ConnectGPGS", 15.0f);
    }
    /// <summary>
    /// Connects to Google Play services only when the reachability verifier reports NetVerified and
    /// the connection is not already established. Otherwise it only logs.
    /// </summary>
    public void ConnectGPGS()
    {
        bool isConnected = InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified;
        if (isConnected)
        {
            if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
            {
                GooglePlayConnection.Instance.Connect();
            }
            Debug.Log("ConnectGPGS------");
        }
        else
        {
            Debug.Log("Internet Disconnected");
        }
    }
    /// <summary>
    /// Initialises the shop only when reachability is verified; otherwise it only logs a message.
    /// </summary>
    public void ConnectInApp()
    {
        bool isConnected = InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified;
        if (isConnected)
        {
            ShopPanel.init();
            Debug.Log("ConnectInApp ------");
        }
        else
        {
            Debug.Log("Internet Disconnected");
        }
    }

    /// <summary>
    /// Calls SaveMyGame first after 60 seconds and then every 10 seconds, until AutoSaveStop
    /// cancels it.
    /// </summary>
    public void AutoSaveStart()
    {
        InvokeRepeating("SaveMyGame", 60.0f, 10f);
        Debug.Log("AutoSaveStart ---------- ");
    }
    /// <summary>
    /// CancelInvoke by name removes every pending SaveMyGame call on this object.
    /// </summary>
    public void AutoSaveStop()
    {
        CancelInvoke("SaveMyGame");
        Debug.Log("AutoSaveStop ~~~~~~~~~ ");
    }

    /// <summary>
    /// Shows the loan tip once. The assistantLoanTip flag stays set afterwards, so later calls do
    /// nothing.
    /// </summary>
    public void ShowAssistantLoanPopup()
    {
        if (DataManager.Instance.gameData.assistantLoanTip == false)
        {
            uiManager.PlayNotiSnd();
            uiManager.ShowAssistantLoanPanel();
            DataManager.Instance.gameData.assistantLoanTip = true;
        }
    }

    /// <summary>
    /// Checks three conditions every frame: gold exactly 0, ingredient exactly 0, and warehouse
    /// count equal to its capacity. The matching alert icon is switched on when one holds. When a
    /// condition clears while its icon is active, only the tween with the matching id is killed,
    /// without completing it; the icon is not hidden here.
    /// </summary>
    public IEnumerator AlertIconCoroutine()
    {
        while (true)
        {
            // Waiting at the top means the first check happens one frame after Start.
            yield return null;

            if (DataManager.Instance.gameData.gold == 0)
            {
                if (coinAlertIcn.activeSelf == false)
                {
                    coinAlertIcn.SetActive(true);
                }
            }
            else
            {
                if(coinAlertIcn.activeSelf == true)
                {
                    DG.Tweening.DOTween.Kill("currencyBg", false);
                }
            }

            // Same pattern for ingredient, with its own tween id.
            if (DataManager.Instance.gameData.ingredient == 0)
            {
                if (ingredientAlertIcn.activeSelf == false)
                {
                    ingredientAlertIcn.SetActive(true);
                }
            }
            else
            {
                if (ingredientAlertIcn.activeSelf == true)
                {
                    DG.Tweening.DOTween.Kill("ingredientBg", false);
                }
            }

            // Full means exactly equal to GetWarehouseVolume for the current warehouse level.
            if (DataManager.Instance.warehouseData.totalCount == StatManagerScript.statDB.GetWarehouseVolume(DataManager.Instance.warehouseData.lv))
            {
                if (warehouseAlertIcn.activeSelf == false)
                {
                    warehouseAlertIcn.SetActive(true);
                }
            }
            else
            {
                if (warehouseAlertIcn.activeSelf == true)
                {
                    DG.Tweening.DOTween.Kill("warehouseBg", false);
                }
            }
        }
    }
    /// <summary>
    /// Initialises every factory once, then polls swipes every frame for the rest of the game.
    /// </summary>
    private IEnumerator InitCoroutine()
    {
        // 원본 데이터 초기화
        for (int i = 0; i < factoryList.Count; i++)
        {
            Factory _factory = factoryList[i];
            _factory.Init();
        }

        // 스와이프 셋
        while (true)
        {
            // Swipes are ignored while any popup is open, during the tutorial, or before
            // SwipeManager exists. Each of these cases just waits one frame.
            if (uiManager.activatedPopUp != null)
            {
                yield return null;
            }
            else if (DataManager.Instance.gameData.isTutorial == true)
            {
                yield return null;
            }
            else if (SwipeManager.Instance == null)
            {
                yield return null;
            }
            else
            {
                // A left swipe moves to the pack rail and a right swipe to the make rail; other
                // directions are ignored.
                if (SwipeManager.Instance.IsSwiping(SwipeDirection.Left))
                {
                    uiManager.MoveToPackRail();
                }
                else if (SwipeManager.Instance.IsSwiping(SwipeDirection.Right))
                {
                    uiManager.MoveToMakeRail();
                }

                yield return null;
            }
        }
    }
    /// <summary>
    /// Gives loops that run every frame a once-per-second signal. For example, the first pass sets
    /// timerTick to -1 while oldTimerTick is 1, so they differ during the wait. After the wait
    /// oldTimerTick becomes -1, and the two are equal for one frame. Then timerTick is negated to 1
    /// and they differ again.
    /// </summary>
    private IEnumerator TimerCoroutine()
    {
        yield return null;

        timerTick = 1;
        oldTimerTick = timerTick;
        WaitForSeconds delay = new WaitForSeconds(1);

        while (true)
        {
            // Negating here opens the one-second gap in which the ticks differ.
            timerTick *= -1;
            yield return delay;
            // Aligning the two ticks opens the one-frame window in which the countdowns below
            // subtract a second.
            oldTimerTick = timerTick;
            yield return null;
        }
    }

    public void RefreshNoticeList()
    {
        if (uiManager.noticePanel.activeSelf)
        {
            uiManager.noticePanel.GetComponent<NoticePanel>().InitNoticeScrollView();
        }
    }

    /// <summary>
    /// Counts down product upgrades. It first removes the offline seconds once. Then every frame it
    /// completes any upgrade at or below zero and subtracts a second when the timer signal is on.
    /// </summary>
    private IEnumerator ProductUpgradeCoroutine()
    {
        yield return null;

        // 오프라인 시간만큼 경과 시간 체크
        List<ProductData> _dataList = DataManager.Instance.productDataList;
        for (int i = 0; i < _dataList.Count; i++)
        {
            ProductData _data = _dataList[i];
            if (_data.isUpgrading == true)
            {
                // Offline catch-up. With 120 seconds left and 300 seconds offline the value
                // becomes -180, so the upgrade completes on the first loop pass.
                _data.remainUpgradeTime = _data.remainUpgradeTime - (int)elapsedTime;
            }
        }

        // 타이머
        while (true)
        {
            // Runs every frame, unlike the contract and risk loops, which rely on a one-second
            // wait instead of the tick signal.
            for (int i = 0; i < _dataList.Count; i++)
            {
                ProductData _data = _dataList[i];
                if (_data.isUpgrading == true)
                {
                    // 업그레이드 시간이 0보다 같거나 작으면 업그레이드 완료
                    if (_data.remainUpgradeTime <= 0)
                    {
                        // Completing an upgrade raises the level by one, clears the flag, posts a
                        // system notice and saves at once.
                        _data.lv = _data.lv + 1;
                        _data.isUpgrading = false;
                        uiManager.PlayNotiSnd();
                        string productName = StatManagerScript.statDB.GetProductName(_data.index);
                        DataManager.Instance.NewNoticeData(productName + strDoneProcUp, (int)NoticeType.SYSTEM, (int)NoticeCategory.ALL, -1);
                        RefreshNoticeList();
                        SaveMyGame();
                    }
                    // 틱으로 업그레이드 시간 -1
                    if (oldTimerTick == timerTick)
                    {
                        // Only subtracts in the frame where oldTimerTick equals timerTick, which
                        // takes about one second off per real second.
                        _data.remainUpgradeTime = _data.remainUpgradeTime - 1;
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Uses the same countdown pattern for transport facility research. On completion the facility
    /// is marked developed and the tutorial advances if it waits at step 31. A notice is posted,
    /// the game is saved and the facility's achievement is unlocked.
    /// </summary>
    private IEnumerator TransportFacilityDevelopeCoroutine()
    {
        yield return null;

        // 오프라인 시간만큼 경과 시간 체크
        List<TransportFacilityData> _dataList = DataManager.Instance.transportFacilityDataList;
        for (int i = 0; i < _dataList.Count; i++)
        {
            TransportFacilityData _data = _dataList[i];
            if (_data.isDeveloping == true)
            {
                // Removes the offline seconds only from research that is in progress.
                _data.remainDevelopeTime = _data.remainDevelopeTime - (int)elapsedTime;
            }
        }

        // 타이머
        while (true)
        {
            for (int i = 0; i < _dataList.Count; i++)
            {
                TransportFacilityData _data = _dataList[i];
                if (_data.isDeveloping == true)
                {
                    // 개발 시간이 0보다 같거나 작으면 개발 완료
                    if (_data.remainDevelopeTime <= 0)
                    {
                        if(uiManager.tutorialPanel.tutorialStep == 31)
                        {
                            uiManager.TapTutorialUI();
                        }
                        // Sets the developed flag before clearing the developing flag, so the
                        // entry leaves this countdown from the next frame on.
                        _data.isDeveloped = true;
                        _data.isDeveloping = false;
                        string transportFacilityName;
                        // The lab name comes from the list position, not the data index. Positions
                        // 0 to 3 map to the four lab names, and any other position gets the
                        // no-name string.
                        switch (i)
                        {
                            case 0:
                                transportFacilityName = strAirball;
                                break;
                            case 1:
                                transportFacilityName = strDrone;
                                break;
                            case 2:
                                transportFacilityName = strAir;
                                break;
                            case 3:
                                transportFacilityName = strRocket;
                                break;
                            default:
                                transportFacilityName = strNone;
                                break;
                        }
                        uiManager.PlayNotiSnd();
                        DataManager.Instance.NewNoticeData(transportFacilityName + strDoneDev, (int)NoticeType.RESEARCH, (int)NoticeCategory.FACTORY, -1);
                        RefreshNoticeList();
                        SaveMyGame();
                        // The achievement id is looked up by the facility's data index.
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementTransportID(_data.index));
                    }
                    // 틱으로 개발 시간 -1
                    if (oldTimerTick == timerTick)
                    {
                        _data.remainDevelopeTime = _data.remainDevelopeTime - 1;
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Counts down contracts in the CONTRACTING state once per second, after removing the offline
    /// seconds. A contract at zero or below becomes CONTRACTED. The tutorial advances if it waits
    /// at step 27, then a notice is posted, the game is saved and the country achievement is
    /// unlocked.
    /// </summary>
    private IEnumerator ContractTimeCoroutine()
    {
        yield return null;

        // 오프라인 시간만큼 경과 시간 체크
        List<CountryData> _dataList = DataManager.Instance.countryDataList;
        for (int i = 0; i < _dataList.Count; i++)
        {
            CountryData _data = _dataList[i];
            if (_data.contractState == (int)ContractState.CONTRACTING)
            {
                // Only contracts still being negotiated get the offline catch-up.
                _data.contractTime = _data.contractTime - (int)elapsedTime;
            }
        }

        // 타이머
        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            for (int i = 0; i < _dataList.Count; i++)
            {
                CountryData _data = _dataList[i];
                // Countries that are not negotiating are skipped at no cost in frames.
                if (_data.contractState != (int)ContractState.CONTRACTING)
                {
                    continue;
                }

                // 계약 시간이 0보다 같거나 작으면 계약 완료
                if (_data.contractTime <= 0)
                {
                    if(uiManager.tutorialPanel.tutorialStep == 27)
                    {
                        uiManager.TapTutorialUI();
                    }
                    _data.contractState = (int)ContractState.CONTRACTED;
                    uiManager.PlayNotiSnd();
                    string countryName = StatManagerScript.statDB.GetCountrytName(_data.index);
                    DataManager.Instance.NewNoticeData("[" + countryName + "] " + strDoneContract, (int)NoticeType.NEWSPAPER, (int)NoticeCategory.ALL, _data.index);
                    RefreshNoticeList();
                    SaveMyGame();
                    GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementCountryID(_data.index)); // 계약 완료 업적

                    // After a completion the loop waits one frame before the next country and
                    // skips the decrement for this one.
                    yield return null;
                    continue;
                }

                // 틱으로 계약 시간 -1
                _data.contractTime = _data.contractTime - 1;
            }
            // One pass over all countries per second. A pass that completes contracts also spends
            // one frame per completion.
            yield return delay;
        }
    }

    // NewNeedsCoroutine
    private IEnumerator NewNeedsCoroutine()
    {
        // Generates demand for contracted countries. If isNewNeeds is set, newNeedsTimer counts
        // down once per second and MakeNewProductNeeds fires when it reaches zero. If the flag is
        // clear, a country whose timer is at zero or below gets new demand only when its needs
        // list is empty. Every country in that branch costs one frame per pass.
        yield return null;

        // 오프라인 시간만큼 경과 시간 체크
        List<CountryData> _dataList = DataManager.Instance.countryDataList;
        for (int i = 0; i < _dataList.Count; i++)
        {
            CountryData _data = _dataList[i];
            if (_data.contractState == (int)ContractState.CONTRACTED && _data.isNewNeeds == true)
            {
                // Offline seconds come off only the timers of countries already waiting for new
                // demand.
                _data.newNeedsTimer = _data.newNeedsTimer - (int)elapsedTime;
            }
        }

        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            for (int i = 0; i < _dataList.Count; i++)
            {
                CountryData _data = _dataList[i];
                if (_data.contractState != (int)ContractState.CONTRACTED)
                {
                    continue;
                }

                // Country not waiting on a timer. A timer at 0 with an empty list triggers
                // MakeNewProductNeeds, while a timer at 0 with one open entry does nothing.
                if (_data.isNewNeeds == false)
                {
                    if (_data.newNeedsTimer <= 0)
                    {
                        // The needs list is indexed by the country's data index.
                        List<ProductNeedsData> _productNeedsDataList = DataManager.Instance.productNeedsDataListArray[_data.index];
                        if (_productNeedsDataList.Count == 0)
                        {
                            MakeNewProductNeeds(_data);
                            SaveMyGame();
                        }
                    }
                    yield return null;
                    continue;
                }

                // 새 수요가 관찰될 때 시간이 지나면 대입
                if (_data.newNeedsTimer <= 0)
                {
                    // MakeNewProductNeeds clears isNewNeeds and the timer, so on later passes the
                    // country falls back to the branch above.
                    MakeNewProductNeeds(_data);
                    SaveMyGame();
                    yield return null;
                    continue;
                }

                // 새 수요 시간 -1
                if (_data.newNeedsTimer > 0)
                {
                    // Indexes countryDataList by the loop position i, which walks the same list as
                    // _dataList.
                    DataManager.Instance.countryDataList[i].newNeedsTimer = DataManager.Instance.countryDataList[i].newNeedsTimer - 1;
                }
            }
            yield return delay;
        }
    }

    // PoliticCoroutine
    private IEnumerator PoliticCoroutine()
    {
        // Runs the political risk cycle for contracted countries once per second. politicResetTime
        // counts down while no risk is active; at zero a roll either starts a dispute or refills
        // the countdown. A dispute counts politicRecoverTime down and ends at zero with a notice
        // and a fresh reset time. While any risk is active, the transport coroutines leave that
        // country's transports where they are.
        yield return null;

        // 오프라인 시간만큼 경과 시간 체크
        List<CountryData> _dataList = DataManager.Instance.countryDataList;
        for (int i = 0; i < _dataList.Count; i++)
        {
            CountryData _data = _dataList[i];
            if (_data.contractState == (int)ContractState.CONTRACTED && _data.isRecoveringPolitic == true)
            {
                // Offline seconds come off only the recovery time of an active dispute; reset
                // countdowns do not catch up.
                _data.politicRecoverTime = _data.politicRecoverTime - (int)elapsedTime;
            }
        }

        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            for (int i = 0; i < _dataList.Count; i++)
            {
                CountryData _data = _dataList[i];

                // 수출 시설이 개설 전일 경우 갱신
                if (_data.contractState != (int)ContractState.CONTRACTED)
                {
                    continue;
                }

                // 정치 분쟁 해결중일 때
                if (_data.isRecoveringPolitic)
                {
                    if (_data.politicRecoverTime <= 0)
                    {
                        // The dispute ends at zero or below. The recovery time is clamped to 0 and
                        // the next reset countdown restarts from the table value.
                        _data.isRecoveringPolitic = false;
                        _data.politicRecoverTime = 0;
                        _data.politicResetTime = StatManagerScript.statDB.GetPoliticResetTime(_data.index);
                        uiManager.PlayNotiSnd();
                        string countryName = StatManagerScript.statDB.GetCountrytName(_data.index);
                        DataManager.Instance.NewNoticeData(countryName + strDonePolitics,
                                                            (int)NoticeType.NEWSPAPER,
                                                            (int)NoticeCategory.ALL,
                                                            _data.index);
                        RefreshNoticeList();
                        SaveMyGame();
                    }
                }
                else
                {
                    //정치 리스크 발생전일 때
                    if (_data.politicResetTime <= 0)
                    {
                        // Random.Range with int bounds excludes the maximum, so temp is 1 to 100.
                        // A ratio of 30 starts a dispute when temp is 1 to 30, which is a 30
                        // percent chance per roll.
                        int temp = UnityEngine.Random.Range(1, 101);
                        // A dispute starts only while neither disease nor disaster is active for
                        // this country.
                        if (temp <= StatManagerScript.statDB.GetPoliticRatio(_data.index) && _data.isRecoveringDisease == false && _data.isRecoveringDisaster == false)
                        {
                            // The recovery time is read from the table at the start and shown in
                            // seconds in the notice.
                            _data.isRecoveringPolitic = true;
                            _data.politicRecoverTime = StatManagerScript.statDB.GetPoliticRecoverTime(_data.index);
                            uiManager.PlayNotiSnd();
                            string countryName = StatManagerScript.statDB.GetCountrytName(_data.index);
                            DataManager.Instance.NewNoticeData("[" + countryName + "] " + strHitPolitics + _data.politicRecoverTime + "(s)" + strStopExport,
                                                            (int)NoticeType.NEWSPAPER,
                                                            (int)NoticeCategory.ALL,
                                                            _data.index);
                            RefreshNoticeList();
                            SaveMyGame();
                        }
                        else
                        {
                            // A failed roll refills the countdown, so the next roll comes one full
                            // reset period later.
                            _data.politicResetTime = StatManagerScript.statDB.GetPoliticResetTime(_data.index);
                        }
                    }
                }

                // Per-second bookkeeping. While disease or disaster is active, the political
                // countdown is held at its table value. During a dispute the recovery time drops
                // by one. Otherwise the reset countdown drops by one.
                if (_data.isRecoveringDisease || _data.isRecoveringDisaster)
                {
                    _data.politicResetTime = StatManagerScript.statDB.GetPoliticResetTime(_data.index);
                }
                else if (_data.isRecoveringPolitic)
                {
                    _data.politicRecoverTime -= 1;
                }
                else if (_data.isRecoveringDisease == false && _data.isRecoveringDisaster == false)
                {
                    _data.politicResetTime -= 1;
                }
            }
            yield return delay;
        }
    }

    // DiseaseCoroutine
    private IEnumerator DiseaseCoroutine()
    {
        // Same cycle as PoliticCoroutine, applied to disease with the disease ratio, reset time
        // and recovery time.
        yield return null;

        // 오프라인 시간만큼 경과 시간 체크
        List<CountryData> _dataList = DataManager.Instance.countryDataList;
        for (int i = 0; i < _dataList.Count; i++)
        {
            CountryData _data = _dataList[i];
            if (_data.contractState == (int)ContractState.CONTRACTED && _data.isRecoveringDisease == true)
            {
                // Offline seconds come off only an active disease's recovery time.
                _data.diseaseRecoverTime = _data.diseaseRecoverTime - (int)elapsedTime;
            }
        }
        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            for (int i = 0; i < _dataList.Count; i++)
            {
                CountryData _data = _dataList[i];

                // 수출 시설이 개설 전일 경우 갱신
                if (_data.contractState != (int)ContractState.CONTRACTED)
                {
                    continue;
                }

                // 질병 해결중일 때
                if (_data.isRecoveringDisease)
                {
                    if (_data.diseaseRecoverTime <= 0)
                    {
                        // Disease ends at zero or below; the recovery time is clamped to 0 and a
                        // new reset countdown starts.
                        _data.isRecoveringDisease = false;
                        _data.diseaseRecoverTime = 0;
                        _data.diseaseResetTime = StatManagerScript.statDB.GetDiseaseResetTime(_data.index);
                        uiManager.PlayNotiSnd();
                        string countryName = StatManagerScript.statDB.GetCountrytName(_data.index);
                        DataManager.Instance.NewNoticeData(countryName + strDoneDesease,
                                                            (int)NoticeType.NEWSPAPER,
                                                            (int)NoticeCategory.ALL,
                                                            _data.index);
                        RefreshNoticeList();
                        SaveMyGame();
                    }
                }
                else
                {
                    //질병 리스크 발생전일 때
                    if (_data.diseaseResetTime <= 0)
                    {
                        // Rolls 1 to 100 against GetDiseaseRatio. Disease starts only while no
                        // dispute or disaster is active; a failed roll refills the countdown.
                        int temp = UnityEngine.Random.Range(1, 101);
                        if (temp <= StatManagerScript.statDB.GetDiseaseRatio(_data.index) && _data.isRecoveringPolitic == false && _data.isRecoveringDisaster == false)
                        {
                            _data.isRecoveringDisease = true;
                            _data.diseaseRecoverTime = StatManagerScript.statDB.GetDiseaseRecoverTime(_data.index);
                            uiManager.PlayNotiSnd();
                            string countryName = StatManagerScript.statDB.GetCountrytName(_data.index);
                            DataManager.Instance.NewNoticeData("[" + countryName + "] " + strHitDesease + _data.diseaseRecoverTime + "(s)" + strStopExport,
                                                            (int)NoticeType.NEWSPAPER,
                                                            (int)NoticeCategory.ALL,
                                                            _data.index);
                            RefreshNoticeList();
                            SaveMyGame();
                        }
                        else
                        {
                            _data.diseaseResetTime = StatManagerScript.statDB.GetDiseaseResetTime(_data.index);
                        }
                    }
                }

                // While a dispute or disaster runs, the disease countdown is held at its reset
                // value instead of counting down.
                if (_data.isRecoveringPolitic || _data.isRecoveringDisaster)
                {
                    _data.diseaseResetTime = StatManagerScript.statDB.GetDiseaseResetTime(_data.index);
                }
                else if (_data.isRecoveringDisease)
                {
                    _data.diseaseRecoverTime -= 1;
                }
                else if (_data.isRecoveringPolitic == false && _data.isRecoveringDisaster == false)
                {
                    _data.diseaseResetTime -= 1;
                }
            }
            yield return delay;
        }
    }

    // DisasterCoroutine
    private IEnumerator DisasterCoroutine()
    {
        // Same cycle again, for natural disasters, using the disaster ratio, reset time and
        // recovery time.
        yield return null;

        // 오프라인 시간만큼 경과 시간 체크
        List<CountryData> _dataList = DataManager.Instance.countryDataList;
        for (int i = 0; i < _dataList.Count; i++)
        {
            CountryData _data = _dataList[i];
            if (_data.contractState == (int)ContractState.CONTRACTED && _data.isRecoveringDisaster == true)
            {
                // Offline seconds come off only an active disaster's recovery time.
                _data.disasterRecoverTime = _data.disasterRecoverTime - (int)elapsedTime;
            }
        }

        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            for (int i = 0; i < _dataList.Count; i++)
            {
                CountryData _data = _dataList[i];

                // 수출 시설이 개설 전일 경우 갱신
                if (_data.contractState != (int)ContractState.CONTRACTED)
                {
                    continue;
                }

                // 자연재해 해결중일 때
                if (_data.isRecoveringDisaster)
                {
                    if (_data.disasterRecoverTime <= 0)
                    {
                        // The disaster ends at zero or below; the recovery time is clamped to 0
                        // and a new reset countdown starts.
                        _data.isRecoveringDisaster = false;
                        _data.disasterRecoverTime = 0;
                        _data.disasterResetTime = StatManagerScript.statDB.GetDisasterResetTime(_data.index);
                        uiManager.PlayNotiSnd();
                        string countryName = StatManagerScript.statDB.GetCountrytName(_data.index);
                        DataManager.Instance.NewNoticeData(countryName + strDoneDisaster,
                                                            (int)NoticeType.NEWSPAPER,
                                                            (int)NoticeCategory.ALL,
                                                            _data.index);
                        RefreshNoticeList();
                        SaveMyGame();
                    }
                }
                else
                {
                    //자연재해 리스크 발생전일 때
                    if (_data.disasterResetTime <= 0)
                    {
                        // Rolls 1 to 100 against GetDisasterRatio. A disaster starts only while no
                        // disease or dispute is active.
                        int temp = UnityEngine.Random.Range(1, 101);
                        if (temp <= StatManagerScript.statDB.GetDisasterRatio(_data.index) && _data.isRecoveringDisease == false && _data.isRecoveringPolitic == false)
                        {
                            _data.isRecoveringDisaster = true;
                            _data.disasterRecoverTime = StatManagerScript.statDB.GetDisasterRecoverTime(_data.index);
                            uiManager.PlayNotiSnd();
                            string countryName = StatManagerScript.statDB.GetCountrytName(_data.index);
                            DataManager.Instance.NewNoticeData("[" + countryName + "] " + strHitDisaster + _data.disasterRecoverTime + "(s)" + strStopExport,
                                                            (int)NoticeType.NEWSPAPER,
                                                            (int)NoticeCategory.ALL,
                                                            _data.index);
                            RefreshNoticeList();
                            SaveMyGame();
                        }
                        else
                        {
                            _data.disasterResetTime = StatManagerScript.statDB.GetDisasterResetTime(_data.index);
                        }
                    }
                }

                // While a dispute or disease runs, the disaster countdown is held at its reset
                // value.
                if (_data.isRecoveringPolitic || _data.isRecoveringDisease)
                {
                    _data.disasterResetTime = StatManagerScript.statDB.GetDisasterResetTime(_data.index);
                }
                else if (_data.isRecoveringDisaster)
                {
                    _data.disasterRecoverTime -= 1;
                }
                else if (_data.isRecoveringPolitic == false && _data.isRecoveringDisease == false)
                {
                    _data.disasterResetTime -= 1;
                }
            }
            yield return delay;
        }
    }

    /// <summary>
    /// Each frame adds icons until transportIconList is as long as the bought transport list. For
    /// example, 3 icons and 5 bought transports adds 2. A shorter bought list leaves the existing
    /// icons as they are.
    /// </summary>
    private IEnumerator CheckTransportIconCoroutine()
    {
        yield return null;

        while (true)
        {
            int boughtCount = DataManager.Instance.transportBoughtDataList.Count;
            if (transportIconList.Count < boughtCount)
            {
                int _gap = boughtCount - transportIconList.Count;
                for (int i = 0; i < _gap; i++)
                {
                    TransportMoveOnPathScript _icn = Instantiate(transportIconPrefab);
                    // The icon is parented under the icon container with zero local position and
                    // unit scale.
                    _icn.transform.parent = transportIconParentObj.transform;
                    _icn.transform.localPosition = new Vector3(0, 0, 0);
                    _icn.transform.localScale = new Vector3(1, 1, 1);
                    transportIconList.Add(_icn);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Matches assigned transports to demand. A transport qualifies if it is assigned, has
    /// durability left, its country has no active risk, and it holds no product yet. It then
    /// searches its country's needs for an unclaimed entry of its assigned product, claims the
    /// entry and sets isHaveProduct. Each transport visited costs one frame.
    /// </summary>
    public IEnumerator SearchingProductByTransportCoroutine()
    {
        yield return null;

        while (true)
        {
            for (int i = 0; i < DataManager.Instance.transportBoughtDataList.Count; i++)
            {
                TransportData _data = DataManager.Instance.transportBoughtDataList[i];

                // Null entries are skipped, one frame each.
                if (_data == null)
                {
                    yield return null;
                    continue;
                }
                if (_data.isAssinged == false)
                {
                    yield return null;
                    continue;
                }

                // Any active risk in the assigned country pauses demand matching for transports
                // assigned there.
                if (DataManager.Instance.countryDataList[_data.assignedCountryData.index].isRecoveringPolitic == true)
                {
                    yield return null;
                    continue;
                }
                if (DataManager.Instance.countryDataList[_data.assignedCountryData.index].isRecoveringDisease == true)
                {
                    yield return null;
                    continue;
                }
                if (DataManager.Instance.countryDataList[_data.assignedCountryData.index].isRecoveringDisaster == true)
                {
                    yield return null;
                    continue;
                }

                // Worn-out transports do not claim demand.
                if (_data.durability <= 0)
                {
                    yield return null;
                    continue;
                }
                else
                {
                    if (_data.isHaveProduct == false)
                    {
                        // 수요 탐색
                        List<ProductNeedsData> _productNeedsDataList = DataManager.Instance.productNeedsDataListArray[_data.assignedCountryData.index];

                        for (int k = 0; k < _productNeedsDataList.Count; k++)
                        {
                            // needsData가 보낼 products와 동일하고 아직 운송기관이 할당되지 않았으면 대입
                            if (_productNeedsDataList[k].productDataIndex == _data.assignedProductData.index)
                            {
                                // An entry counts as unclaimed when its assignedTransportDataIndex
                                // equals the index of the first bought transport. The same value
                                // is written back whenever an entry is released.
                                if (_productNeedsDataList[k].assignedTransportDataIndex == DataManager.Instance.transportBoughtDataList[0].index)
                                {
                                    _productNeedsDataList[k].assignedTransportDataIndex = _data.index;
                                    _data.isHaveProduct = true;
                                    break;
                                }
                            }
                        }
                        yield return null;
                        continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves each bought transport through its stages once per pass: loading from the warehouse,
    /// delivering over the country distance, unloading for gold, then returning or finishing. The
    /// list is walked from the end, so a removal during the pass does not shift entries still to be
    /// visited. Each transport costs one frame, and a full pass ends with a one-second wait.
    /// </summary>
    private IEnumerator TransportCoroutine()
    {
        yield return null;

        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            for (int i = DataManager.Instance.transportBoughtDataList.Count - 1; i >= 0; i--)
            {
                // Indexing from the end stays valid even when the current entry is removed further
                // down.
                TransportData _data = DataManager.Instance.transportBoughtDataList[i];

                if (_data == null)
                {
                    yield return null;
                    continue;
                }
                if (_data.isAssinged == false)
                {
                    // An unassigned transport with a non-negative index and no durability left is
                    // removed here.
                    if (_data.index >= 0 && _data.durability <= 0)
                    {
                        DataManager.Instance.transportBoughtDataList.Remove(_data);
                    }
                    yield return null;
                    continue;
                }
                // Assigned transports wait here until SearchingProductByTransportCoroutine has
                // claimed a demand entry for them.
                if (_data.isHaveProduct == false)
                {
                    yield return null;
                    continue;
                }

                // An active country risk freezes the transport in its current stage until the risk
                // clears.
                if (DataManager.Instance.countryDataList[_data.assignedCountryData.index].isRecoveringPolitic == true)
                {
                    yield return null;
                    continue;
                }
                if (DataManager.Instance.countryDataList[_data.assignedCountryData.index].isRecoveringDisease == true)
                {
                    yield return null;
                    continue;
                }
                if (DataManager.Instance.countryDataList[_data.assignedCountryData.index].isRecoveringDisaster == true)
                {
                    yield return null;
                    continue;
                }

                // 0. 적재중
                if (_data.isLoading)
                {
                    int assignedProductIndex = _data.assignedProductData.index;
                    // A negative product index means no product is set, so the transport waits.
                    if (assignedProductIndex < 0)
                    {
                        yield return null;
                        continue;
                    }

                    int warehouseProductCount = DataManager.Instance.warehouseData.productsArray[assignedProductIndex];
                    int unitLoadingVolume = StatManagerScript.statDB.GetTransportLoadingSpeed(_data.index);
                    // Loads the smallest of loading speed, remaining demand and free capacity.
                    // With speed 10, remaining 6, capacity 20 and nothing loaded, the amount is 6.
                    // If the warehouse holds only 4, nothing loads this pass and the transport
                    // keeps loading.
                    int remainderCount = GetRemainderCount(_data);

                    // 잔여 요구량보다 단위 적재량이 많으면 
                    if (unitLoadingVolume > remainderCount)
                    {
                        unitLoadingVolume = remainderCount;
                    }

                    // Free capacity is the table loading volume minus what is already aboard.
                    int emptyVolume = StatManagerScript.statDB.GetTransportLoadingVolume(_data.index) - _data.volume;
                    if (emptyVolume < unitLoadingVolume)
                    {
                        unitLoadingVolume = emptyVolume;
                    }

                    // The warehouse must hold the full unit, or nothing is loaded this pass.
                    if (warehouseProductCount >= unitLoadingVolume)
                    {
                        _data.volume += unitLoadingVolume;
                        DataManager.Instance.RemoveFromWarehouse(assignedProductIndex, unitLoadingVolume);
                    }

                    // 적재량 체크
                    if (unitLoadingVolume == 0)
                    {
                        // Nothing left to load moves the transport to delivering. This happens
                        // when demand is covered or the hold is full; for example, capacity 20
                        // with 20 aboard gives a unit of 0.
                        _data.isLoading = false;
                        _data.isDelivering = true;
                    }
                    yield return null;
                }
                // 1. 출고, DeliveryCheck
                else if (_data.isDelivering)
                {
                    // Adds the transport speed to the travelled distance each pass. At speed 1000
                    // over distance 5000 the transport arrives on the fifth pass.
                    int unitMovingDistance = StatManagerScript.statDB.GetTransportSpeed(_data.index);
                    _data.currentDistance += unitMovingDistance;
                    // On arrival the distance is reset to 0 so the return trip can reuse it.
                    if (_data.currentDistance >= StatManagerScript.statDB.GetCountryDistance(_data.assignedCountryData.index))
                    {
                        _data.isDelivering = false;
                        _data.isUnloading = true;
                        _data.currentDistance = 0;
                    }
                    yield return null;
                }
                // 2. 하역
                else if (_data.isUnloading)
                {
                    // Unloads up to the loading speed per pass. With 7 aboard at speed 5, it sells
                    // 5 now and 2 on the next pass.
                    int unitUnloadingVolume = StatManagerScript.statDB.GetTransportLoadingSpeed(_data.index);
                    int sellingProductCount = 0;

                    if (_data.volume < unitUnloadingVolume)
                    {
                        // 싣고 있던 물량보다 내려야하는 물량이 더 많으면 있던 물량만큼만 return
                        sellingProductCount = _data.volume;
                    }
                    else
                    {
                        // 싣고 있던 물량보다 내려야하는 물량이 더 적으면 내려야하는 물량만큼 return
                        sellingProductCount = unitUnloadingVolume;
                    }

                    // 하역
                    _data.volume = _data.volume - sellingProductCount;

                    // 현금 증가
                    // 상품 가격
                    int productValue = StatManagerScript.statDB.GetProductValue(_data.assignedProductData.index, DataManager.Instance.productDataList[_data.assignedProductData.index].lv);

                    // 현금 증가
                    long increasedGold = (long)DataManager.Instance.gameData.gold + productValue * sellingProductCount;
                    // Gold is capped at billionNum. The sum is computed as long first, so gold of
                    // 1999999000 plus 5000 sets gold to exactly 2000000000 instead of adding.
                    if (increasedGold >= (int)billionNum)
                    {
                        DataManager.Instance.gameData.gold = (int)billionNum;
                    }
                    else
                    {
                        DataManager.Instance.gameData.gold += productValue * sellingProductCount;
                    }

                    // 총수익 라벨 증가
                    if (DataManager.Instance.gameData.totalIncome < (int)billionNum)
                    {
                        // Total income uses the same cap: the sum is computed as long and clamped
                        // to billionNum.
                        long temp = (long)DataManager.Instance.gameData.totalIncome + productValue * sellingProductCount;
                        if (temp > (int)billionNum)
                        {
                            DataManager.Instance.gameData.totalIncome = (int)billionNum;
                        }
                        else
                        {
                            DataManager.Instance.gameData.totalIncome = (int)temp;
                        }
                    }
                    else
                    {
                        DataManager.Instance.gameData.totalIncome = (int)billionNum;
                    }

                    // Called after every unloading pass, so income tiers are unlocked one per
                    // pass.
                    CheckTotalIncomeAchievement();

                    // Each country's export total is capped at billionNum / 20, which is 100000000
                    // with the default. CheckExportAchievement then reads the clamped value.
                    if (DataManager.Instance.countryDataList[_data.assignedCountryData.index].exportTotal < (int)billionNum / 20)
                    {
                        int temp = DataManager.Instance.countryDataList[_data.assignedCountryData.index].exportTotal + productValue * sellingProductCount;
                        if (temp > (int)billionNum / 20)
                        {
                            temp = (int)billionNum / 20;
                        }
                        DataManager.Instance.countryDataList[_data.assignedCountryData.index].exportTotal = temp;
                    }

                    CheckExportAchievement(_data.assignedCountryData);

                    // needsData 인식
                    List<ProductNeedsData> _productNeedsDataList = DataManager.Instance.productNeedsDataListArray[_data.assignedCountryData.index];
                    // Finds this product's demand entry in the country's list; the units sold are
                    // added to its currentCount.
                    int procIdx = _productNeedsDataList.FindIndex(procItem => procItem.productDataIndex == _data.assignedProductData.index);

                    // 수요 데이터 판매량 증가
                    _productNeedsDataList[procIdx].currentCount += sellingProductCount;

                    // 목표 수량 체크
                    if (_data.volume == 0 && GetRemainderCount(_data) == 0)
                    {
                        // Country index, product index and the new-needs flag are captured first.
                        // DestroyTransport resets the transport's country to index -1 and replaces
                        // its product.
                        bool isAlreadyNew = _data.assignedCountryData.isNewNeeds;
                        int assignedCountryIdx = _data.assignedCountryData.index;
                        int curAssignedProductDataIdx = _data.assignedProductData.index;
                        // Finishing a demand costs one durability. At zero the transport is
                        // destroyed and removed from the list.
                        _data.durability = _data.durability - 1;
                        if (_data.durability <= 0)
                        {
                            DestroyTransport(_productNeedsDataList, procIdx, _data);
                        }

                        // 목표 수량 체크 및 신규 수요 셋
                        if (isAlreadyNew == false)
                        {
                            // Starts the new-demand timer only if the country is not already
                            // waiting. Range(180, 301) gives 180 to 300 seconds, after which
                            // NewNeedsCoroutine creates demand.
                            int randTime = UnityEngine.Random.Range(180, 301);
                            DataManager.Instance.countryDataList[assignedCountryIdx].isNewNeeds = true;
                            DataManager.Instance.countryDataList[assignedCountryIdx].newNeedsTimer = randTime;
                            uiManager.PlayNotiSnd();
                            string productName = StatManagerScript.statDB.GetProductName(curAssignedProductDataIdx);
                            string countryName = StatManagerScript.statDB.GetCountrytName(assignedCountryIdx);
                            DataManager.Instance.NewNoticeData("[" + countryName + "] " + "[" + productName + "] " + strDoneSupply,
                                                                (int)NoticeType.NEWSPAPER,
                                                                (int)NoticeCategory.TRANSPORT,
                                                                assignedCountryIdx);
                        }

                        // 이후 운송기계들 이동
                        for (int j = 0; j < DataManager.Instance.transportBoughtDataList.Count; j++)
                        {
                            // 동일 재화, 동일 국가의 운송기관들은 배치 해제
                            if (DataManager.Instance.transportBoughtDataList[j].assignedProductData.index == curAssignedProductDataIdx &&
                                DataManager.Instance.transportBoughtDataList[j].assignedCountryData.index == assignedCountryIdx)
                            {
                                // Every bought transport carrying the same product to the same
                                // country is unassigned and cleared, because the demand they
                                // served has been removed.
                                DataManager.Instance.transportBoughtDataList[j].isAssinged = false;
                                DataManager.Instance.transportBoughtDataList[j].isHaveProduct = false;
                                DataManager.Instance.transportBoughtDataList[j].isLoading = false;
                                DataManager.Instance.transportBoughtDataList[j].isDelivering = false;
                                DataManager.Instance.transportBoughtDataList[j].isUnloading = false;
                                DataManager.Instance.transportBoughtDataList[j].isReturning = false;
                                DataManager.Instance.transportBoughtDataList[j].volume = 0;
                                DataManager.Instance.transportBoughtDataList[j].currentDistance = 0;
                                CountryData _assignedCountryData = new CountryData();
                                _assignedCountryData.index = -1;
                                DataManager.Instance.transportBoughtDataList[j].assignedCountryData = _assignedCountryData;
                            }
                        }
                        // Marks the entry unclaimed, then removes it from the country's needs.
                        _productNeedsDataList[procIdx].assignedTransportDataIndex = DataManager.Instance.transportBoughtDataList[0].index;

                        _productNeedsDataList.RemoveAt(procIdx);

                        // If the world map shows this country's demand tab, that tab is reopened
                        // so it reflects the removed entry.
                        if (uiManager.allPanelList[7].activeSelf == true)
                        {
                            if (uiManager.allPanelList[7].GetComponent<WorldMap>().contentList[1].activeSelf == true)
                            {
                                if (uiManager.allPanelList[7].GetComponent<WorldMap>().countryData.index == assignedCountryIdx)
                                {
                                    uiManager.allPanelList[7].GetComponent<WorldMap>().swapTap(uiManager.allPanelList[7].GetComponent<WorldMap>().tapList[1]);
                                }
                            }
                        }

                        // The assignment panel rebuilds whichever of its first two tabs is open.
                        if (uiManager.allPanelList[8].activeSelf == true)
                        {
                            switch (uiManager.allPanelList[8].GetComponent<AssignTransport>().tapIdx)
                            {
                                case 0:
                                    {
                                        uiManager.allPanelList[8].GetComponent<AssignTransport>().InitTap0();
                                        break;
                                    }
                                case 1:
                                    {
                                        uiManager.allPanelList[8].GetComponent<AssignTransport>().InitTap1();
                                        break;
                                    }
                            }
                        }
                    }
                    else if (_data.volume == 0 && GetRemainderCount(_data) > 0)
                    {
                        // Empty hold with demand still left. One durability is spent, and the
                        // transport heads back for another load unless it has just worn out.
                        _data.durability = _data.durability - 1;
                        if (_data.durability <= 0)
                        {
                            DestroyTransport(_productNeedsDataList, procIdx, _data);
                        }
                        else
                        {
                            _data.isUnloading = false;
                            _data.isReturning = true;
                        }
                    }
                    yield return null;
                }
                // 3. 귀환
                else if (_data.isReturning)
                {
                    // The return trip uses the same distance and speed. Arrival costs one more
                    // durability and sets loading again.
                    int unitMovingDistance = StatManagerScript.statDB.GetTransportSpeed(_data.index);
                    _data.currentDistance += unitMovingDistance;
                    if (_data.currentDistance >= StatManagerScript.statDB.GetCountryDistance(_data.assignedCountryData.index))
                    {
                        _data.durability = _data.durability - 1;
                        _data.isReturning = false;
                        _data.isLoading = true;
                        _data.currentDistance = 0;
                    }
                    // A transport worn out on the way back has its demand entry looked up again
                    // and is then destroyed.
                    if (_data.durability <= 0)
                    {
                        List<ProductNeedsData> _productNeedsDataList = DataManager.Instance.productNeedsDataListArray[_data.assignedCountryData.index];
                        int procIdx = _productNeedsDataList.FindIndex(procItem => procItem.productDataIndex == _data.assignedProductData.index);
                        DestroyTransport(_productNeedsDataList, procIdx, _data);
                    }
                    yield return null;
                }
                // 4. 배치 체크
                else if (_data.isAssinged)
                {
                    // Assigned with a claimed product but no stage flag yet, so loading starts on
                    // the next pass.
                    _data.isLoading = true;
                    yield return null;
                }
            }

            yield return delay;
        }
    }

    /// <summary>
    /// Releases the transport's demand entry and clears its stage flags, volume and distance. It
    /// gives the transport an empty product and a country with index -1, then removes it from the
    /// bought list. Names are read before the reset so the notice can still show them.
    /// </summary>
    public void DestroyTransport(List<ProductNeedsData> productNeedsDataList, int procIdx, TransportData data)
    {
        string transportName = StatManagerScript.statDB.GetTransportName(data.index);
        string countryName = StatManagerScript.statDB.GetCountrytName(data.assignedCountryData.index);
        int assignedCountryIdx = data.assignedCountryData.index;
        // procIdx must be a valid position in productNeedsDataList; the entry receives the
        // unclaimed marker.
        productNeedsDataList[procIdx].assignedTransportDataIndex = DataManager.Instance.transportBoughtDataList[0].index;
        data.isAssinged = false;
        data.isHaveProduct = false;
        data.isLoading = false;
        data.isDelivering = false;
        data.isUnloading = false;
        data.isReturning = false;
        data.volume = 0;
        data.currentDistance = 0;
        data.assignedProductData = new ProductData();
        CountryData _assignedCountryData = new CountryData();
        _assignedCountryData.index = -1;
        data.assignedCountryData = _assignedCountryData;
        // Removing the transport here is safe for TransportCoroutine's backward loop, because only
        // entries already visited move.
        DataManager.Instance.transportBoughtDataList.Remove(data);

        // Rebuilds the assignment panel only on tab 0, and the transport panel only when its first
        // content is showing.
        if (uiManager.allPanelList[8].activeSelf && uiManager.allPanelList[8].GetComponent<AssignTransport>().tapIdx == 0) // 배치된 목록을 보고 있을 때만
        {
            uiManager.allPanelList[8].GetComponent<AssignTransport>().InitTap0();
        }
        if (uiManager.contentList[4].activeSelf && uiManager.contentList[4].GetComponent<TransportPanel>().contentList[0].activeSelf)
        {
            uiManager.contentList[4].GetComponent<TransportPanel>().InitTap0();
        }
        // The notice is filed under the transport category, keyed by the country index saved
        // above.
        DataManager.Instance.NewNoticeData("[" + countryName + "] " + "[" + transportName + "] " + strDestroyTransport,
                                            (int)NoticeType.NEWSPAPER,
                                            (int)NoticeCategory.TRANSPORT,
                                            assignedCountryIdx);
        RefreshNoticeList();
        uiManager.PlayNotiSnd();

        if (uiManager.noticePanel.activeSelf == true)
        {
            uiManager.noticePanel.GetComponent<NoticePanel>().InitNoticeScrollView();
        }
    }

    /// <summary>
    /// Unlocks the export achievement for country positions 0 to 19 once exportTotal reaches
    /// billionNum / 20. The matching exportN flag in gameData prevents a second unlock, and any
    /// other index falls to default and does nothing.
    /// </summary>
    public void CheckExportAchievement(CountryData data)
    {
        int countryIndex = data.index;
        int value = data.exportTotal;
        switch (countryIndex)
        {
            case 0:
                {
                    if (DataManager.Instance.gameData.export0 == true)
                    {
                        break;
                    }

                    // The threshold is 100000000 with the default billionNum. TransportCoroutine
                    // clamps exportTotal to the same value, so reaching the cap unlocks the
                    // achievement.
                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export0 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 1:
                {
                    if (DataManager.Instance.gameData.export1 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export1 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 2:
                {
                    if (DataManager.Instance.gameData.export2 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export2 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 3:
                {
                    if (DataManager.Instance.gameData.export3 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export3 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 4:
                {
                    if (DataManager.Instance.gameData.export4 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export4 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 5:
                {
                    if (DataManager.Instance.gameData.export5 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export5 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 6:
                {
                    if (DataManager.Instance.gameData.export6 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export6 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 7:
                {
                    if (DataManager.Instance.gameData.export7 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export7 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 8:
                {
                    if (DataManager.Instance.gameData.export8 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export8 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 9:
                {
                    if (DataManager.Instance.gameData.export9 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export9 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 10:
                {
                    if (DataManager.Instance.gameData.export10 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export10 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 11:
                {
                    if (DataManager.Instance.gameData.export11 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export11 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 12:
                {
                    if (DataManager.Instance.gameData.export12 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export12 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 13:
                {
                    if (DataManager.Instance.gameData.export13 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export13 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 14:
                {
                    if (DataManager.Instance.gameData.export14 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export14 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 15:
                {
                    if (DataManager.Instance.gameData.export15 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export15 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 16:
                {
                    if (DataManager.Instance.gameData.export16 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export16 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 17:
                {
                    if (DataManager.Instance.gameData.export17 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export17 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 18:
                {
                    if (DataManager.Instance.gameData.export18 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export18 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            case 19:
                {
                    if (DataManager.Instance.gameData.export19 == true)
                    {
                        break;
                    }

                    if (value >= (int)billionNum / 20)
                    {
                        DataManager.Instance.gameData.export19 = true;
                        GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementExportID(countryIndex));
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Checks income achievements in ascending tiers: 5000, then powers of ten from 10000 to
    /// 1000000000. The else-if chain unlocks at most one tier per call. Jumping from 0 to 200000
    /// unlocks the 5000 tier now and the 10000 and 100000 tiers on the next two calls.
    /// </summary>
    public void CheckTotalIncomeAchievement()
    {
        int totalIncome = DataManager.Instance.gameData.totalIncome;
        // Below 1000 no tier can match, so the checks are skipped.
        if (totalIncome < 1000) return;
        int index = 0;
        // The first tier is 10^3 times 5, which is 5000. Unlocking it also plays a sound and opens
        // the review panel.
        if (!DataManager.Instance.gameData.achievementIncom1 && totalIncome >= Mathf.Pow(10, 3) * 5)
        {
            index = 0;
            DataManager.Instance.gameData.achievementIncom1 = true;
            GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementIncomeID(index));
            uiManager.PlayNotiSnd();
            uiManager.reviewPanel.SetActive(true);
        }
        else if (!DataManager.Instance.gameData.achievementIncom2 && totalIncome >= Mathf.Pow(10, 4))
        {
            index = 1;
            DataManager.Instance.gameData.achievementIncom2 = true;
            GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementIncomeID(index));
        }
        else if (!DataManager.Instance.gameData.achievementIncom3 && totalIncome >= Mathf.Pow(10, 5))
        {
            index = 2;
            DataManager.Instance.gameData.achievementIncom3 = true;
            GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementIncomeID(index));
        }
        else if (!DataManager.Instance.gameData.achievementIncom4 && totalIncome >= Mathf.Pow(10, 6))
        {
            index = 3;
            DataManager.Instance.gameData.achievementIncom4 = true;
            GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementIncomeID(index));
        }
        else if (!DataManager.Instance.gameData.achievementIncom5 && totalIncome >= Mathf.Pow(10, 7))
        {
            index = 4;
            DataManager.Instance.gameData.achievementIncom5 = true;
            GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementIncomeID(index));
        }
        else if (!DataManager.Instance.gameData.achievementIncom6 && totalIncome >= Mathf.Pow(10, 8))
        {
            index = 5;
            DataManager.Instance.gameData.achievementIncom6 = true;
            GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementIncomeID(index));
        }
        else if (!DataManager.Instance.gameData.achievementIncom7 && totalIncome >= Mathf.Pow(10, 9))
        {
            index = 6;
            DataManager.Instance.gameData.achievementIncom7 = true;
            GooglePlayManager.Instance.UnlockAchievementById(StatManagerScript.statDB.GetAchievementIncomeID(index));
        }
    }

    /// <summary>
    /// Counts down an active loan once per second. At the half and third points of the original
    /// loan time it posts a reminder with the time left. When time runs out it repays from gold if
    /// there is enough, otherwise it seizes the attached stock.
    /// </summary>
    public IEnumerator ReduceRemailLoanTime()
    {
        yield return null;

        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            // With no loan both fields are zero, and the loop just waits a frame.
            if (DataManager.Instance.companyData.remainLoanTime == 0 &&
                DataManager.Instance.companyData.attachingStock == 0)
            {
                yield return null;
                continue;
            }

            // Subtracts one second per pass, since each pass ends with the one-second delay.
            DataManager.Instance.companyData.remainLoanTime -= 1;

            // Uses integer halves and thirds. An original time of 3600 seconds alerts at 1800 and
            // at 1200 remaining.
            if (DataManager.Instance.companyData.remainLoanTime == DataManager.Instance.companyData.originalLoanTime / 2
                  || DataManager.Instance.companyData.remainLoanTime == DataManager.Instance.companyData.originalLoanTime / 3)
            {
                uiManager.ShowLoanPreAlert();
                uiManager.PlayNotiSnd();
                // Formats the remaining seconds as days and h:m:s; 90061 seconds shows as 01일
                // 01:01:01.
                TimeSpan ts = TimeSpan.FromSeconds(DataManager.Instance.companyData.remainLoanTime);

                string s = "대출금 : " + DataManager.Instance.companyData.attachingCoin + " / 남은 대출시간 " + string.Format("{0:D2}일 {1:D2}:{2:D2}:{3:D2}",
                                                        ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                DataManager.Instance.NewNoticeData(s, (int)NoticeType.SYSTEM, (int)NoticeCategory.ALL, -1);
                RefreshNoticeList();
            }

            // Settlement needs the time to be used up while stock is still attached.
            if (DataManager.Instance.companyData.remainLoanTime <= 0 && DataManager.Instance.companyData.attachingStock > 0)
            {
                int attachCoin = DataManager.Instance.companyData.attachingCoin;

                // IsEnoughCoin decides whether to repay. On repayment the gold is subtracted and
                // all four loan fields are reset.
                if (DataManager.Instance.IsEnoughCoin(attachCoin))
                {
                    uiManager.PlayNotiSnd();
                    DataManager.Instance.NewNoticeData("대출금 " + DataManager.Instance.companyData.attachingCoin + "코인이 자동 상환 되었습니다. 또 이용해주세요.^^", 
                                                        (int)NoticeType.SYSTEM, (int)NoticeCategory.ALL, -1);
                    RefreshNoticeList();
                    DataManager.Instance.gameData.gold = DataManager.Instance.gameData.gold - attachCoin;
                    // 대출 데이터 초기화
                    DataManager.Instance.companyData.originalLoanTime = 0;
                    DataManager.Instance.companyData.remainLoanTime = 0;
                    DataManager.Instance.companyData.attachingStock = 0;
                    DataManager.Instance.companyData.attachingCoin = 0;
                }
                else
                {
                    // 대출 데이터 초기화
                    DataManager.Instance.companyData.currentStock = DataManager.Instance.companyData.currentStock - DataManager.Instance.companyData.attachingStock;
                    // Not enough gold, so the attached stock has been taken from currentStock. 30
                    // held with 10 attached leaves 20, and the loan fields are then cleared.
                    DataManager.Instance.companyData.originalLoanTime = 0;
                    DataManager.Instance.companyData.remainLoanTime = 0;
                    DataManager.Instance.companyData.attachingStock = 0;
                    DataManager.Instance.companyData.attachingCoin = 0;

                    // 자동상환 코인 부족시 파산
                    if (DataManager.Instance.companyData.currentStock <= 0)
                    {
                        // Game over happens only when the seizure leaves zero or negative stock;
                        // the alert panel receives 1 as its second argument.
                        string ment = "대출금 미납으로 주식이 압류 되어\n보유 주식 0 % 로 파산하였습니다.\n업그레이드 및 연구시설 정보를\n제외하고 초기화 됩니다.";

                        // 파산 알림
                        uiManager.ShowGameOverAlertPanel(ment, 1);
                    }
                }
            }

            yield return delay;
        }
    }

    /// <summary>
    /// Creates one to three new demand entries for a country and clears its new-needs flag and
    /// timer. Up to two come from products whose procType equals the country's weightType, and the
    /// rest from other products. Each group is shuffled by ordering on new Guids. Products already
    /// in demand are dropped after the draw, so fewer entries than rolled can appear.
    /// </summary>
    public void MakeNewProductNeeds(CountryData countryData)
    {
        // isNewNeeds를 리셋합니다
        DataManager.Instance.countryDataList[countryData.index].isNewNeeds = false;
        // Resetting here returns the country to the empty-list check in NewNeedsCoroutine.
        DataManager.Instance.countryDataList[countryData.index].newNeedsTimer = 0;

        // needsCount 셋
        // 신규수요 발생 개수, 실질적으로 증가함. 1 ~ 3
        int randomProductNeedsCount = UnityEngine.Random.Range(1, 4);

        // 현재 수요 중인 가짓수
        List<ProductNeedsData> _productNeedsDataList = DataManager.Instance.productNeedsDataListArray[countryData.index];

        // (모든 재화의 가짓수) - (수요중인 재화의 가짓수) - (자동생성되는 식량 1가지)
        int remainValidProductNeedsCount = DataManager.Instance.productDataList.Count - _productNeedsDataList.Count - 1;

        // 다음에 수요를 더 할 재화의 가짓수
        if (randomProductNeedsCount > remainValidProductNeedsCount)
        {
            // Caps the roll at the products still free. With 10 products and 7 in demand, 10 - 7 -
            // 1 leaves 2, so a roll of 3 becomes 2.
            randomProductNeedsCount = remainValidProductNeedsCount;
        }

        // needsProduct셋
        // 선택된 상품의 데이터
        List<ProductData> selectedProductList = new List<ProductData>();

        // 가중치 타입이 있는 상품들
        List<ProductData> productListThatHaveWeight = new List<ProductData>();

        // 가중치 타입이 없는 상품들
        List<ProductData> productListThatNotHaveWeight = new List<ProductData>();

        for (int i = 0; i < DataManager.Instance.productDataList.Count; i++)
        {
            // Splits products by whether their procType matches the country's weightType.
            if (countryData.weightType == DataManager.Instance.productDataList[i].procType)
            {
                productListThatHaveWeight.Add(DataManager.Instance.productDataList[i]);
            }
            else
            {
                productListThatNotHaveWeight.Add(DataManager.Instance.productDataList[i]);
            }
        }

        // 나라별 수요 종류 수
        int numberOfWeightProductNeeds = 2; // 가중 수요
        // Weighted picks are min(2, roll). A roll of 1 gives 1 weighted pick; a roll of 3 gives 2
        // weighted and 1 other.
        if (numberOfWeightProductNeeds > randomProductNeedsCount)
        {
            numberOfWeightProductNeeds = randomProductNeedsCount;
        }

        // 가중치가 있는 상품에서 "나라별 수요 종류 수 만큼" 무작위 추출
        selectedProductList = productListThatHaveWeight.OrderBy(procData => Guid.NewGuid()).Take(numberOfWeightProductNeeds).ToList();

        // 나머지 수요
        int numberOfNormalProductNeeds = randomProductNeedsCount - numberOfWeightProductNeeds;

        if (numberOfNormalProductNeeds > 0)
        {
            // 가중치가 없는 상품에서 "나라별 수요 종류 수 만큼" 무작위 추출
            var normalTemp = productListThatNotHaveWeight.OrderBy(procData => Guid.NewGuid()).Take(numberOfNormalProductNeeds).ToList();

            // 임시 리스트에는 가중치가 없는 수요 리스트가 들어 있음. 임시 리스트를 selectedProductList 에 추가.
            for (int i = 0; i < normalTemp.Count; i++)
            {
                selectedProductList.Add(normalTemp[i]);
            }
        }

        // 위의 무작위 추출을 통해 나온 상품들을 조합 해놓은 리스트
        selectedProductList = selectedProductList.OrderBy(procData => Guid.NewGuid()).Take(selectedProductList.Count).ToList();

        // 리스트에 있는 상품들 중 이미 수요중인 상품일 경우 리스트에서 제외
        for (int i = selectedProductList.Count - 1; i >= 0; i--)
        {
            // Walks backwards so RemoveAt does not skip entries. A product already in demand is
            // dropped rather than replaced.
            if (_productNeedsDataList.Exists(item => item.productDataIndex == selectedProductList[i].index) == true)
            {
                selectedProductList.RemoveAt(i);
            }
        }

        // 리스트에 있는 상품들로 needsProducterator의 원소에 무작위 개수만큼 추가해주읍다

        for (int i = 0; i < selectedProductList.Count; i++)
        {
            // Demand size bounds come from the country's table values.
            int countryDataNeedsMin = StatManagerScript.statDB.GetCountryNeedsMin(countryData.index);
            int countryDataNeedsMax = StatManagerScript.statDB.GetCountryNeedsMax(countryData.index);

            // The int Range excludes the maximum, so min 10 and max 20 give 10 to 19.
            int randomCount = UnityEngine.Random.Range(countryDataNeedsMin, countryDataNeedsMax);
            ProductNeedsData procNeedsData = new ProductNeedsData();
            procNeedsData.productDataIndex = selectedProductList[i].index;
            procNeedsData.needsCount = randomCount;
            // New entries start unclaimed, marked with the first bought transport's index as
            // elsewhere.
            procNeedsData.assignedTransportDataIndex = DataManager.Instance.transportBoughtDataList[0].index;
            _productNeedsDataList.Add(procNeedsData);
        }

        // 거리가 가까운 국가는 무조건 물건 하나는 수요가 있도록 함
        if (StatManagerScript.statDB.GetCountryDistance(countryData.index) < 5000)
        {
            // Countries closer than distance 5000 always get demand for the first product. It is
            // added only when no entry for that product exists, so it is never duplicated.
            if (_productNeedsDataList.Exists(procItem => procItem.productDataIndex == DataManager.Instance.productDataList[0].index) == false)
            {
                int countryDataNeedsMin = StatManagerScript.statDB.GetCountryNeedsMin(countryData.index);
                int countryDataNeedsMax = StatManagerScript.statDB.GetCountryNeedsMax(countryData.index);

                int randomCount = UnityEngine.Random.Range(countryDataNeedsMin, countryDataNeedsMax);
                ProductNeedsData _standardProductNeedsData = new ProductNeedsData();
                _standardProductNeedsData.productDataIndex = DataManager.Instance.productDataList[0].index;
                _standardProductNeedsData.needsCount = randomCount;
                _standardProductNeedsData.assignedTransportDataIndex = DataManager.Instance.transportBoughtDataList[0].index;
                _productNeedsDataList.Add(_standardProductNeedsData);
            }
        }

        // Posts the new-demand notice under the transport category for this country.
        uiManager.PlayNotiSnd();
        string countryName = StatManagerScript.statDB.GetCountrytName(countryData.index);
        DataManager.Instance.NewNoticeData("[" + countryName + "] " + strNewNeeds,
                                            (int)NoticeType.NEWSPAPER,
                                            (int)NoticeCategory.TRANSPORT,
                                            countryData.index);

        // If the world map is showing this country's demand tab, that tab is reopened to list the
        // new entries.
        if (uiManager.allPanelList[7].activeSelf == true)
        {
            if (uiManager.allPanelList[7].GetComponent<WorldMap>().contentList[1].activeSelf == true)
            {
                if (uiManager.allPanelList[7].GetComponent<WorldMap>().countryData.index == countryData.index)
                {
                    uiManager.allPanelList[7].GetComponent<WorldMap>().swapTap(uiManager.allPanelList[7].GetComponent<WorldMap>().tapList[1]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the units still to supply once sold and on-board units are counted. Needs 50, sold
    /// 30 and 15 aboard gives 5. The country must have an entry for the transport's product.
    /// </summary>
    public int GetRemainderCount(TransportData data)
    {
        List<ProductNeedsData> _productNeedsDataList = DataManager.Instance.productNeedsDataListArray[data.assignedCountryData.index];
        // The entry is found by product alone, not by which transport claimed it.
        int procIdx = _productNeedsDataList.FindIndex(procItem => procItem.productDataIndex == data.assignedProductData.index);
        int currentCount = _productNeedsDataList[procIdx].currentCount;
        int needsCount = _productNeedsDataList[procIdx].needsCount;
        int remainderCount = needsCount - currentCount - data.volume;
        return remainderCount;
    }

    /// <summary>
    /// Releases the demand entry only if this transport holds it. It then clears the stage flags,
    /// load and distance and gives the transport a country with index -1. Unlike DestroyTransport,
    /// it keeps the transport in the bought list along with its product and durability.
    /// </summary>
    public void UnassignTransport(TransportData data)
    {
        // 담당하던 수요를 비운다
        List<ProductNeedsData> _productNeedsDataList = DataManager.Instance.productNeedsDataListArray[data.assignedCountryData.index];
        // Matches both product and this transport's index, so an entry claimed by another
        // transport is left alone.
        int procIdx = _productNeedsDataList.FindIndex(procItem => procItem.productDataIndex == data.assignedProductData.index && procItem.assignedTransportDataIndex == data.index);
        if (procIdx >= 0)
        {
            _productNeedsDataList[procIdx].assignedTransportDataIndex = DataManager.Instance.transportBoughtDataList[0].index;
        }
        data.isHaveProduct = false;
        data.isAssinged = false;
        data.isLoading = false;
        data.isDelivering = false;
        data.isUnloading = false;
        data.isReturning = false;
        data.volume = 0;
        data.currentDistance = 0;
        CountryData _assignedCountryData = new CountryData();
        _assignedCountryData.index = -1;
        data.assignedCountryData = _assignedCountryData;
    }

    // 풀링할 재료 아이템을 스폰한다
    public void InitPoolingIngredient()
    {
        // Replaces the pool list and fills it with inactive clones of the Ingredient template.
        PooledIngredientList = new List<Ingredient>();

        for (int i = 0; i < pooledAmountIngredient; i++)
        {
            Ingredient ingredient = Instantiate(Ingredient);
            ingredient.gameObject.SetActive(false);
            PooledIngredientList.Add(ingredient);
        }
    }

    /// <summary>
    /// Returns the first inactive pooled ingredient. When every ingredient is active, it either
    /// grows the pool or, with growth off, deactivates and returns the next one in round-robin
    /// order. With 1000 pooled, recycling goes 0, 1, up to 999 and then wraps to 0.
    /// </summary>
    public Ingredient GetPooledObjectIngredient()
    {
        for (int i = 0; i < PooledIngredientList.Count; i++)
        {
            // Checks activeInHierarchy, so an ingredient under an inactive parent also counts as
            // free.
            if (PooledIngredientList[i].gameObject.activeInHierarchy == false)
            {
                return PooledIngredientList[i];
            }
        }

        if (willGrowIngredient == true)
        {
            Ingredient ing;
            ing = Instantiate(Ingredient);
            // The new clone is added to the pool so later calls can reuse it.
            PooledIngredientList.Add(ing);
            return ing;
        }
        else
        {
            // Advances the recycle position and wraps it at the pool size.
            IngredientSort++;
            if (IngredientSort >= PooledIngredientList.Count)
            {
                IngredientSort = 0;
            }
            // The recycled ingredient is deactivated before it is returned, whatever it was doing.
            PooledIngredientList[IngredientSort].gameObject.SetActive(false);
            return PooledIngredientList[IngredientSort];
        }
    }

    /// <summary>
    /// 메모리 저장
    /// </summary>
    public void SaveAndQuit()
    {
        // Saves immediately, plays a sound and shows the save result alert; the app is not closed
        // here.
        SaveMyGame();
        uiManager.PlayNotiSnd();
        uiManager.saveResultAlert.SetActive(true);
    }
    /// <summary>
    /// While the tutorial flag is set, every listed save key is deleted instead of written, so no
    /// tutorial progress is kept. Otherwise DataManager saves its data and the factory list is
    /// written under FactoryList. Each rail's two ingredient lists are saved under keys built from
    /// the factory data index, such as MakeRail_IngredientList_3.
    /// </summary>
    public void SaveMyGame()
    {
        if (DataManager.Instance.gameData.isTutorial)
        {
            // 데이터 지우기
            ES2.Delete("GameData");
            ES2.Delete("WarehouseData");
            ES2.Delete("FactoryDataList");
            ES2.Delete("ProductDataList");
            ES2.Delete("IngredientDataList");
            ES2.Delete("AlbaOriginalDataList");
            ES2.Delete("AlbaDataList");
            ES2.Delete("TransportFacilityDataList");
            ES2.Delete("TransportFacilityDevelopeDataList");
            ES2.Delete("TransportDataList");
            ES2.Delete("TransportBoughtDataList");
            ES2.Delete("CountryDataList");
            ES2.Delete("CompanyData");
            ES2.Delete("FactoryList");
            ES2.Delete("NoticeDataList");
        }
        else
        {
            // DataManager writes its own data first; the factory list and rail ingredient lists
            // follow.
            DataManager.Instance.SaveAllData();
            ES2.Save(factoryList, "FactoryList");

            // One set of four keys per factory, so loading must use the same data indices.
            for (int i = 0; i < factoryList.Count; i++)
            {
                MakeRail makeRail = factoryList[i].makeRail;
                ES2.Save(makeRail.ingredientList, "MakeRail_IngredientList_" + factoryList[i].data.index);
                ES2.Save(makeRail.ingredientEndList, "MakeRail_IngredientEndList_" + factoryList[i].data.index);

                PackRail packRail = factoryList[i].packRail;
                ES2.Save(packRail.ingredientList, "PackRail_IngredientList_" + factoryList[i].data.index);
                ES2.Save(packRail.ingredientEndList, "PackRail_IngredientEndList_" + factoryList[i].data.index);
            }
        }
    }
    /// <summary>
    /// Unity passes true when the app gains focus. Autosave is stopped before restarting so
    /// InvokeRepeating is not scheduled twice. Losing focus stops autosave.
    /// </summary>
    private void OnApplicationFocus(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            AutoSaveStop();
            AutoSaveStart();
        }
        else
        {
            AutoSaveStop();
        }
    }
    #endregion
    /// <summary>
    /// Switches the HUDFPS display on; OffFPS below switches it off.
    /// </summary>
    public void OnFPS(HUDFPS fps)
    {
        fps.enabled = true;
    }

    public void OffFPS(HUDFPS fps)
    {
        fps.enabled = false;
    }
}
