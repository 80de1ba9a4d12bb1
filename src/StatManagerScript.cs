/*
 * Loads a game balance table once, at Awake, into many parallel arrays and answers lookups on them
 * for the rest of the game. Awake first calls InitArray, which allocates every array from the
 * public length fields. It then walks the CSV rows so that row i fills slot i of each array whose
 * column has a non-empty cell, choosing name columns by the device's system language. The
 * component publishes itself through the static statDB, so other scripts should read it only after
 * this Awake has run. Getters either return one slot, scale a per-level slot by an alba or product
 * index, or compute a value from a formula that reads no array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Every array is reassigned in InitArray, so array contents set in the Inspector are replaced at
/// Awake; only the length fields carry Inspector values into the load.
/// </summary>
public class StatManagerScript : MonoBehaviour
{
    /// <summary>
    /// The arrays below are indexed by CSV row number, not by any id column. Slot i holds the cell
    /// from row i of that column, or keeps its default (0, 0f, null or the enum's zero value) when
    /// the cell is empty.
    /// </summary>
    [Header("CSV 정보")]
    public static StatManagerScript statDB;
    /// <summary>
    /// One entry per day index passed to GetAttendanceReward. It has 20 slots from
    /// attendanceRewardLength, so only rows 0 to 19 of its column may hold values.
    /// </summary>
    public int[] attendanceRewardArray;

    /// <summary>
    /// Only rows 0 to 9 fit here (newFactoryCostArrayLength).
    /// </summary>
    public int[] newFactoryCostArray;
    /// <summary>
    /// Allocated with productArrayLength, so it has 52 slots rather than the 41 used by the
    /// rail-sized arrays.
    /// </summary>
    public int[] factoryLvUpCostArray;
    /// <summary>
    /// factoryTimeArray and factoryTimeLvUpCostArray both use factoryTimeArrayLength, giving levels
    /// 0 to 5.
    /// </summary>
    public int[] factoryTimeArray;
    /// <summary>
    /// Sized by factoryArrayLength (41 slots), unlike its level-up cost array.
    /// </summary>
    public int[] factoryVolumeArray;
    public int[] factoryTimeLvUpCostArray;
    /// <summary>
    /// Sized by factoryVolumeArrayLength, giving levels 0 to 10.
    /// </summary>
    public int[] factoryVolumeLvUpCostArray;

    /// <summary>
    /// All alba arrays hold albaArrayLength (41) slots. Cost, factory level and name are read by
    /// alba index. The make, pack, speed, pay, stress, fatigue and level-up cost arrays are read by
    /// level and then scaled by the alba index in their getters.
    /// </summary>
    public int[] albaCostArray;
    public int[] albaFactoryLvArray;
    public string[] albaNameArray;
    public int[] albaMakeArray;
    public int[] albaPackArray;
    public int[] albaSpeedArray;
    public int[] albaPayArray;
    public int[] albaStressArray;
    public int[] albaFatigueArray;
    public int[] albaLvUpCostArray;

    /// <summary>
    /// Both warehouse arrays have warehouseArrayLength (41) slots and are filled from their own CSV
    /// columns.
    /// </summary>
    public int[] warehouseVolumeArray;
    public int[] warehouseLvUpCostArray;

    /// <summary>
    /// Product arrays hold 52 slots. Only name, rail level, type and unlock cost are read by
    /// product index; the rest hold per-level values that their getters multiply by (productIndex +
    /// 1).
    /// </summary>
    public string[] productNameArray;
    /// <summary>
    /// Filled from the ProductFactoryLv column and read by GetProductFactoryLv.
    /// </summary>
    public int[] productRailLvArray;
    public int[] productTypeArray;
    public int[] productUnlockCostArray;
    public int[] productLvUpCostArray;
    public int[] productValueArray;
    public int[] productIngredientArray;
    public int[] productLvUpTimeArray;
    //랜덤 클릭 사용량
    public int[] productClickCountArray;

    /// <summary>
    /// The rail bonus arrays have factoryArrayLength (41) slots and are read by a rail level. The
    /// three float arrays hold fractional rates that GetAlbaSpeed, GetAlbaStress and GetAlbaFatigue
    /// apply to a value; for example, 0.1 raises it by ten percent.
    /// </summary>
    public int[] addClickArray;
    public float[] addAlbaSpeedArray;
    public float[] addAlbaFatigueArray;
    public float[] addAlbaStressArray;
    public int[] addClickLvUpCostArray;
    public int[] addAlbaSpeedLvUpCostArray;
    public int[] addAlbaFatigueLvUpCostArray;
    public int[] addAlbaStressLvUpCostArray;

    /// <summary>
    /// Four transport facility arrays of transportFacilityLength (5) slots, read by facility index
    /// 0 to 4.
    /// </summary>
    public string[] transportFacilityNameArray;
    /// <summary>
    /// Filled by Enum.Parse on the cell text, so each non-empty cell must name a member of
    /// Enums.TRANSPORT_TYPE.
    /// </summary>
    public Enums.TRANSPORT_TYPE[] transportFacilityTypeArray;
    public int[] transportFacilityCostArray;
    public int[] transportFacilityDevTimeArray;

    /// <summary>
    /// Transport arrays have transportLength (21) slots, indexes 0 to 20.
    /// </summary>
    public string[] transportNameArray;
    public Enums.TRANSPORT_TYPE[] transportTypeArray;
    public int[] transportCostArray;
    public int[] transportDistance;
    public int[] transportLoadingVolumeArray;
    public int[] transportDurabilityArray;
    public int[] transportSpeedArray;
    public int[] transportLoadingSpeedArray;

    /// <summary>
    /// All country arrays, including the politic, disease and disaster arrays below, have
    /// countryLength (21) slots and are read by country index.
    /// </summary>
    public Enums.COUNTRY_TYPE[] countryTypeArray;
    public string[] countryNameArray;
    public int[] countryWeightArray;
    public int[] countryCostArray;
    public int[] contractTimeArray;
    public int[] countryDistanceArray;
    public int[] countryNeedsMinArray;
    public int[] countryNeedsMaxArray;

    /// <summary>
    /// Reset, recover and ratio values come from a separate column for each of the three event
    /// kinds and are returned unchanged by their getters.
    /// </summary>
    public int[] politicResetTimeArray;
    public int[] diseaseResetTimeArray;
    public int[] disasterResetTimeArray;

    public int[] politicRecoverTimeArray;
    public int[] diseaseRecoverTimeArray;
    public int[] disasterRecoverTimeArray;

    public int[] politicRatioArray;
    public int[] diseaseRatioArray;
    public int[] disasterRatioArray;

    /// <summary>
    /// Read by stock total level, with 51 slots from stockTotalLength.
    /// </summary>
    public int[] companyStockTotalArray;
    public int[] companyStockTotalIncreaseCostArray;

    /// <summary>
    /// Achievement ids are kept as strings. Each array has its own length field, except the export
    /// array, which shares achievementCountryLength (22).
    /// </summary>
    public string[] achievementIncomeArray;
    public string[] achievementAlbaArray;
    public string[] achievementCountryArray;
    public string[] achievementExportArray;
    public string[] achievementTransportArray;
    public string[] achievementProductArray;

    /// <summary>
    /// Per-index growth factors. A scaled alba getter returns base + base * albaIndex * factor, so
    /// a factor of 0.5 adds half the level's base for each alba index step.
    /// </summary>
    [Header("상위 요소 가산 요소")]
    private float albaMakeFactor = 0.5f;
    private float albaPackFactor = 0.5f;
    /// <summary>
    /// With 0.03, each alba index step adds three percent of the level's base; albaIndex 10 adds 30
    /// percent.
    /// </summary>
    private float albaSpeedFactor = 0.03f;
    private float albaPayFactor = 0.03f;
    private float albaStressFactor = 0.03f;
    private float albaFatigueFactor = 0.03f;
    private float albaLvUpCostFactor = 0.03f;

    //아이템 갯수만큼
    public int attendanceRewardLength = 20;
    /// <summary>
    /// These lengths are public fields, so Unity serializes them. Values set on the component in
    /// the Inspector replace these initializers, and InitArray reads them at Awake.
    /// </summary>
    public int newFactoryCostArrayLength = 10;
    //40 - 레일 41개
    public int factoryArrayLength = 41;
    //10 + 1 - 레벨 10
    public int factoryVolumeArrayLength = 11;
    //5 + 1 - 레벨 5
    public int factoryTimeArrayLength = 6;
    //40 - 알바 41명
    public int albaArrayLength = 41;
    //40 - 레일 41개
    public int warehouseArrayLength = 41;
    /// <summary>
    /// productNameArray uses this separate length, while the other product arrays use
    /// productArrayLength; both are 52 here.
    /// </summary>
    public int productNameArrayLength = 52;
    /// <summary>
    /// Also sizes factoryLvUpCostArray, not only the product arrays.
    /// </summary>
    public int productArrayLength = 52;

    //4단계
    public int transportFacilityLength = 5;
    //20
    public int transportLength = 21;

    //20
    public int countryLength = 21;
    //40
    public int companyLength = 41;
    //50
    public int stockTotalLength = 51;

    /// <summary>
    /// Each achievement length sizes one array. Rows at or past that length must leave the column
    /// empty.
    /// </summary>
    public int achievementIncomeLength = 12;
    /// <summary>
    /// Gives 42 slots, one more than albaArrayLength.
    /// </summary>
    public int achievementAlbaLength = 42;
    /// <summary>
    /// Also sizes the export achievement array; there is no separate export length.
    /// </summary>
    public int achievementCountryLength = 22;
    public int achievementTransportLength = 6;
    public int achievementProductLength = 51;

    /// <summary>
    /// InitArray must run before the loop because every array is allocated there; reading rows
    /// first would index null arrays. It also resets any data from an earlier load, so each Awake
    /// starts from zeros and nulls.
    /// </summary>
    private void Awake()
    {
        //커스텀 배열 길이 초기화
        InitArray();
        //정적 참조

        statDB = this;
        // Each list entry is one CSV row that maps a column header to a cell object. The keys used
        // below must match the headers exactly as spelled, including CotractTime.
        List<Dictionary<string, object>> data = CSVReader.Read("bal");

        // One pass covers every column: row i writes slot i of each array whose cell is non-empty.
        // A non-empty cell in a row at or past that array's length throws IndexOutOfRangeException
        // and stops the load. For example, a value in row 25 of AttendanceReward hits a 20-slot
        // array.
        for (var i = 0; i < data.Count; i++)
        {
            // Only the name columns depend on language. Korean and Japanese system languages read
            // the KR and JP columns, and every other language uses EN. A name left empty in the
            // chosen column stays null; it does not fall back to another language.
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                // Each read compares ToString() with the empty string first, so an empty cell
                // leaves the slot at its default instead of casting a blank value.
                if (data[i]["AlbaNameKR"].ToString() != string.Empty)
                {
                    albaNameArray[i] = (string)data[i]["AlbaNameKR"];
                }

                if (data[i]["ProductNameKR"].ToString() != string.Empty)
                {
                    productNameArray[i] = (string)data[i]["ProductNameKR"];
                }

                if (data[i]["TransportFacilityNameKR"].ToString() != string.Empty)
                {
                    transportFacilityNameArray[i] = (string)data[i]["TransportFacilityNameKR"];
                }

                if (data[i]["TransportNameKR"].ToString() != string.Empty)
                {
                    transportNameArray[i] = (string)data[i]["TransportNameKR"];
                }

                if (data[i]["CountryNameKR"].ToString() != string.Empty)
                {
                    countryNameArray[i] = (string)data[i]["CountryNameKR"];
                }

            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                if (data[i]["AlbaNameJP"].ToString() != string.Empty)
                {
                    albaNameArray[i] = (string)data[i]["AlbaNameJP"];
                }

                if (data[i]["ProductNameJP"].ToString() != string.Empty)
                {
                    productNameArray[i] = (string)data[i]["ProductNameJP"];
                }

                if (data[i]["TransportFacilityNameJP"].ToString() != string.Empty)
                {
                    transportFacilityNameArray[i] = (string)data[i]["TransportFacilityNameJP"];
                }

                if (data[i]["TransportNameJP"].ToString() != string.Empty)
                {
                    transportNameArray[i] = (string)data[i]["TransportNameJP"];
                }

                if (data[i]["CountryNameJP"].ToString() != string.Empty)
                {
                    countryNameArray[i] = (string)data[i]["CountryNameJP"];
                }
            }
            else
            {
                if (data[i]["AlbaNameEN"].ToString() != string.Empty)
                {
                    albaNameArray[i] = (string)data[i]["AlbaNameEN"];
                }

                if (data[i]["ProductNameEN"].ToString() != string.Empty)
                {
                    productNameArray[i] = (string)data[i]["ProductNameEN"];
                }

                if (data[i]["TransportFacilityNameEN"].ToString() != string.Empty)
                {
                    transportFacilityNameArray[i] = (string)data[i]["TransportFacilityNameEN"];
                }

                if (data[i]["TransportNameEN"].ToString() != string.Empty)
                {
                    transportNameArray[i] = (string)data[i]["TransportNameEN"];
                }

                if (data[i]["CountryNameEN"].ToString() != string.Empty)
                {
                    countryNameArray[i] = (string)data[i]["CountryNameEN"];
                }
            }


            // The (int) casts unbox the cell object. They succeed only when the reader stored that
            // cell as a boxed int; a boxed float, double or string throws InvalidCastException.
            if (data[i]["AttendanceReward"].ToString() != string.Empty)
            {
                attendanceRewardArray[i] = (int)data[i]["AttendanceReward"];
            }

            if (data[i]["NewFactoryCost"].ToString() != string.Empty)
            {
                newFactoryCostArray[i] = (int)data[i]["NewFactoryCost"];
            }

            if (data[i]["FactoryLvUpCost"].ToString() != string.Empty)
            {
                factoryLvUpCostArray[i] = (int)data[i]["FactoryLvUpCost"];
            }

            if (data[i]["FactoryTime"].ToString() != string.Empty)
            {
                factoryTimeArray[i] = (int)data[i]["FactoryTime"];
            }

            if (data[i]["FactoryVolume"].ToString() != string.Empty)
            {
                factoryVolumeArray[i] = (int)data[i]["FactoryVolume"];
            }

            if (data[i]["FactoryTimeLvUpCost"].ToString() != string.Empty)
            {
                factoryTimeLvUpCostArray[i] = (int)data[i]["FactoryTimeLvUpCost"];
            }

            if (data[i]["FactoryVolumeLvUpCost"].ToString() != string.Empty)
            {
                factoryVolumeLvUpCostArray[i] = (int)data[i]["FactoryVolumeLvUpCost"];
            }


            //알바
            if (data[i]["AlbaCost"].ToString() != string.Empty)
            {
                albaCostArray[i] = (int)data[i]["AlbaCost"];
            }

            if (data[i]["AlbaFactoryLv"].ToString() != string.Empty)
            {
                albaFactoryLvArray[i] = (int)data[i]["AlbaFactoryLv"];
            }

            if (data[i]["AlbaMake"].ToString() != string.Empty)
            {
                albaMakeArray[i] = (int)data[i]["AlbaMake"];
            }

            if (data[i]["AlbaPack"].ToString() != string.Empty)
            {
                albaPackArray[i] = (int)data[i]["AlbaPack"];
            }

            if (data[i]["AlbaSpeed"].ToString() != string.Empty)
            {
                albaSpeedArray[i] = (int)data[i]["AlbaSpeed"];
            }

            if (data[i]["AlbaPay"].ToString() != string.Empty)
            {
                albaPayArray[i] = (int)data[i]["AlbaPay"];
            }

            if (data[i]["AlbaStress"].ToString() != string.Empty)
            {
                albaStressArray[i] = (int)data[i]["AlbaStress"];
            }

            if (data[i]["AlbaFatigue"].ToString() != string.Empty)
            {
                albaFatigueArray[i] = (int)data[i]["AlbaFatigue"];
            }

            if (data[i]["AlbaLvUpCost"].ToString() != string.Empty)
            {
                albaLvUpCostArray[i] = (int)data[i]["AlbaLvUpCost"];
            }

            //창고

            if (data[i]["WarehouseVolume"].ToString() != string.Empty)
            {
                warehouseVolumeArray[i] = (int)data[i]["WarehouseVolume"];
            }

            if (data[i]["WarehouseLvUpCost"].ToString() != string.Empty)
            {
                warehouseLvUpCostArray[i] = (int)data[i]["WarehouseLvUpCost"];
            }

            //제품

            if (data[i]["ProductFactoryLv"].ToString() != string.Empty)
            {
                productRailLvArray[i] = (int)data[i]["ProductFactoryLv"];
            }

            if (data[i]["ProductType"].ToString() != string.Empty)
            {
                productTypeArray[i] = (int)data[i]["ProductType"];
            }

            if (data[i]["ProductUnlockCost"].ToString() != string.Empty)
            {
                productUnlockCostArray[i] = (int)data[i]["ProductUnlockCost"];
            }

            if (data[i]["ProductLvUpCost"].ToString() != string.Empty)
            {
                productLvUpCostArray[i] = (int)data[i]["ProductLvUpCost"];
            }

            if (data[i]["ProductValue"].ToString() != string.Empty)
            {
                productValueArray[i] = (int)data[i]["ProductValue"];
            }

            if (data[i]["ProductIngredient"].ToString() != string.Empty)
            {
                productIngredientArray[i] = (int)data[i]["ProductIngredient"];
            }

            if (data[i]["ProductLvUpTime"].ToString() != string.Empty)
            {
                productLvUpTimeArray[i] = (int)data[i]["ProductLvUpTime"];
            }

            if (data[i]["ProductClickCount"].ToString() != string.Empty)
            {
                productClickCountArray[i] = (int)data[i]["ProductClickCount"];
            }

            if (data[i]["AddAlbaSpeed"].ToString() != string.Empty)
            {
                // These three columns are unboxed as float, so their cells must have been stored
                // as boxed float, not int or double.
                addAlbaSpeedArray[i] = (float)data[i]["AddAlbaSpeed"];
            }

            if (data[i]["AddAlbaFatigue"].ToString() != string.Empty)
            {
                addAlbaFatigueArray[i] = (float)data[i]["AddAlbaFatigue"];
            }

            if (data[i]["AddAlbaStress"].ToString() != string.Empty)
            {
                addAlbaStressArray[i] = (float)data[i]["AddAlbaStress"];
            }

            if (data[i]["AddClick"].ToString() != string.Empty)
            {
                addClickArray[i] = (int)data[i]["AddClick"];
            }

            if (data[i]["AddClickLvUpCost"].ToString() != string.Empty)
            {
                addClickLvUpCostArray[i] = (int)data[i]["AddClickLvUpCost"];
            }

            if (data[i]["AddAlbaSpeedLvUpCost"].ToString() != string.Empty)
            {
                addAlbaSpeedLvUpCostArray[i] = (int)data[i]["AddAlbaSpeedLvUpCost"];
            }

            if (data[i]["AddAlbaFatigueLvUpCost"].ToString() != string.Empty)
            {
                addAlbaFatigueLvUpCostArray[i] = (int)data[i]["AddAlbaFatigueLvUpCost"];
            }

            if (data[i]["AddAlbaStressLvUpCost"].ToString() != string.Empty)
            {
                addAlbaStressLvUpCostArray[i] = (int)data[i]["AddAlbaStressLvUpCost"];
            }

            //운송 설비
            if (data[i]["TransportFacilityType"].ToString() != string.Empty)
            {
                // Enum.Parse matches the text to a member name, case-sensitively by default, and
                // throws ArgumentException for text that matches no member. The (string) cast also
                // requires the cell to hold a string.
                Enums.TRANSPORT_TYPE type = (Enums.TRANSPORT_TYPE)Enum.Parse(typeof(Enums.TRANSPORT_TYPE), (string)data[i]["TransportFacilityType"]);
                transportFacilityTypeArray[i] = type;
            }

            if (data[i]["TransportFacilityCost"].ToString() != string.Empty)
            {
                transportFacilityCostArray[i] = (int)data[i]["TransportFacilityCost"];
            }

            if (data[i]["TransportFacilityDevTime"].ToString() != string.Empty)
            {
                transportFacilityDevTimeArray[i] = (int)data[i]["TransportFacilityDevTime"];
            }


            //운송
            if (data[i]["TransportType"].ToString() != string.Empty)
            {
                // Same parsing as the facility type, written into the 21-slot transport type
                // array.
                Enums.TRANSPORT_TYPE type = (Enums.TRANSPORT_TYPE)Enum.Parse(typeof(Enums.TRANSPORT_TYPE), (string)data[i]["TransportType"]);
                transportTypeArray[i] = type;
            }

            if (data[i]["TransportCost"].ToString() != string.Empty)
            {
                transportCostArray[i] = (int)data[i]["TransportCost"];
            }

            if (data[i]["TransportDistance"].ToString() != string.Empty)
            {
                transportDistance[i] = (int)data[i]["TransportDistance"];
            }

            if (data[i]["TransportLoadingVolume"].ToString() != string.Empty)
            {
                transportLoadingVolumeArray[i] = (int)data[i]["TransportLoadingVolume"];
            }

            if (data[i]["TransportDurability"].ToString() != string.Empty)
            {
                transportDurabilityArray[i] = (int)data[i]["TransportDurability"];
            }

            if (data[i]["TransportSpeed"].ToString() != string.Empty)
            {
                transportSpeedArray[i] = (int)data[i]["TransportSpeed"];
            }

            if (data[i]["TransportLoadingSpeed"].ToString() != string.Empty)
            {
                transportLoadingSpeedArray[i] = (int)data[i]["TransportLoadingSpeed"];
            }


            //국가

            if (data[i]["CountryType"].ToString() != string.Empty)
            {
                // Parses into Enums.COUNTRY_TYPE, with the same ArgumentException for unmatched
                // text.
                Enums.COUNTRY_TYPE type = (Enums.COUNTRY_TYPE)Enum.Parse(typeof(Enums.COUNTRY_TYPE), (string)data[i]["CountryType"]);
                countryTypeArray[i] = type;
            }

            if (data[i]["CountryNeedsWeight"].ToString() != string.Empty)
            {
                countryWeightArray[i] = (int)data[i]["CountryNeedsWeight"];
            }

            if (data[i]["CountryCost"].ToString() != string.Empty)
            {
                countryCostArray[i] = (int)data[i]["CountryCost"];
            }

            // The header key is spelled CotractTime; its value feeds contractTimeArray and
            // GetContractTime.
            if (data[i]["CotractTime"].ToString() != string.Empty)
            {
                contractTimeArray[i] = (int)data[i]["CotractTime"];
            }

            if (data[i]["CountryDistance"].ToString() != string.Empty)
            {
                countryDistanceArray[i] = (int)data[i]["CountryDistance"];
            }

            if (data[i]["CountryNeedsMin"].ToString() != string.Empty)
            {
                countryNeedsMinArray[i] = (int)data[i]["CountryNeedsMin"];
            }

            if (data[i]["CountryNeedsMax"].ToString() != string.Empty)
            {
                countryNeedsMaxArray[i] = (int)data[i]["CountryNeedsMax"];
            }

            //국가 돌발요소
            if (data[i]["PoliticResetTime"].ToString() != string.Empty)
            {
                politicResetTimeArray[i] = (int)data[i]["PoliticResetTime"];
            }

            if (data[i]["DiseaseResetTime"].ToString() != string.Empty)
            {
                diseaseResetTimeArray[i] = (int)data[i]["DiseaseResetTime"];
            }

            if (data[i]["DisasterResetTime"].ToString() != string.Empty)
            {
                disasterResetTimeArray[i] = (int)data[i]["DisasterResetTime"];
            }


            if (data[i]["PoliticRecoverTime"].ToString() != string.Empty)
            {
                politicRecoverTimeArray[i] = (int)data[i]["PoliticRecoverTime"];
            }

            if (data[i]["DiseaseRecoverTime"].ToString() != string.Empty)
            {
                diseaseRecoverTimeArray[i] = (int)data[i]["DiseaseRecoverTime"];
            }

            if (data[i]["DisasterRecoverTime"].ToString() != string.Empty)
            {
                disasterRecoverTimeArray[i] = (int)data[i]["DisasterRecoverTime"];
            }

            if (data[i]["PoliticRatio"].ToString() != string.Empty)
            {
                politicRatioArray[i] = (int)data[i]["PoliticRatio"];
            }

            if (data[i]["DiseaseRatio"].ToString() != string.Empty)
            {
                diseaseRatioArray[i] = (int)data[i]["DiseaseRatio"];
            }

            if (data[i]["DisasterRatio"].ToString() != string.Empty)
            {
                disasterRatioArray[i] = (int)data[i]["DisasterRatio"];
            }

            //주식

            if (data[i]["StockTotal"].ToString() != string.Empty)
            {
                companyStockTotalArray[i] = (int)data[i]["StockTotal"];
            }

            if (data[i]["StockTotalIncreaseCost"].ToString() != string.Empty)
            {
                companyStockTotalIncreaseCostArray[i] = (int)data[i]["StockTotalIncreaseCost"];
            }

            // Achievement ids are cast to string, so a numeric-looking id the reader stored as a
            // number would throw InvalidCastException here.
            if (data[i]["AchievementIncomeID"].ToString() != string.Empty)
            {
                achievementIncomeArray[i] = (string)data[i]["AchievementIncomeID"];
            }

            if (data[i]["AchievementAlbaID"].ToString() != string.Empty)
            {
                achievementAlbaArray[i] = (string)data[i]["AchievementAlbaID"];
            }

            if (data[i]["AchievementCountryID"].ToString() != string.Empty)
            {
                achievementCountryArray[i] = (string)data[i]["AchievementCountryID"];
            }

            // The AchievementCountryExportID column fills achievementExportArray, which
            // GetAchievementExportID reads.
            if (data[i]["AchievementCountryExportID"].ToString() != string.Empty)
            {
                achievementExportArray[i] = (string)data[i]["AchievementCountryExportID"];
            }

            if (data[i]["AchievementTransportID"].ToString() != string.Empty)
            {
                achievementTransportArray[i] = (string)data[i]["AchievementTransportID"];
            }

            if (data[i]["AchievementProductID"].ToString() != string.Empty)
            {
                achievementProductArray[i] = (string)data[i]["AchievementProductID"];
            }
        }    
    }

    //모든 배열의 길이 규격화
    void InitArray()
    {
        // Each array gets a fresh zeroed allocation sized by a length field. Its valid indexes are
        // 0 to length - 1, and every slot the CSV does not fill reads as 0, 0f, null or the enum's
        // zero value.
        attendanceRewardArray = new int[attendanceRewardLength];

        newFactoryCostArray = new int[newFactoryCostArrayLength];
        // With productArrayLength, factory level-up costs accept levels 0 to 51.
        factoryLvUpCostArray = new int[productArrayLength];

        factoryTimeArray = new int[factoryTimeArrayLength];
        // Uses factoryArrayLength (41), while factoryVolumeLvUpCostArray uses
        // factoryVolumeArrayLength (11).
        factoryVolumeArray = new int[factoryArrayLength];

        factoryTimeLvUpCostArray = new int[factoryTimeArrayLength];
        factoryVolumeLvUpCostArray = new int[factoryVolumeArrayLength];

        albaCostArray = new int[albaArrayLength];
        albaFactoryLvArray = new int[albaArrayLength];
        // String arrays start with null entries until a name cell fills them.
        albaNameArray = new string[albaArrayLength];
        albaMakeArray = new int[albaArrayLength];
        albaPackArray = new int[albaArrayLength];

        albaSpeedArray = new int[albaArrayLength];
        albaPayArray = new int[albaArrayLength];
        albaStressArray = new int[albaArrayLength];
        albaFatigueArray = new int[albaArrayLength];
        albaLvUpCostArray = new int[albaArrayLength];

        warehouseVolumeArray = new int[warehouseArrayLength];
        warehouseLvUpCostArray = new int[warehouseArrayLength];

        productNameArray = new string[productNameArrayLength];
        productRailLvArray = new int[productArrayLength];
        productTypeArray = new int[productArrayLength];
        productUnlockCostArray = new int[productArrayLength];
        productLvUpCostArray = new int[productArrayLength];
        productValueArray = new int[productArrayLength];
        productIngredientArray = new int[productArrayLength];
        productLvUpTimeArray = new int[productArrayLength];
        productClickCountArray = new int[productArrayLength];
 
        // The rail bonus arrays reuse factoryArrayLength, so rail levels 0 to 40 are valid for
        // them.
        addClickArray = new int[factoryArrayLength];
        addAlbaSpeedArray = new float[factoryArrayLength];
        addAlbaFatigueArray = new float[factoryArrayLength];
        addAlbaStressArray = new float[factoryArrayLength];

        addClickLvUpCostArray = new int[factoryArrayLength];
        addAlbaSpeedLvUpCostArray = new int[factoryArrayLength];
        addAlbaFatigueLvUpCostArray = new int[factoryArrayLength];
        addAlbaStressLvUpCostArray = new int[factoryArrayLength];

        transportFacilityNameArray = new string[transportFacilityLength];
        transportFacilityTypeArray = new Enums.TRANSPORT_TYPE[transportFacilityLength];
        transportFacilityCostArray = new int[transportFacilityLength];
        transportFacilityDevTimeArray = new int[transportFacilityLength];

        transportNameArray = new string[transportLength];
        transportTypeArray = new Enums.TRANSPORT_TYPE[transportLength];
        transportCostArray = new int[transportLength];
        transportDistance = new int[transportLength];

        transportLoadingVolumeArray = new int[transportLength];
        transportDurabilityArray = new int[transportLength];
        transportSpeedArray = new int[transportLength];
        transportLoadingSpeedArray = new int[transportLength];

        countryTypeArray = new Enums.COUNTRY_TYPE[countryLength];
        countryNameArray = new string[countryLength];
        countryWeightArray = new int[countryLength];
        countryCostArray = new int[countryLength];
        contractTimeArray = new int[countryLength];
        countryDistanceArray = new int[countryLength];
        countryNeedsMinArray = new int[countryLength];
        countryNeedsMaxArray = new int[countryLength];

        politicResetTimeArray = new int[countryLength];
        diseaseResetTimeArray = new int[countryLength];
        disasterResetTimeArray = new int[countryLength];

        politicRecoverTimeArray = new int[countryLength];
        diseaseRecoverTimeArray = new int[countryLength];
        disasterRecoverTimeArray = new int[countryLength];

        politicRatioArray = new int[countryLength];
        diseaseRatioArray = new int[countryLength];
        disasterRatioArray = new int[countryLength];

        companyStockTotalArray = new int[stockTotalLength];
        companyStockTotalIncreaseCostArray = new int[stockTotalLength];

        achievementIncomeArray = new string[achievementIncomeLength];
        achievementAlbaArray = new string[achievementAlbaLength];
        achievementCountryArray = new string[achievementCountryLength];        
        // The export achievement array is sized with achievementCountryLength, giving 22 slots.
        achievementExportArray = new string[achievementCountryLength];
        achievementTransportArray = new string[achievementTransportLength];
        achievementProductArray = new string[achievementProductLength];
    }

    //팩토리에 접근하여 데이터 가져가는 방식
    ////////////////////////////팩토리 스텟 구하기//////////////////    

    //일당
    public int GetAttendanceReward(int currentDay)
    {
        // currentDay is used directly as the index, so valid days are 0 to 19; day 20 throws
        // IndexOutOfRangeException.
        int money = attendanceRewardArray[currentDay];

        return money;
    }

    //팩토리
    public int GetNewFactoryCost(int currentLevel)
    {
        // Valid levels are 0 to 9.
        int money = newFactoryCostArray[currentLevel];

        return money;
    }

    public int GetFactoryLvUpCost(int currentLevel)
    {
        int money = factoryLvUpCostArray[currentLevel];

        return money;
    }

    public int GetFactoryTime(int currentLevel)
    {
        // Valid levels are 0 to 5.
        int time = factoryTimeArray[currentLevel];

        return time;
    }

    public int GetFactoryVolume(int currentLevel)
    {
        // Valid levels are 0 to 40.
        int volume = factoryVolumeArray[currentLevel];

        return volume;
    }

    //레벨 팩토리
    public int GetFactoryTimeLvUpCost(int currentLevel)
    {
        // Valid levels are 0 to 5, the same range as GetFactoryTime.
        int money = factoryTimeLvUpCostArray[currentLevel];

        return money;
    }

    public int GetFactoryVolumeLvUpCost(int currentLevel)
    {
        // Valid levels are 0 to 10 here, while GetFactoryVolume accepts 0 to 40.
        int money = factoryVolumeLvUpCostArray[currentLevel];

        return money;
    }

    //레벨 레일
    public int GetAddClick(int currentLevel)
    {
        // The click, speed, fatigue and stress bonus getters below each take a rail level from 0
        // to 40.
        int click = addClickArray[currentLevel];

        return click;
    }

    public float GetAddAlbaSpeed(int currentLevel)
    {
        // Returns a rate, not an absolute value; GetAlbaSpeed multiplies its sum by it.
        float speed = addAlbaSpeedArray[currentLevel];

        return speed;
    }

    public float GetAddAlbaFatigue(int currentLevel)
    {
        float fatigue = addAlbaFatigueArray[currentLevel];

        return fatigue;
    }

    public float GetAddAlbaStress(int currentLevel)
    {
        float stress = addAlbaStressArray[currentLevel];

        return stress;
    }

    public int GetAddClickLvUpCost(int currentLevel)
    {
        int money = addClickLvUpCostArray[currentLevel];

        return money;
    }

    public int GetAddAlbaSpeedLvUpCost(int currentLevel)
    {
        int money = addAlbaSpeedLvUpCostArray[currentLevel];

        return money;
    }

    public int GetAddAlbaFatigueLvUpCost(int currentLevel)
    {
        int money = addAlbaFatigueLvUpCostArray[currentLevel];

        return money;
    }

    public int GetAddAlbaStressLvUpCost(int currentLevel)
    {
        int money = addAlbaStressLvUpCostArray[currentLevel];

        return money;
    }

    /// <summary>
    /// Starts from the level's base speed, adds base * albaIndex * 0.03, then raises that sum by
    /// the rail's speed rate. Example: base 100, albaIndex 2 and rate 0.1 give up 6, sum 106 and
    /// result 116.6, which the int cast truncates to 116.
    /// </summary>
    public int GetAlbaSpeed(int albaIndex, int currentLevel, Rail rail)
    {
        float up = albaSpeedArray[currentLevel] * albaIndex * albaSpeedFactor;
        float rate = 0f;
        // A null rail skips the rate lookup, leaving rate 0 so the result is just the scaled base.
        // A non-null rail's speedLv must be a valid index from 0 to 40.
        if (rail != null)
        {
            rate = GetAddAlbaSpeed(rail.speedLv);
        }

        float sum = albaSpeedArray[currentLevel] + up;
        float result = sum + sum * rate;

        return (int)result;
    }

    /// <summary>
    /// Same shape as GetAlbaSpeed, using the stress base and rail.stressLv. Base 50, albaIndex 4
    /// and rate 0.2 give up 6, sum 56 and result 67.2, returned as 67.
    /// </summary>
    public int GetAlbaStress(int albaIndex, int currentLevel, Rail rail)
    {
        float up = albaStressArray[currentLevel] * albaIndex * albaStressFactor;
        float rate = 0f;
        if (rail != null)
        {
            rate = GetAddAlbaStress(rail.stressLv);
        }

        float sum = albaStressArray[currentLevel] + up;        
        float result = sum + sum * rate;

        return (int)result;
    }

    /// <summary>
    /// Fatigue version, reading rail.fatigueLv. With a null rail, base 30 and albaIndex 1 give up
    /// 0.9 and sum 30.9, returned as 30.
    /// </summary>
    public int GetAlbaFatigue(int albaIndex, int currentLevel, Rail rail)
    {
        float up = albaFatigueArray[currentLevel] * albaIndex * albaFatigueFactor;
        float rate = 0f;
        if (rail != null)
        {
            rate = GetAddAlbaFatigue(rail.fatigueLv);
        }

        float sum = albaFatigueArray[currentLevel] + up;
        float result = sum + sum * rate;

        return (int)result;
    }


    /// <summary>
    /// Cost, factory level and name are looked up directly by alba index 0 to 40, with no level
    /// scaling.
    /// </summary>
    public int GetAlbaCost(int albaIndex)
    {
        int money = albaCostArray[albaIndex];

        return money;
    }

    public int GetAlbaFactoryLv(int albaIndex)
    {
        int lv = albaFactoryLvArray[albaIndex];

        return lv;
    }

    public string GetAlbaName(int albaIndex)
    {
        // Returns null if the chosen language column was empty for that row.
        string name = albaNameArray[albaIndex];

        return name;
    }

    //알바
    public int GetAlbaMake(int albaIndex, int currentLevel)
    {
        // No rail rate applies here. With factor 0.5, base 10 and albaIndex 3 give up 15 and
        // return 25.
        float up = albaMakeArray[currentLevel] * albaIndex * albaMakeFactor;
        float sum = albaMakeArray[currentLevel] + up;

        return (int)sum;
    }

    public int GetAlbaPack(int albaIndex, int currentLevel)
    {
        // Same 0.5 factor as make: base 8 and albaIndex 1 give 12.
        float up = albaPackArray[currentLevel] * albaIndex * albaPackFactor;
        float sum = albaPackArray[currentLevel] + up;

        return (int)sum;
    }

    public int GetAlbaPay(int albaIndex, int currentLevel)
    {
        // Factor 0.03: base 200 and albaIndex 5 give up 30 and return 230.
        float up = albaPayArray[currentLevel] * albaIndex * albaPayFactor;
        float sum = albaPayArray[currentLevel] + up;

        return (int)sum;
    }



    public int GetAlbaLvUpCost(int albaIndex, int currentLevel)
    {
        // Base 1000 and albaIndex 5 give up 150 and return 1150. The float sum is truncated, so
        // base 10 and albaIndex 1 give 10.3, returned as 10.
        float up = albaLvUpCostArray[currentLevel] * albaIndex * albaLvUpCostFactor;
        float sum = albaLvUpCostArray[currentLevel] + up;

        return (int)sum;
    }

    //창고
    public int GetWarehouseVolume(int currentLevel)
    {
        // Computed from the level alone and linear in it: level 0 gives 100, level 3 gives 400.
        int volume = currentLevel * 100 + 100;

        return volume;
    }

    public int GetWarehouseLvUpCost(int currentLevel)
    {
        // Computes 4^currentLevel + 499 in float: level 0 gives 500, level 2 gives 515, level 5
        // gives 1523. Ceil changes nothing for whole-number powers. The value fits an int only up
        // to level 15 (1073742323).
        int money = (int)Mathf.Ceil(Mathf.Pow(4, currentLevel) + 499);

        return money;
    }

    //제품
    public string GetProductName(int productIndex)
    {
        // Product name, rail level, type and unlock cost are read by product index 0 to 51.
        string name = productNameArray[productIndex];

        return name;
    }

    public int GetProductFactoryLv(int productIndex)
    {
        int lv = productRailLvArray[productIndex];

        return lv;
    }

    public int GetProductType(int productIndex)
    {
        // Returns the raw type number from the CSV.
        int lv = productTypeArray[productIndex];

        return lv;
    }

    public int GetProductUnlockCost(int productIndex)
    {
        int money = productUnlockCostArray[productIndex];

        return money;
    }

    public int GetproductLvUpCost(int productIndex, int currentLevel)
    {
        // The level picks the base cost and the product index only scales it. Base 100 at level 2
        // for product index 3 gives 100 * 4 = 400, and product index 0 returns the base itself.
        int money = productLvUpCostArray[currentLevel] * (productIndex + 1);

        return money;
    }

    public int GetProductValue(int productIndex, int currentLevel)
    {
        // Same scaling: base value 20 at level 0 for product index 9 gives 200.
        int value = productValueArray[currentLevel] * (productIndex + 1);

        return value;
    }

    public int GetProductIngredient(int productIndex, int currentLevel)
    {
        // The ingredient amount per level is multiplied by (productIndex + 1); the level must be 0
        // to 51.
        int ingredient = productIngredientArray[currentLevel] * (productIndex + 1);

        return ingredient;
    }

    public int GetProductLvUpTime(int productIndex, int currentLevel)
    {
        // Time scales with the product index: base 60 for product index 1 gives 120.
        int time = productLvUpTimeArray[currentLevel] * (productIndex + 1);

        return time;
    }

    public int GetProductClickCount(int productIndex, int currentLevel)
    {
        // Base click count 5 for product index 4 gives 25.
        int click = productClickCountArray[currentLevel] * (productIndex + 1);

        return click;
    }

    //운송 설비
    public string GetTransportFacilityName(int transportFacilityIndex)
    {
        // Facility getters take an index from 0 to 4.
        string name = transportFacilityNameArray[transportFacilityIndex];

        return name;
    }

    public Enums.TRANSPORT_TYPE GetTransportFacilityType(int transportFacilityIndex)
    {
        // Holds the enum value parsed during Awake; slots whose type cell was empty hold the
        // enum's zero value.
        Enums.TRANSPORT_TYPE type = transportFacilityTypeArray[transportFacilityIndex];

        return type;
    }

    public int GetTransportFacilityCost(int transportFacilityIndex)
    {
        int money = transportFacilityCostArray[transportFacilityIndex];

        return money;
    }
    public int GetTransportFacilityDevTime(int transportFacilityIndex)
    {
        int time = transportFacilityDevTimeArray[transportFacilityIndex];

        return time;
    }

    //운송            
    public string GetTransportName(int transportIndex)
    {
        // Transport getters take an index from 0 to 20.
        string name = transportNameArray[transportIndex];

        return name;
    }

    public Enums.TRANSPORT_TYPE GetTransportType(int transportIndex)
    {
        Enums.TRANSPORT_TYPE type = transportTypeArray[transportIndex];

        return type;
    }

    public int GetTransportCost(int transportIndex)
    {
        int money = transportCostArray[transportIndex];

        return money;
    }

    public int GetTransportDistance(int transportIndex)
    {
        // Reads transportDistance, which is filled from the TransportDistance column.
        int distance = transportDistance[transportIndex];

        return distance;
    }

    public int GetTransportLoadingVolume(int transportIndex)
    {
        int volume = transportLoadingVolumeArray[transportIndex];

        return volume;
    }

    public int GetTransportDurability(int transportIndex)
    {
        int durability = transportDurabilityArray[transportIndex];

        return durability;
    }

    public int GetTransportSpeed(int transportIndex)
    {
        int speed = transportSpeedArray[transportIndex];

        return speed;
    }

    public int GetTransportLoadingSpeed(int transportIndex)
    {
        int speed = transportLoadingSpeedArray[transportIndex];

        return speed;
    }

    //국가
    public Enums.COUNTRY_TYPE GetCountryType(int countryIndex)
    {
        // Country getters take an index from 0 to 20; empty type cells give the enum's zero value.
        Enums.COUNTRY_TYPE type = countryTypeArray[countryIndex];

        return type;
    }

    public string GetCountrytName(int countryIndex)
    {
        // Returns null when the chosen language column was empty for that row.
        string name = countryNameArray[countryIndex];

        return name;
    }

    public int GetCountryNeedsWeight(int countryIndex)
    {
        // Filled from the CountryNeedsWeight column.
        int weight = countryWeightArray[countryIndex];

        return weight;
    }

    public int GetCountryCost(int countryIndex)
    {
        int money = countryCostArray[countryIndex];

        return money;
    }

    public int GetContractTime(int countryIndex)
    {
        int time = contractTimeArray[countryIndex];

        return time;
    }

    //기한
    public int GetCountryDistance(int countryIndex)
    {
        // Returns the CountryDistance cell for that row, unchanged.
        int distance = countryDistanceArray[countryIndex];

        return distance;
    }

    public int GetCountryNeedsMin(int countryIndex)
    {
        // Min and max come from separate columns and are returned as stored.
        int needs = countryNeedsMinArray[countryIndex];

        return needs;
    }

    public int GetCountryNeedsMax(int countryIndex)
    {
        int needs = countryNeedsMaxArray[countryIndex];

        return needs;
    }

    //국가 돌발요소

    //리셋
    public int GetPoliticResetTime(int countryIndex)
    {
        // Reset, recover and ratio getters each read their own 21-slot array by country index,
        // with no scaling.
        int time = politicResetTimeArray[countryIndex];

        return time;
    }

    public int GetDiseaseResetTime(int countryIndex)
    {
        int time = diseaseResetTimeArray[countryIndex];

        return time;
    }

    public int GetDisasterResetTime(int countryIndex)
    {
        int time = disasterResetTimeArray[countryIndex];

        return time;
    }

    //회복
    public int GetPoliticRecoverTime(int countryIndex)
    {
        int time = politicRecoverTimeArray[countryIndex];

        return time;
    }

    public int GetDiseaseRecoverTime(int countryIndex)
    {
        int time = diseaseRecoverTimeArray[countryIndex];

        return time;
    }

    public int GetDisasterRecoverTime(int countryIndex)
    {
        int time = disasterRecoverTimeArray[countryIndex];

        return time;
    }

    //발생확률
    public int GetPoliticRatio(int countryIndex)
    {
        // Returns the stored integer unchanged; an empty cell gives 0.
        int ratio = politicRatioArray[countryIndex];

        return ratio;
    }

    public int GetDiseaseRatio(int countryIndex)
    {
        int ratio = diseaseRatioArray[countryIndex];

        return ratio;
    }

    public int GetDisasterRatio(int countryIndex)
    {
        int ratio = disasterRatioArray[countryIndex];

        return ratio;
    }

    //업적
    public string GetAchievementIncomeID(int achievementIndex)
    {
        // Achievement getters return null for slots whose CSV cell was empty. Income ids take
        // index 0 to 11.
        string id = achievementIncomeArray[achievementIndex];

        return id;
    }

    public string GetAchievementAlbaID(int achievementIndex)
    {
        // Index 0 to 41.
        string id = achievementAlbaArray[achievementIndex];

        return id;
    }

    public string GetAchievementCountryID(int achievementIndex)
    {
        // Index 0 to 21.
        string id = achievementCountryArray[achievementIndex];

        return id;
    }
    public string GetAchievementExportID(int achievementIndex)
    {
        // Also 0 to 21, because this array shares the country length.
        string id = achievementExportArray[achievementIndex];

        return id;
    }

    public string GetAchievementTransportID(int achievementIndex)
    {
        // Index 0 to 5.
        string id = achievementTransportArray[achievementIndex];

        return id;
    }

    public string GetAchievementProductID(int achievementIndex)
    {
        // Index 0 to 50.
        string id = achievementProductArray[achievementIndex];

        return id;
    }

    //주식
    public int GetStockTotal(int stockTotalLv)
    {
        // Index 0 to 50.
        int total = companyStockTotalArray[stockTotalLv];

        return total;
    }

    public int GetStockValue(int stockValueLv)
    {
        // Linear in the level and reads no array: level 0 gives 50, level 4 gives 250.
        int value = (stockValueLv * 50) + 50;

        return value;
    }

    public int GetStockTotalIncreaseCost(int stockTotalLv)
    {
        // Indexed by the same stock total level as GetStockTotal.
        int money = companyStockTotalIncreaseCostArray[stockTotalLv];

        return money;
    }

    public int GetStockValueIncreaseCost(int stockValueLv)
    {
        // Computes 2^stockValueLv + 100 in float: level 0 gives 101, level 3 gives 108, level 10
        // gives 1124. The value stays in int range only up to level 30.
        int money = (int)Mathf.Ceil(Mathf.Pow(2, stockValueLv) + 100);

        return money;
    }
}
