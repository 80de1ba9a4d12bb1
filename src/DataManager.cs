/*
 * Holds all saved game state in one shared object: currency and settings, factories, products,
 * warehouse stock, company stock, part-time workers and their templates, transport facilities and
 * vehicles, countries with their demand lists, and notices. At startup, CheckGameData either
 * builds fresh defaults and saves them, or loads every group back through ES2 string keys. Each
 * group has its own New, Load and Save methods, and the All methods call them in an order where
 * later builders read lists that earlier ones filled. ResetGameData starts a new play while
 * keeping products, countries, workers and warehouse level, and RemoveAllGameData deletes the
 * saved keys. The plain classes at the end are the records that get serialized.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DataManager {

    /// <summary>
    /// The instance is created when the class is first used, so the null check in Instance only
    /// runs its branch if _instance has been set to null.
    /// </summary>
    private static DataManager _instance = new DataManager();
    public static DataManager Instance { get { if (_instance == null) { _instance = new DataManager(); } return _instance; } }

    public GameData gameData;
    public WarehouseData warehouseData = new WarehouseData();
    public CompanyData companyData = new CompanyData();
    public List<FactoryData> factoryDataList = new List<FactoryData>();
    public List<ProductData> productDataList = new List<ProductData>();
    public List<IngredientData> ingredientDataList = new List<IngredientData>();
    public List<AlbaData> albaDataList = new List<AlbaData>();
    public List<AlbaData> albaOriginalDataList = new List<AlbaData>();
    public List<TransportFacilityData> transportFacilityDataList = new List<TransportFacilityData>();
    public List<TransportData> transportBoughtDataList = new List<TransportData>();
    public List<CountryData> countryDataList = new List<CountryData>();
    /// <summary>
    /// One demand list per country position, with countryLength-1 slots to match the
    /// countryLength-1 countries that NewCountryData creates. The slot number is also the suffix of
    /// each list's save key.
    /// </summary>
    public List<ProductNeedsData>[] productNeedsDataListArray = new List<ProductNeedsData>[StatManagerScript.statDB.countryLength-1];

    public List<NoticeData> noticeDataList = new List<NoticeData>();


    /// <summary>
    /// Loading needs both "GameData" and "FactoryDataList". If either is missing, everything is
    /// rebuilt from defaults and written at once, so the next start takes the load path.
    /// </summary>
    public void CheckGameData() {
        if (ES2.Exists("GameData") == false || ES2.Exists("FactoryDataList") == false) {
            NewAllData();
            SaveAllData();
        }
        else {
            LoadAllData();
        }
    }

    /// <summary>
    /// Order matters here. NewEmptyTransportBoughtData, NewProductData and NewCountryData must all
    /// run before NewProductNeedsData, which reads transportBoughtDataList[0], the product list and
    /// the country list. NewAlbaOriginalData must run before the worker at position 0 is taken from
    /// the template list.
    /// </summary>
    public void NewAllData() {
        NewGameData(0);
        NewFactoryData();
        NewTransportFacilityData();
        NewEmptyTransportBoughtData();

        NewProductData();
        NewWarehouseData();
        NewCompanyData();
        NewAlbaOriginalData();
        NewAlbaData(albaOriginalDataList[0]);
        // Remove is by reference, so the object handed to NewAlbaData is now only in albaDataList
        // and no longer in the template list.
        albaOriginalDataList.Remove(albaOriginalDataList[0]);   //기존에 주어지는 0번째 시간제 알바는 OriginalList에서 제거
        NewCountryData();
        NewProductNeedsData();
    }

    /// <summary>
    /// Each Save call overwrites only its own key. SaveGameData also stamps savedTime with the
    /// current unbiased time before writing.
    /// </summary>
    public void SaveAllData() {
        SaveGameData();
        SaveFactoryData();
        SaveTransportFacilityData();
        SaveTransportBoughtData();
        SaveProductData();
        SaveWarehouseData();
        SaveCompanyData();
        SaveAlbaOriginalDataList();
        SaveAlbaDataList();
        SaveCountryData();
        SaveProductNeedsData();
        SaveNoticeDataList();
    }

    /// <summary>
    /// Each loader only replaces its own field, so the order here differs from SaveAllData without
    /// any effect. LoadProductNeedsData depends only on the fixed array length.
    /// </summary>
    public void LoadAllData() {
        LoadGameData();
        LoadFactoryData();
        LoadTransportFacilityData();
        LoadProductData();
        LoadWarehouseData();
        LoadCompanyData();
        LoadAlbaOriginalDataList();
        LoadAlbaDataList();
        LoadCountryData();
        LoadTransportBoughtData();
        LoadProductNeedsData();
        LoadNoticeDataList();
    }

    /// <summary>
    /// Builds a new GameData, stores it in the gameData field and returns it. playCount is the
    /// previous count, so passing 0 gives playCount 1. That first play gets the larger starting
    /// grant with the tutorial on; every later play gets 10000 gold, 10 gems and 1000 ingredients
    /// with the tutorial off.
    /// </summary>
    public GameData NewGameData(int playCount) {
        gameData = new GameData();

        // Example: "1.2.7" splits into "1", "2", "7"; the first two are joined into "1.2" and
        // parsed as 1.2f. InvariantCulture keeps "." as the decimal point on comma locales. A
        // version with no dot, such as "3", parses to 3.
        gameData.version = float.Parse(string.Join(".", Application.version.Split('.').Take(2)), System.Globalization.CultureInfo.InvariantCulture); // 주.부 버전만
        Debug.Log("App Version : " + gameData.version);
        gameData.playCount = playCount+1;  //이전 플레이 횟수에 +1해줌
        if (gameData.playCount == 1) {
            gameData.gold = 10110;
            gameData.gem = 103;
            gameData.ingredient = 10000;
            gameData.isTutorial = true;
        }
        else {
            gameData.gold = 10000;
            gameData.gem = 10;
            gameData.ingredient = 1000;
            gameData.isTutorial = false;
        }
        gameData.isBGM = true;
        gameData.isSnd = true;

        gameData.totalIncome = 0;
        // savedTime is set here and set again on every SaveGameData, so after a load it holds the
        // time of the last save.
        gameData.savedTime = UnbiasedTime.Instance.Now();

        DateTime yesterday = gameData.savedTime.AddDays(-1);
        // Example: a game started at 14:00 on some day gets a reset time of 06:00 on the day
        // before, which is already in the past.
        gameData.attendanceResetTime = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, 6, 0, 0);  //출석보상 리셋시간을 보상 지급이 가능하도록 지난 날 오전 6시로 지정
        gameData.attendanceIndex = 0;   //출석보상 인덱스를 처음으로

        gameData.achievementIncom1 = false;     //수익 달성 보상 초기화
        gameData.achievementIncom2 = false;
        gameData.achievementIncom3 = false;
        gameData.achievementIncom4 = false;
        gameData.achievementIncom5 = false;
        gameData.achievementIncom6 = false;
        gameData.achievementIncom7 = false;
        gameData.achievementIncom8 = false;
        gameData.achievementIncom9 = false;
        gameData.achievementIncom10 = false;

        gameData.export0 = false;
        gameData.export1 = false;
        gameData.export2 = false;
        gameData.export3 = false;
        gameData.export4 = false;

        gameData.export5 = false;
        gameData.export6 = false;
        gameData.export7 = false;
        gameData.export8 = false;
        gameData.export9 = false;

        gameData.export10 = false;
        gameData.export11 = false;
        gameData.export12 = false;
        gameData.export13 = false;
        gameData.export14 = false;

        gameData.export15 = false;
        gameData.export16 = false;
        gameData.export17 = false;
        gameData.export18 = false;
        gameData.export19 = false;

        gameData.assistantLoanTip = false;  //지원금 관련 튜토리얼 클리어 여부

        return gameData;
    }

    /// <summary>
    /// Replaces the gameData object as a whole; nothing from the current object is kept.
    /// </summary>
    public void LoadGameData() {
        gameData = ES2.Load<GameData>("GameData");
    }

    public void SaveGameData() {
        gameData.savedTime = UnbiasedTime.Instance.Now();
        ES2.Save<GameData>(gameData, "GameData");
    }

    /// <summary>
    /// index is the list position at creation, so the first factory after a fresh or reset list
    /// gets 0. The record is appended and returned.
    /// </summary>
    public FactoryData NewFactoryData() {
        FactoryData _factoryData = new FactoryData();
        _factoryData.index = factoryDataList.Count;
        factoryDataList.Add(_factoryData);
        return _factoryData;
    }

    public void LoadFactoryData() {
        // Assigns a newly loaded list, so references held to the previous list object still point
        // at the old contents.
        factoryDataList = ES2.LoadList<FactoryData>("FactoryDataList");
    }

    public void SaveFactoryData() {
        ES2.Save<FactoryData>(factoryDataList, "FactoryDataList");
    }

    /// <summary>
    /// Appends productNameArrayLength-1 products with index 0 through n-2. On an empty list this
    /// makes productDataList[k].index equal k. procType comes from statDB for each index, and every
    /// product starts at level 0, locked and not upgrading.
    /// </summary>
    public void NewProductData() {
        for (int i = 0; i < StatManagerScript.statDB.productNameArrayLength - 1; i++) {
            ProductData _itemData = new ProductData();
            _itemData.index = productDataList.Count;
            _itemData.procType = StatManagerScript.statDB.GetProductType(_itemData.index);
            _itemData.lv = 0;
            _itemData.isUnlock = false;
            _itemData.isUpgrading = false;
            productDataList.Add(_itemData);
        }
        // NewProductNeedsData also uses product 0 as the one added to every country's demand list.
        productDataList[0].isUnlock = true; //0번째 제품은 구매시 해금되는 제품이 아니라 활성화
    }

    public void LoadProductData() {
        productDataList = ES2.LoadList<ProductData>("ProductDataList");
    }

    public void SaveProductData() {
        ES2.Save<ProductData>(productDataList, "ProductDataList");
    }

    public void NewWarehouseData() {
        warehouseData.lv = 0;
        warehouseData.totalCount = 0;    //==입고 누적합
        // The array has productNameArrayLength slots, one more than the products NewProductData
        // creates. It is indexed by product index in AddToWarehouse and RemoveFromWarehouse.
        warehouseData.productsArray = new int[StatManagerScript.statDB.productNameArrayLength];
        for (int i = 0; i < StatManagerScript.statDB.productNameArrayLength - 1; i++) {
            warehouseData.productsArray[i] = 0;
        }
    }

    public void LoadWarehouseData() {
        warehouseData = ES2.Load<WarehouseData>("WarehouseData");
    }

    public void SaveWarehouseData() {
        ES2.Save<WarehouseData>(warehouseData, "WarehouseData");
    }

    /// <summary>
    /// Changes the existing companyData object in place. currentStock starts at the statDB stock
    /// total for stock level 0, and there is no loan or attached stock or coin.
    /// </summary>
    public void NewCompanyData() {
        companyData.stockTotalLv = 0;
        companyData.stockValueLv = 0;
        companyData.currentStock = StatManagerScript.statDB.GetStockTotal(companyData.stockTotalLv);
        companyData.originalLoanTime = 0;
        companyData.remainLoanTime = 0;
        companyData.attachingStock = 0;
        companyData.attachingCoin = 0;
    }

    public void LoadCompanyData() {
        companyData = ES2.Load<CompanyData>("CompanyData");
    }

    public void SaveCompanyData() {
        ES2.Save<CompanyData>(companyData, "CompanyData");
    }

    /// <summary>
    /// The caller supplies index, so nothing here checks that it is unique. Each record starts with
    /// no items made and not finished, and is appended and returned.
    /// </summary>
    public IngredientData NewIngredientData(int index, Enums.FACTORY_TYPE factoryType, int assignedProductNumber) {
        IngredientData _ingredientData = new IngredientData();
        _ingredientData.index = index;
        _ingredientData.factoryType = factoryType;
        _ingredientData.productNumber = assignedProductNumber;
        _ingredientData.makeCount = 0;
        _ingredientData.isFinished = false;
        ingredientDataList.Add(_ingredientData);

        return _ingredientData;
    }

    public void LoadIngredientDataList() {
        ingredientDataList = ES2.LoadList<IngredientData>("IngredientDataList");
    }

    public void SaveIngredientDataList() {
        ES2.Save<IngredientData>(ingredientDataList, "IngredientDataList");
    }

    /// <summary>
    /// The object passed in is added as is, not copied, so the caller's reference and the list
    /// entry are the same object.
    /// </summary>
    public AlbaData NewAlbaData(AlbaData albaData) {
        albaDataList.Add(albaData);
        return albaData;
    }

    public void LoadAlbaDataList() {
        albaDataList = ES2.LoadList<AlbaData>("AlbaDataList");
    }

    public void SaveAlbaDataList() {

        ES2.Save<AlbaData>(albaDataList, "AlbaDataList");
    }

    /// <summary>
    /// Builds albaArrayLength-1 worker templates. Each index equals its list position, each is at
    /// level 0 with no pay, and each is unassigned: factoryIndex -1, type NONE, depth 0. Fatigue
    /// and stress are read from statDB for level 0, with null as the third argument.
    /// </summary>
    public void NewAlbaOriginalData() {
        for (int i = 0; i < StatManagerScript.statDB.albaArrayLength-1; i++) {
            int _factoryIndex = -1;
            Enums.FACTORY_TYPE _factoryType = Enums.FACTORY_TYPE.NONE;
            int _factoryDepth = 0;
            AlbaData originalData = new AlbaData();
            originalData.index = albaOriginalDataList.Count;
            originalData.lv = 0;
            originalData.factoryIndex = _factoryIndex;
            originalData.factoryType = _factoryType;
            originalData.factoryDepth = _factoryDepth;
            originalData.pay = 0;
            originalData.fatigue = StatManagerScript.statDB.GetAlbaFatigue(originalData.index, originalData.lv, null);
            originalData.stress = StatManagerScript.statDB.GetAlbaStress(originalData.index, originalData.lv, null);
            originalData.isStrike = false;
            albaOriginalDataList.Add(originalData);
        }
    }

    public void LoadAlbaOriginalDataList() {
        albaOriginalDataList = ES2.LoadList<AlbaData>("AlbaOriginalDataList");
    }

    public void SaveAlbaOriginalDataList() {
        ES2.Save<AlbaData>(albaOriginalDataList, "AlbaOriginalDataList");
    }


    /// <summary>
    /// index is the list count before adding, so numbering starts again at 0 after
    /// RemoveAllNoticeData. Every new notice starts with isNew true.
    /// </summary>
    public NoticeData NewNoticeData(string noticeDetail, int menuIdx, int tapIdx, int countryIdx) {
        NoticeData noticeData = new NoticeData();
        noticeData.index = noticeDataList.Count;
        noticeData.isNew = true;
        noticeData.noticeDetail = noticeDetail;
        noticeData.menuIndex = menuIdx;
        noticeData.tapIndex = tapIdx;
        noticeData.countryIndex = countryIdx;
        noticeDataList.Add(noticeData);
        return noticeData;
    }

    public void LoadNoticeDataList() {
        noticeDataList = ES2.LoadList<NoticeData>("NoticeDataList");
    }

    public void SaveNoticeDataList() {
        ES2.Save<NoticeData>(noticeDataList, "NoticeDataList");
    }

    public void RemoveAllNoticeData() {
        // Only clears memory; the saved "NoticeDataList" key keeps its contents until
        // SaveNoticeDataList runs.
        noticeDataList.Clear();
    }

    public void NewTransportFacilityData() {
        // Creates transportFacilityLength-1 facilities, typed from statDB by index, none developed
        // or developing.
        for (int i = 0; i < StatManagerScript.statDB.transportFacilityLength-1; i++) {
            TransportFacilityData data = new TransportFacilityData();
            data.index = transportFacilityDataList.Count;
            data.transportFacilityType = StatManagerScript.statDB.GetTransportFacilityType(data.index);
            data.isDeveloped = false;
            data.isDeveloping = false;
            transportFacilityDataList.Add(data);
        }
    }

    public void LoadTransportFacilityData() {
        transportFacilityDataList = ES2.LoadList<TransportFacilityData>("TransportFacilityDataList");
    }

    public void SaveTransportFacilityData() {
        ES2.Save<TransportFacilityData>(transportFacilityDataList, "TransportFacilityDataList");
    }

    public void NewCountryData() {
        // Creates countryLength-1 countries, the same count as productNeedsDataListArray slots,
        // which NewProductNeedsData fills by country position. weightType is later compared with
        // product procType to pick favoured products.
        for (int i = 0; i < StatManagerScript.statDB.countryLength-1; i++) {
            CountryData data = new CountryData();
            data.index = countryDataList.Count;
            data.weightType = StatManagerScript.statDB.GetCountryNeedsWeight(data.index);
            data.contractState = (int)ContractState.NONE;
            data.contractTime = StatManagerScript.statDB.GetContractTime(data.index);
            data.exportTotal = 0;
            data.politicResetTime = StatManagerScript.statDB.GetPoliticResetTime(data.index);   //정정불안정 지속시간
            data.diseaseResetTime = StatManagerScript.statDB.GetDiseaseResetTime(data.index);   //질병불안정 지속시간
            data.disasterResetTime = StatManagerScript.statDB.GetDisasterResetTime(data.index);  //재난불안정 지속시간
            data.politicRecoverTime = StatManagerScript.statDB.GetPoliticRecoverTime(data.index);  //정정불안정 회복시간
            data.diseaseRecoverTime = StatManagerScript.statDB.GetDiseaseRecoverTime(data.index);  //질병불안정 회복시간
            data.disasterRecoverTime = StatManagerScript.statDB.GetDisasterRecoverTime(data.index); //재난불안정 회복시간
            data.isRecoveringPolitic = false;
            data.isRecoveringDisease = false;
            data.isRecoveringDisaster = false;
            data.isNewNeeds = false;
            data.newNeedsTimer = 0;
            countryDataList.Add(data);
        }
    }

    public void LoadCountryData() {
        countryDataList = ES2.LoadList<CountryData>("CountryDataList");
    }

    public void SaveCountryData() {
        ES2.Save<CountryData>(countryDataList, "CountryDataList");
    }

    /// <summary>
    /// For each country, products are split into weighted ones (procType equal to the country's
    /// weightType) and the rest. Up to 5 random weighted products are taken, the list is topped up
    /// to 10 with random others, and the result is shuffled. Each entry gets a random demand count,
    /// and product 0 is then added if it was not drawn.
    /// </summary>
    public void NewProductNeedsData() {
        for (int i = 0; i < countryDataList.Count; i++) {
            // The country's previous list is replaced, not appended to, so a second call, as in
            // ResetGameData, draws fresh demand.
            productNeedsDataListArray[i] = new List<ProductNeedsData>();
            CountryData countryData = countryDataList[i];

            List<ProductData> productDataResultList = new List<ProductData>();
            List<ProductData> productDataWeightedList = new List<ProductData>();
            List<ProductData> productDataNormalList = new List<ProductData>();


            for (int j = 0; j < productDataList.Count; j++) {
                if (countryData.weightType == productDataList[j].procType) {
                    productDataWeightedList.Add(productDataList[j]);
                }
                else {
                    productDataNormalList.Add(productDataList[j]);
                }
            }

            int needsListCount = 10;
            int weightedCount = 5;
            // Example: with 3 weighted products, weightedCount becomes 3 and normalCount 7; with 8
            // weighted products, 5 are taken and normalCount is 5. Take returns fewer items when
            // fewer exist, so the list can end up shorter than 10.
            if (productDataWeightedList.Count < weightedCount) {
                weightedCount = productDataWeightedList.Count;
            }
            // Sorting by a new Guid for each element gives a random order; Take then keeps the
            // first weightedCount items.
            productDataResultList = productDataWeightedList.OrderBy(procData => Guid.NewGuid()).Take(weightedCount).ToList();
            int normalCount = needsListCount - weightedCount;
            List<ProductData> productDataTakeNormal = productDataNormalList.OrderBy(procData => Guid.NewGuid()).Take(normalCount).ToList();
            for (int j = 0; j < productDataTakeNormal.Count; j++) {
                productDataResultList.Add(productDataTakeNormal[j]);
            }
            // Reshuffles the combined list so the weighted picks are not grouped at the front;
            // Take with the full count keeps every item.
            productDataResultList = productDataResultList.OrderBy(procData => Guid.NewGuid()).Take(productDataResultList.Count).ToList();


            for (int j = 0; j < productDataResultList.Count; j++) {
                int needsMin = StatManagerScript.statDB.GetCountryNeedsMin(countryData.index);
                int needsMax = StatManagerScript.statDB.GetCountryNeedsMax(countryData.index);
                // The int overload of Random.Range excludes the maximum, so min 10 and max 20 give
                // a count from 10 to 19. If the two are equal, the minimum is returned.
                int needsCount = UnityEngine.Random.Range(needsMin, needsMax);
                ProductNeedsData needsData = new ProductNeedsData();
                needsData.productDataIndex = productDataResultList[j].index;
                needsData.needsCount = needsCount;
                // transportBoughtDataList[0] is the placeholder vehicle from
                // NewEmptyTransportBoughtData, whose index is -1, so each demand starts with -1
                // here. The list must not be empty when this runs.
                needsData.assignedTransportDataIndex = transportBoughtDataList[0].index;    //0 = 아무것도 배정되지 않은 상태
                productNeedsDataListArray[i].Add(needsData);
            }

            // Makes sure product 0, the only product unlocked at start, is in every country's
            // demand. If the draw already picked it, nothing is added; otherwise one extra entry
            // is appended.
            if (!productNeedsDataListArray[i].Exists(procItem => procItem.productDataIndex == productDataList[0].index)) {
                int needsMin = StatManagerScript.statDB.GetCountryNeedsMin(countryData.index);
                int needsMax = StatManagerScript.statDB.GetCountryNeedsMax(countryData.index);
                int needsCount = UnityEngine.Random.Range(needsMin, needsMax);
                ProductNeedsData needsData = new ProductNeedsData();
                needsData.productDataIndex = productDataList[0].index;
                needsData.needsCount = needsCount;
                needsData.assignedTransportDataIndex = transportBoughtDataList[0].index;    //0 = 아무것도 배정되지 않은 상태
                productNeedsDataListArray[i].Add(needsData);
            }

        }
    }

    /// <summary>
    /// Reads one key per slot, "ProductNeedsDataList0", "ProductNeedsDataList1" and so on, matching
    /// the keys SaveProductNeedsData writes.
    /// </summary>
    public void LoadProductNeedsData() {
        for (int i = 0; i < productNeedsDataListArray.Length; i++) {
            productNeedsDataListArray[i] = ES2.LoadList<ProductNeedsData>("ProductNeedsDataList" + i);
        }
    }

    public void SaveProductNeedsData() {
        for (int i = 0; i < productNeedsDataListArray.Length; i++) {
            ES2.Save<ProductNeedsData>(productNeedsDataListArray[i], "ProductNeedsDataList" + i);
        }
    }

    /// <summary>
    /// Creates the placeholder vehicle, with index -1 and type NONE. NewAllData and ResetGameData
    /// both add it to an empty list, so it sits at position 0, which NewProductNeedsData reads.
    /// </summary>
    public TransportData NewEmptyTransportBoughtData() {
        TransportData emptyData = new TransportData();
        emptyData.index = -1;
        emptyData.transportType = Enums.TRANSPORT_TYPE.NONE;
        emptyData.isHaveProduct = false;
        emptyData.isAssinged = false;
        emptyData.isLoading = false;
        emptyData.isUnloading = false;
        emptyData.isDelivering = false;
        emptyData.isReturning = false;
        transportBoughtDataList.Add(emptyData);
        return emptyData;
    }

    /// <summary>
    /// transportIndex is stored as index and used as the statDB key for type and durability. The
    /// vehicle starts idle, empty and at distance 0.
    /// </summary>
    public TransportData NewTransportBoughtData(int transportIndex) {
        TransportData data = new TransportData();
        data.index = transportIndex;
        data.transportType = StatManagerScript.statDB.GetTransportType(data.index);
        data.isHaveProduct = false;
        data.isAssinged = false;
        data.isLoading = false;
        data.isUnloading = false;
        data.isDelivering = false;
        data.isReturning = false;
        data.durability = StatManagerScript.statDB.GetTransportDurability(data.index);
        data.volume = 0;
        data.currentDistance = 0;
        // assignedCountryData is created by TransportData's field initializer, so this write does
        // not hit a null reference. -1 marks no country.
        data.assignedCountryData.index = -1;
        transportBoughtDataList.Add(data);
        return data;
    }

    public void LoadTransportBoughtData() {
        transportBoughtDataList = ES2.LoadList<TransportData>("TransportBoughtDataList");
    }

    public void SaveTransportBoughtData() {
        ES2.Save<TransportData>(transportBoughtDataList, "TransportBoughtDataList");
    }

    /// <summary>
    /// Returns true while there is room left: the total stock is below the capacity for the current
    /// level. Example: a total of 99 with capacity 100 gives true, and 100 gives false.
    /// </summary>
    public bool IsEmptyWarehouse() {
        float _totalCount = warehouseData.totalCount;
        float _volume = StatManagerScript.statDB.GetWarehouseVolume(warehouseData.lv);

        if (_totalCount < _volume) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds one unit to the product's slot and to the total. Checking capacity is left to
    /// IsEmptyWarehouse.
    /// </summary>
    public void AddToWarehouse(int index) {
        warehouseData.productsArray[index] += 1;
        warehouseData.totalCount += 1;
    }

    /// <summary>
    /// The same count is subtracted from the slot and the total, so they change together, as
    /// AddToWarehouse keeps them.
    /// </summary>
    public void RemoveFromWarehouse(int index, int count) {    //재고 소비로 인해 창고에서 제거시
        warehouseData.productsArray[index] -= count;
        warehouseData.totalCount -= count;
    }

    /// <summary>
    /// Only checks the amount and deducts nothing. Example: gold 500 with a cost of 500 leaves 0
    /// and returns true; a cost of 501 returns false.
    /// </summary>
    public bool IsEnoughCoin(int reducingCoin) {    //코인을 소모해야할 항목에서 재화 확인
        int _calcCoin = DataManager.Instance.gameData.gold - reducingCoin;
        if (_calcCoin >= 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same check for gems; nothing is deducted.
    /// </summary>
    public bool IsEnoughGem(int reducingGem) {      //젬을 소모해야할 항목에서 재화 확인
        int _calcGem = DataManager.Instance.gameData.gem - reducingGem;
        if (_calcGem >= 0) {
            return true;
        }
        return false;
    }


    public void ResetGameData(int playCount) {
        // A time scale of 0 stops time-scaled updates while the rebuild runs; it is set to 1 at
        // the end, not back to any earlier value.
        Time.timeScale = 0;

        // New empty lists make NewFactoryData give index 0 and put the placeholder vehicle at
        // position 0.
        factoryDataList = new List<FactoryData>();
        transportBoughtDataList = new List<TransportData>();

        // The warehouse level survives the reset: it is kept here, replaced by NewWarehouseData,
        // and written back afterwards.
        int savedWarehouseLv = warehouseData.lv;
        warehouseData = new WarehouseData();
        companyData = new CompanyData();
        // Workers are kept but detached from their factories, using the same unassigned values as
        // the templates.
        for (int i = 0; i < albaDataList.Count; i++) {
            albaDataList[i].factoryIndex = -1;
            albaDataList[i].factoryType = Enums.FACTORY_TYPE.NONE;
            albaDataList[i].factoryDepth = 0;
        }

        // Products, transport facilities, countries and worker templates are not rebuilt and carry
        // over. NewProductNeedsData redraws demand from the kept products and countries.
        NewGameData(playCount);
        NewFactoryData();
        NewEmptyTransportBoughtData();
        NewWarehouseData();
        warehouseData.lv = savedWarehouseLv;
        NewCompanyData();
        NewProductNeedsData();

        // Must run before "FactoryList" is deleted, because it reads that key to find which
        // factory indexes have rail keys.
        DeleteRailIngredientLists();
        ES2.Delete("FactoryList");

        ES2.Delete("NoticeDataList");
        noticeDataList.Clear();

        // Writes every group, including the now empty notice list, which recreates the
        // "NoticeDataList" key deleted above.
        SaveAllData();
        Time.timeScale = 1;
    }

    /// <summary>
    /// Deletes each listed key only if it exists, plus the rail keys. Fields in memory are left as
    /// they are. It then shows an Android dialog telling the player to reinstall the app.
    /// </summary>
    public void RemoveAllGameData() {
        if (ES2.Exists("GameData")) { ES2.Delete("GameData"); }
        if (ES2.Exists("WarehouseData")) { ES2.Delete("WarehouseData"); }
        if (ES2.Exists("FactoryDataList")) { ES2.Delete("FactoryDataList"); }
        if (ES2.Exists("ProductDataList")) { ES2.Delete("ProductDataList"); }
        if (ES2.Exists("IngredientDataList")) { ES2.Delete("IngredientDataList"); }

        if (ES2.Exists("AlbaOriginalDataList")) { ES2.Delete("AlbaOriginalDataList"); }
        if (ES2.Exists("AlbaDataList")) { ES2.Delete("AlbaDataList"); }
        if (ES2.Exists("TransportFacilityDataList")) { ES2.Delete("TransportFacilityDataList"); }
        if (ES2.Exists("TransportFacilityDevelopeDataList")) { ES2.Delete("TransportFacilityDevelopeDataList"); }
        if (ES2.Exists("TransportDataList")) { ES2.Delete("TransportDataList"); }
        if (ES2.Exists("TransportBoughtDataList")) { ES2.Delete("TransportBoughtDataList"); }
        if (ES2.Exists("CountryDataList")) { ES2.Delete("CountryDataList"); }

        if (ES2.Exists("CompanyData")) { ES2.Delete("CompanyData"); }
        DeleteRailIngredientLists();
        if (ES2.Exists("FactoryList")) { ES2.Delete("FactoryList"); }

        if (ES2.Exists("NoticeDataList")) { ES2.Delete("NoticeDataList"); }

        Debug.Log("Delete All Done");

        AndroidMessage.Create("삭제!!", "데이터를 초기화 했습니다. 앱을 삭제하고 스토어에서 재설치해주세요.");
    }

    // 레일 위 재료 목록 지우기
    void DeleteRailIngredientLists() {
        // For each saved factory, the four rail keys ending in its data.index are deleted. If
        // "FactoryList" was never saved, nothing happens.
        List<Factory> factoryListScript = new List<Factory>();
        if (ES2.Exists("FactoryList")) {
            factoryListScript = ES2.LoadList<Factory>("FactoryList");
            for (int i = 0; i < factoryListScript.Count; i++) {
                ES2.Delete("MakeRail_IngredientList_" + factoryListScript[i].data.index);
                ES2.Delete("MakeRail_IngredientEndList_" + factoryListScript[i].data.index);
                ES2.Delete("PackRail_IngredientList_" + factoryListScript[i].data.index);
                ES2.Delete("PackRail_IngredientEndList_" + factoryListScript[i].data.index);
            }
        }
    }

}

/// <summary>
/// The single saved record of play state. NewGameData sets the achievementIncom and export flags to
/// false.
/// </summary>
public class GameData {
    public float version;
    public int playCount;
    public int gold;
    public int gem;
    public int ingredient;
    public bool isTutorial;

    public bool isBGM;
    public bool isSnd;

    public int totalIncome;
    public DateTime savedTime;
    public DateTime attendanceResetTime;
    public int attendanceIndex;
    public bool achievementIncom1;
    public bool achievementIncom2;
    public bool achievementIncom3;
    public bool achievementIncom4;
    public bool achievementIncom5;
    public bool achievementIncom6;
    public bool achievementIncom7;
    public bool achievementIncom8;
    public bool achievementIncom9;
    public bool achievementIncom10;

    public bool export0;
    public bool export1;
    public bool export2;
    public bool export3;
    public bool export4;
    public bool export5;
    public bool export6;
    public bool export7;
    public bool export8;
    public bool export9;
    public bool export10;
    public bool export11;
    public bool export12;
    public bool export13;
    public bool export14;
    public bool export15;
    public bool export16;
    public bool export17;
    public bool export18;
    public bool export19;

    public bool assistantLoanTip;
}

public class FactoryData {
    public int index;
}

/// <summary>
/// Index wraps m_Index, a separate field from index; the builders in this file set only index.
/// </summary>
public class ProductData : IReuseCellData {
    public int m_Index;
    public int Index {
        get { return m_Index; }
        set { m_Index = value; }
    }
    public int index;
    public int lv;
    public bool isUnlock;
    public bool isUpgrading;
    public int remainUpgradeTime;
    public int procType;    //제품 등급 구분을 위해 생산단계 특정
}

public class IngredientData {
    public int index;
    public Enums.FACTORY_TYPE factoryType;
    public int makeCount;
    public int productNumber;

    public bool isFinished;
}

/// <summary>
/// productsArray stays null until NewWarehouseData creates it.
/// </summary>
public class WarehouseData {
    public int lv;
    public int totalCount;
    public int[] productsArray;
}

/// <summary>
/// Every TransportData gets its own assignedProductData and assignedCountryData on creation, which
/// NewTransportBoughtData relies on.
/// </summary>
public class TransportData : IReuseCellData {
    public int m_Index;
    public int Index {
        get { return m_Index; }
        set { m_Index = value; }
    }
    public ProductData assignedProductData = new ProductData();
    public CountryData assignedCountryData = new CountryData();
    public int BoughtTransportIndex;

    public int index;
    public Enums.TRANSPORT_TYPE transportType;
    public bool isHaveProduct;
    public bool isAssinged;
    public bool isLoading;
    public bool isDelivering;
    public bool isUnloading;
    public bool isReturning;
    public int durability;
    public int volume;
    public int currentDistance;
}

public class TransportFacilityData {
    public int index;
    public Enums.TRANSPORT_TYPE transportFacilityType;
    public bool isDeveloped;
    public bool isDeveloping;
    public int remainDevelopeTime;
}

/// <summary>
/// NewProductNeedsData does not set currentCount, so it starts at 0.
/// </summary>
public class ProductNeedsData {
    public int productDataIndex;
    public int currentCount;
    public int needsCount;
    public int assignedTransportDataIndex;
}

public class NoticeData : IReuseCellData {
    public int m_Index;
    public int Index {
        get { return m_Index; }
        set { m_Index = value; }
    }
    public int index;
    public bool isNew;
    public string noticeDetail;
    public int menuIndex;
    public int tapIndex;
    public int countryIndex;
}

public class WarehouseCellData : IReuseCellData {
    public int m_Index;
    public int Index {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public int productIdx;
}
