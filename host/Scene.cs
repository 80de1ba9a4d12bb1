// The example's scene: what the Unity scene held, built in code. Every object of the game's own
// classes, the templates, the lists the code indexes and the references between them. Widgets
// that only hold state are made blank where a reference is empty (Fill).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static readonly Type[] blankTypes = { typeof(UILabel), typeof(UISprite), typeof(UI2DSprite), typeof(UIInput), typeof(UIScrollView),
        typeof(UIPanel), typeof(UIGrid), typeof(UIWrapContent), typeof(UISpriteAnimation), typeof(BoxCollider), typeof(Renderer),
        typeof(Animator), typeof(AudioSource), typeof(Transform) };

    // Gives every empty widget, plain object, list and sound of a component a blank one.
    static T Fill<T>(T comp) where T : Component
    {
        for (Type t = comp.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                object v = f.GetValue(comp);
                Type ft = f.FieldType;
                if (ft == typeof(GameObject) && v == null) f.SetValue(comp, Obj(f.Name, comp.transform));
                else if (blankTypes.Contains(ft) && (v == null || (v is UnityEngine.Object o && !o)))
                    f.SetValue(comp, ft == typeof(Transform) ? Obj(f.Name, comp.transform).transform : Obj(f.Name, comp.transform).AddComponent(ft));
                else if (ft == typeof(AudioClip) && v == null) f.SetValue(comp, new AudioClip());
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && v == null) f.SetValue(comp, Activator.CreateInstance(ft));
            }
        return comp;
    }

    static List<UISprite> Tabs(Transform parent, int count, string prefix = "Tab")
    {
        return Enumerable.Range(0, count).Select(i => Add<UISprite>(prefix + i, parent)).ToList();
    }

    static List<GameObject> Contents(Transform parent, int count)
    {
        return Enumerable.Range(0, count).Select(i => Obj("Content" + i, parent)).ToList();
    }

    // A UIReuseScrollView with its grid, whose cells are made from a blank template of type T.
    static UIReuseScrollView ReuseList<T>(string name, Transform parent, Transform templates) where T : UIReuseScrollViewCell
    {
        var view = Add<UIReuseScrollView>(name, parent);
        var grid = Add<UIReuseGrid>("Grid", view.transform);
        T cell = Add<T>(typeof(T).Name, templates);
        typeof(T).GetField("stateObj")?.SetValue(cell, Add<UISprite>("stateObj", cell.transform).gameObject); // 상태 표시는 스프라이트
        grid.cellPrefab = Fill(cell);
        Add<UIDragScrollView>("Drag", grid.cellPrefab.transform);
        return view;
    }

    /// <summary>Builds the scene and wakes it, StatManagerScript first.</summary>
    public static void Load()
    {
        PlayerLoop.Reset();
        PlayerLoop.loading = true;
        Application.targetFrameRate = 30;

        var stat = Add<StatManagerScript>("StatManagerScript", null);
        var root = Obj("UI Root", null);
        var templates = Obj("Templates", null, false).transform;

        var gm = Add<GameManager>("GameManager", root.transform);
        var ui = Add<UIManager>("UIManager", root.transform);
        var swipe = Add<SwipeManager>("SwipeManager", root.transform);
        var gpgs = Add<GPGSMng>("GPGSMng", root.transform);
        Add<HUDFPS>("HUDFPS", root.transform).enabled = false;
        var editorPath = Add<EditorPathScript>("EditorPath", root.transform);
        for (int i = 0; i < 3; i++) Obj("PathPoint" + i, editorPath.transform).transform.localPosition = new Vector3(i * 10, i * 5, 0);

        // 공장 화면
        var railView = Obj("RailView", root.transform);
        var factoryGrid = Add<UIGrid>("FactoryGrid", railView.transform);
        factoryGrid.cellHeight = 300;
        var factory = Add<Factory>("Factory", gm.transform);
        factory.makeRail = Rail<MakeRail>("MakeRail", factory, Enums.FACTORY_TYPE.MAKE);
        factory.packRail = Rail<PackRail>("PackRail", factory, Enums.FACTORY_TYPE.PACK);
        var alba = Fill(Add<Alba>("Alba", gm.transform));
        alba.strikeIconObj.SetActive(false);
        var ingredient = Fill(Add<Ingredient>("Ingredient", gm.transform));
        var transportIcon = Fill(Add<TransportMoveOnPathScript>("TransportIcon", gm.transform));

        // 팝업들
        var mng = Panel<Management>("Management", root.transform);
        var albaPanel = Panel<AlbaPanel>("AlbaPanel", root.transform);
        var transport = Panel<TransportPanel>("TransportPanel", root.transform);
        var notice = Panel<NoticePanel>("NoticePanel", root.transform);
        var attendance = Panel<AttendancePanel>("AttendancePanel", root.transform);
        var warehouse = Panel<Warehouse>("Warehouse", root.transform);
        var setting = Panel<SettingPanel>("SettingPanel", root.transform);
        var worldMap = Panel<WorldMap>("WorldMap", root.transform);
        var assign = Panel<AssignTransport>("AssignTransport", root.transform);
        var factoryInfo = Panel<FactoryInfo>("FactoryInfo", root.transform);
        var tutorial = Panel<TutorialPanel>("TutorialPanel", root.transform);

        gm.gpgsMng = gpgs;
        gm.tutorialPanelObj = tutorial.gameObject;
        gm.uiManager = ui;
        gm.transportIconPrefab = transportIcon;
        gm.transportIconParentObj = Obj("TransportIcons", worldMap.transform);
        gm.factoryGrid = factoryGrid;
        gm.factoryPrefabs = factory;
        gm.albaPrefabs = alba;
        gm.IngredientPrefab = ingredient;
        gm.Ingredient = ingredient;
        gm.pooledAmountIngredient = 200;
        Fill(gm);
        gm.coinAlertIcn.SetActive(false);
        gm.ingredientAlertIcn.SetActive(false);
        gm.warehouseAlertIcn.SetActive(false);

        // UIManager : 메뉴 탭과 팝업 목록
        var menu = Obj("Menu", ui.transform).transform;
        ui.gameManager = gm;
        ui.tutorialPanel = tutorial;
        ui.factoryInfo = factoryInfo;
        ui.noticePanel = notice.gameObject;
        ui.tapList = new[] { "TabHome", "TabManagement", "TabAlba", "TabWorldMap", "TabTransport", "TabWarehouse", "TabNotice", "TabSetting" }
            .Select(n => Add<UISprite>(n, menu)).ToList();
        ui.contentList = new List<GameObject> { Obj("Home", root.transform), mng.gameObject, albaPanel.gameObject, worldMap.gameObject,
            transport.gameObject, warehouse.gameObject, notice.gameObject, setting.gameObject };
        ui.allPanelList = new List<GameObject> { mng.gameObject, albaPanel.gameObject, transport.gameObject, notice.gameObject,
            attendance.gameObject, warehouse.gameObject, setting.gameObject, worldMap.gameObject, assign.gameObject };
        ui.uiAudioSource = Add<AudioSource>("UIAudio", ui.transform);
        ui.BGMaudioSource = Add<AudioSource>("BGMAudio", ui.transform);
        var newAlert = Fill(Add<NewAlertPanel>("NewAlertPanel", templates));
        ui.newAlertPanelPrefab = newAlert;
        ui.railViewTrans = railView.transform;
        Fill(ui);
        foreach (GameObject popUp in new[] { ui.alertObj, ui.saveResultAlert, ui.reviewPanel, ui.loanPreAlertObj, ui.gameOverAlertObj, ui.assistantLoanPanel })
            popUp.SetActive(false);
        ui.alertLbl.transform.SetParent(ui.alertObj.transform);
        ui.gameOverAlertLbl.transform.SetParent(ui.gameOverAlertObj.transform);

        // 경영
        Set(mng, gm, ui, 3);
        var mngTemplates = Obj("Prefabs", mng.transform).transform;
        mng.albaMngScrollView = Add<UIScrollView>("AlbaMngScrollView", mng.contentList[0].transform);
        mng.albaMngGrid = Add<UIGrid>("Grid", mng.albaMngScrollView.transform);
        mng.albaMngGridItemPrefab = Fill(Add<AlbaMngGridItem>("AlbaMngGridItem", mngTemplates));
        mng.transportMngScrollView = Add<UIScrollView>("TransportMngScrollView", mng.contentList[1].transform);
        mng.transportMngGrid = Add<UIGrid>("Grid", mng.transportMngScrollView.transform);
        mng.transportMngGridItemPrefab = Add<TransportMngGridItem>("TransportMngGridItem", mngTemplates);
        mng.transportMngGridItemPrefab.stateObj = Add<UISprite>("stateObj", mng.transportMngGridItemPrefab.transform).gameObject;
        Fill(mng.transportMngGridItemPrefab);
        mng.sellStockRatio = 0.9f;
        mng.sellStockUnitValue = 10;
        mng.loanStockRatio = 0.5f;
        mng.loanPaybackCoinRatio = 1.2f;
        mng.attachingStockRatio = 2f;
        mng.loanTimeRatio = 0.6f;
        FillUnder(mng, mng.contentList[2].transform);

        // 알바
        Set(albaPanel, gm, ui, 2);
        albaPanel.albaMngScrollView = ReuseList<AlbaMngGridItem>("AlbaMngScrollView", albaPanel.contentList[0].transform, templates);
        albaPanel.albaHireScrollView = ReuseList<AlbaHireGridItem>("AlbaHireScrollView", albaPanel.contentList[1].transform, templates);
        Fill(albaPanel);

        // 운송
        Set(transport, gm, ui, 3);
        transport.tap0_SubMnuList = Tabs(transport.contentList[0].transform, 5, "SubMenu");
        transport.tap1_SubMnuList = Tabs(transport.contentList[1].transform, 5, "SubMenu");
        transport.transportMngScrollView = ReuseList<TransportMngGridItem>("TransportMngScrollView", transport.contentList[0].transform, templates);
        transport.transportBuyScrollView = ReuseList<TransportBuyGridItem>("TransportBuyScrollView", transport.contentList[1].transform, templates);
        transport.transportFacilityLabScrollView = Add<UIScrollView>("LabScrollView", transport.contentList[2].transform);
        transport.transportFacilityLabScrollPanel = transport.transportFacilityLabScrollView.gameObject.AddComponent<UIPanel>();
        transport.transportFacilityLabGrid = Add<UIGrid>("Grid", transport.transportFacilityLabScrollView.transform);
        transport.transportFacilityLabGridItemPrefab = Fill(Add<TransportFacilityGridItem>("TransportFacilityGridItem", transport.transform));
        transport.alertObj = Obj("alertObj", transport.contentList[0].transform);
        Fill(transport);
        var scrollBar = Fill(Add<EndlessScrollBar>("EndlessScrollBar", transport.contentList[0].transform));
        scrollBar.gridGo = transport.transportMngScrollView.GetComponentInChildren<UIReuseGrid>(true).gameObject;
        scrollBar.foregroundSprite.SetDimensions(20, 1234);

        // 알림
        notice.uiManager = ui;
        notice.noticeScrollView = ReuseList<NoticeGridItem>("NoticeScrollView", notice.transform, templates);

        // 출석 보상
        Fill(attendance);
        for (int i = 0; i < 20; i++)
        {
            var btn = Fill(Add<RewardBtn>("Day" + (i + 1), attendance.transform));
            btn.dayIdx = i;
        }

        // 창고
        warehouse.uiManager = ui;
        warehouse.warehouseScrollView = ReuseList<WarehouseGridItem>("WarehouseScrollView", warehouse.transform, templates);
        Fill(warehouse);

        // 설정
        setting.uiManager = ui;
        setting.gpgsMng = gpgs;
        Fill(setting);
        setting.couponPanel.SetActive(false);
        setting.uiInputLbl.transform.SetParent(setting.couponPanel.transform);
        Add<RestAllGameDatas>("ResetButton", setting.transform);

        // 세계지도
        Set(worldMap, gm, ui, 3);
        worldMap.assignTransportPanelObj = assign;
        worldMap.transportIconParentObj = gm.transportIconParentObj;
        var map = Obj("Map", worldMap.contentList[0].transform).transform;
        worldMap.startCountry = MapIcon("StartCountry", map, worldMap, Enums.COUNTRY_TYPE.KOREA, new Vector3(0, 0, 0));
        worldMap.startCountry.isStartCountry = true;
        worldMap.mapIconList = new List<MapIcon>();
        worldMap.mapLinesList = new List<GameObject>();
        for (int i = 0; i < 20; i++)
        {
            var icon = MapIcon("MapIcon" + i, map, worldMap, (Enums.COUNTRY_TYPE)i, new Vector3(100 + i * 20, i % 5 * 30, 0));
            worldMap.mapIconList.Add(icon);
            worldMap.mapLinesList.Add(Obj("MapLine" + i, map, false));
        }
        worldMap.countryNeedsScrollView = ReuseList<CountryNeedsGridItem>("CountryNeedsScrollView", worldMap.contentList[1].transform, templates);
        var worldNeeds = Add<UIScrollView>("WorldNeedsScrollView", worldMap.contentList[2].transform);
        worldMap.worldNeedsScrollView = worldNeeds;
        worldMap.worldNeedsScrollPanel = worldNeeds.gameObject.AddComponent<UIPanel>();
        worldMap.worldNeedsGrid = Add<UIGrid>("Grid", worldNeeds.transform);
        worldMap.worldNeedsGridItemPrefab = Fill(Add<WorldNeedsGridItem>("WorldNeedsGridItem", worldMap.transform));
        var productNeeds = Add<UIScrollView>("ProductCountryNeedsScrollView", worldMap.contentList[2].transform);
        worldMap.productCountryNeedsScrollView = productNeeds;
        worldMap.productCountryNeedsScrollPanel = productNeeds.gameObject.AddComponent<UIPanel>();
        worldMap.productCountryNeedsGrid = Add<UIGrid>("Grid", productNeeds.transform);
        worldMap.productCountryNeedsGridItemPrefab = Fill(Add<ProductCountryNeedsGridItem>("ProductCountryNeedsGridItem", worldMap.transform));
        FillUnder(worldMap, worldMap.contentList[0].transform);

        // 운송기기 배치
        Set(assign, gm, ui, 2);
        assign.worldMapObj = worldMap.gameObject;
        assign.tap0_SubMnuList = Tabs(assign.contentList[0].transform, 5, "SubMenu");
        assign.tap1_SubMnuList = Tabs(assign.contentList[1].transform, 5, "SubMenu");
        assign.transportAssignedScrollView = ReuseList<TransportAssignedGridItem>("AssignedScrollView", assign.contentList[0].transform, templates);
        assign.transportAssignScrollView = ReuseList<TransportAssignGridItem>("AssignScrollView", assign.contentList[1].transform, templates);
        Fill(assign);

        // 레일 정보
        factoryInfo.uiManager = ui;
        factoryInfo.tapList = Tabs(factoryInfo.transform, 3);
        factoryInfo.contentList = Contents(factoryInfo.transform, 3);
        factoryInfo.productScrollView = ReuseList<ProductGridItem>("ProductScrollView", factoryInfo.contentList[1].transform, templates);
        factoryInfo.albaScrollView = ReuseList<AlbaMngGridItem>("AlbaScrollView", factoryInfo.contentList[2].transform, templates);

        // 튜토리얼 (49단계)
        tutorial.uiManager = ui;
        Fill(tutorial);
        tutorial.skipAlertObj.SetActive(false);
        tutorial.tutorialList = Enumerable.Range(0, 49).Select(i => Obj("Step" + i, tutorial.tutorialsObj.transform, false)).ToList();

        PlayerLoop.LoadScene(new[] { stat.gameObject, root });
    }

    static T Panel<T>(string name, Transform parent) where T : Component
    {
        return Add<T>(name, parent, false);
    }

    // The panel's own object, managers and tabs.
    static void Set(Component panel, GameManager gm, UIManager ui, int tabs)
    {
        Type t = panel.GetType();
        t.GetField("gameManager")?.SetValue(panel, gm);
        t.GetField("uiManager")?.SetValue(panel, ui);
        t.GetField("panelObj")?.SetValue(panel, panel.gameObject);
        t.GetField("tapList").SetValue(panel, Tabs(panel.transform, tabs));
        t.GetField("contentList").SetValue(panel, Contents(panel.transform, tabs));
    }

    // Fill, with the blank widgets placed under one content (the tab they belong to).
    static void FillUnder(Component comp, Transform content)
    {
        Fill(comp);
        foreach (Transform child in comp.transform.Cast<Transform>().ToList())
            if (!child.name.StartsWith("Content") && !child.name.StartsWith("Tab") && child.GetComponent<MonoBehaviour>() is UIWidget)
                child.SetParent(content);
    }

    static T Rail<T>(string name, Factory factory, Enums.FACTORY_TYPE type) where T : Rail
    {
        var rail = Add<T>(name, factory.transform);
        rail.factory = factory;
        rail.factoryType = type;
        rail.ingredientStackDisInterval = 10f;
        Fill(rail);
        rail.sirenAnim.enabled = false;
        return rail;
    }

    static MapIcon MapIcon(string name, Transform parent, WorldMap worldMap, Enums.COUNTRY_TYPE type, Vector3 pos)
    {
        var icon = Add<MapIcon>(name, parent);
        icon.worldMapObj = worldMap;
        icon.countryType = type;
        Fill(icon);
        icon.markerPos.localPosition = pos;
        icon.alertIconObj.SetActive(false);
        return icon;
    }
}
