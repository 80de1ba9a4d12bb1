/*
 * Manages a two-tab popup that lists bought transport vehicles in a reusable scroll grid: tab 0
 * shows vehicles assigned to the current countryData and productNeedsData, and tab 1 shows
 * unassigned ones. swapTap picks a tab, binds grid to that tab's scroll view through InitTap0 or
 * InitTap1, and fills it. The ShowType methods then refill the same grid filtered by transport
 * type, so grid must already be bound before any of them or EV_Remove runs. Every fill clears the
 * grid, sorts DataManager's shared bought list in place by index, and adds the matching entries
 * with consecutive display indices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssignTransport : MonoBehaviour
{
	/// <summary>
	/// Tab currently shown, 0 or 1, set only by swapTap.
	/// </summary>
	public int tapIdx;
	/// <summary>
	/// Sub-menu buttons for tab 0 and tab 1. Element 0 selects the unfiltered list and elements 1
	/// to 4 the per-type filters, matching the indices the ShowType methods highlight.
	/// </summary>
	public List<UISprite> tap0_SubMnuList;
	public List<UISprite> tap1_SubMnuList;
	/// <summary>
	/// Shown by the alert coroutines when the matching tab has no vehicle to list.
	/// </summary>
	public GameObject alertObj0;
	public GameObject alertObj1;
	public GameManager gameManager;
	public UIManager uiManager;
	public GameObject worldMapObj;
	public GameObject panelObj;

	[Header("탭 메뉴")]
	public List<UISprite> tapList;
	public List<GameObject> contentList;

	[Header("스크롤 리스트 동적 이동 보정치")]
	public float trsportScrollViewFactor;

	[Header("배치된 운송기기 오브젝트")]
	public UIReuseScrollView transportAssignedScrollView;
	[Header("운송기기배치 오브젝트")]
	public UIReuseScrollView transportAssignScrollView;


	/// <summary>
	/// Country and product that the assigned tab filters against; both must be set before tab 0 is
	/// filled.
	/// </summary>
	public CountryData countryData;
	public ProductNeedsData productNeedsData;

	[Header("무한스크롤")]
	private UIReuseGrid grid;
	/// <summary>
	/// Grid of whichever scroll view was last bound by InitTap0 or InitTap1; it is null until one
	/// of them runs.
	/// </summary>
	public UIReuseGrid Grid
	{
		get { return grid; }
	}

	/// <summary>
	/// Opening the popup always starts on the first tab and registers it as the active popup.
	/// </summary>
	private void OnEnable()
	{
		swapTap(tapList[0]);
		uiManager.activatedPopUp = gameObject;
	}

	/// <summary>
	/// tapSprite must be in tapList, otherwise IndexOf gives -1 and the indexer throws. contentList
	/// is indexed in parallel with tapList, and every content is hidden first so only the chosen
	/// one stays active.
	/// </summary>
	public void swapTap(UISprite tapSprite)
	{
		uiManager.BtnPlaySound();

		for (int i = 0; i < tapList.Count; i++)
		{
			contentList[i].SetActive(false);
			tapList[i].spriteName = "tapOff";
		}
		int idx = tapList.IndexOf(tapSprite);
		tapList[idx].spriteName = "tapOn";
		// Stops the previous tab's alert coroutine before the new fill may start another.
		StopAllCoroutines();
		contentList[idx].SetActive(true);

		switch (idx)
		{
			case 0:
				tapIdx = 0;
				uiManager.TapTutorialUI();
				// Tab 0 is only bound and filled when the country is contracted; otherwise grid
				// keeps its previous binding.
				if (countryData.contractState == (int)ContractState.CONTRACTED)
				{
					InitTap0();
				}
				break;
			case 1:
				tapIdx = 1;
				uiManager.TapTutorialUI();
				InitTap1();
				break;
			default:
				break;
		}

	}

	/// <summary>
	/// Gives tapSprite the selected sprite and every other button the unselected one; a sprite not
	/// in the list leaves no button selected.
	/// </summary>
	public void SwapSubTapMnuBG(List<UISprite> subMnuList, UISprite tapSprite)
	{
		uiManager.BtnPlaySound();

		int idx = subMnuList.IndexOf(tapSprite);

		for (int i = 0; i < subMnuList.Count; i++)
		{
			if (i == idx)
			{
				subMnuList[i].spriteName = "simplyBtnG";
			}
			else
			{
				subMnuList[i].spriteName = "simplyBtnY";
			}
		}
	}

	public void InitTap0()
	{
		grid = transportAssignedScrollView.GetComponentInChildren<UIReuseGrid>();
		InitAssignedTransportScrollView();
	}

	public void InitTap1()
	{
		grid = transportAssignScrollView.GetComponentInChildren<UIReuseGrid>();
		InitTransportScrollView();
	}

	/// <summary>
	/// Sets alertObj0 every frame from the count passed at start, so it reflects the list as it was
	/// built until StopAllCoroutines ends it.
	/// </summary>
	IEnumerator AlertObj0Coroutine(int transportCount)
	{
		while (true)
		{
			if (transportCount == 0)
			{
				alertObj0.SetActive(true);
			}
			else
			{
				alertObj0.SetActive(false);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same as AlertObj0Coroutine, for the unassigned tab's alert.
	/// </summary>
	IEnumerator AlertObj1Coroutine(int transportCount)
	{
		while (true)
		{
			if (transportCount == 0)
			{
				alertObj1.SetActive(true);
			}
			else
			{
				alertObj1.SetActive(false);
			}
			yield return null;
		}
	}


	/// <summary>
	/// Fills tab 0 with every assigned vehicle for this country and product, with no type filter.
	/// </summary>
	public void InitAssignedTransportScrollView()
	{
		EV_RemoveAll();
		SwapSubTapMnuBG(tap0_SubMnuList, tap0_SubMnuList[0]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		// List.Sort reorders DataManager's list itself, not a copy.
		transportList.Sort(SortIndexAssignedTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			// A vehicle qualifies only if it is assigned, has a real type, has durability above
			// zero, and is assigned to this country's index and this product's index.
			if (cell.isAssinged && cell.transportType != Enums.TRANSPORT_TYPE.NONE
				&& countryData.index == cell.assignedCountryData.index
				&& cell.durability > 0
				&& productNeedsData.productDataIndex == cell.assignedProductData.index)
			{
				// Index is the position among shown cells: three matches at sorted positions 1, 4
				// and 6 get Index 0, 1 and 2, while BoughtTransportIndex keeps 1, 4 and 6.
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		// index now equals the number of cells added, so zero turns the empty alert on.
		StartCoroutine(AlertObj0Coroutine(index));
		grid.UpdateAllCellData();
	}

	/// <summary>
	/// Same filter as InitAssignedTransportScrollView restricted to TYPE_1, highlighting sub-menu
	/// 1; no alert coroutine is started here.
	/// </summary>
	public void ShowType1_assigned()
	{
		StopAllCoroutines();
		EV_RemoveAll();
		SwapSubTapMnuBG(tap0_SubMnuList, tap0_SubMnuList[1]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexAssignedTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (cell.isAssinged && cell.transportType != Enums.TRANSPORT_TYPE.NONE
				&& countryData.index == cell.assignedCountryData.index
				&& cell.durability > 0
				&& productNeedsData.productDataIndex == cell.assignedProductData.index
				&& cell.transportType == Enums.TRANSPORT_TYPE.TYPE_1)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		grid.UpdateAllCellData();
	}

	/// <summary>
	/// Assigned vehicles of type DRONE only, highlighting sub-menu 2.
	/// </summary>
	public void ShowType2_assigned()
	{
		StopAllCoroutines();
		EV_RemoveAll();
		SwapSubTapMnuBG(tap0_SubMnuList, tap0_SubMnuList[2]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexAssignedTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (cell.isAssinged && cell.transportType != Enums.TRANSPORT_TYPE.NONE
				&& countryData.index == cell.assignedCountryData.index
				&& cell.durability > 0
				&& productNeedsData.productDataIndex == cell.assignedProductData.index
				&& cell.transportType == Enums.TRANSPORT_TYPE.DRONE)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		grid.UpdateAllCellData();
	}
	/// <summary>
	/// Assigned vehicles of type AIRPLANE only, highlighting sub-menu 3.
	/// </summary>
	public void ShowType3_assigned()
	{
		StopAllCoroutines();
		EV_RemoveAll();
		SwapSubTapMnuBG(tap0_SubMnuList, tap0_SubMnuList[3]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexAssignedTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (cell.isAssinged && cell.transportType != Enums.TRANSPORT_TYPE.NONE
				&& countryData.index == cell.assignedCountryData.index
				&& cell.durability > 0
				&& productNeedsData.productDataIndex == cell.assignedProductData.index
				&& cell.transportType == Enums.TRANSPORT_TYPE.AIRPLANE)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		grid.UpdateAllCellData();
	}
	/// <summary>
	/// Assigned vehicles of type ROCKET only, highlighting sub-menu 4.
	/// </summary>
	public void ShowType4_assigned()
	{
		StopAllCoroutines();
		EV_RemoveAll();
		SwapSubTapMnuBG(tap0_SubMnuList, tap0_SubMnuList[4]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexAssignedTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (cell.isAssinged && cell.transportType != Enums.TRANSPORT_TYPE.NONE
				&& countryData.index == cell.assignedCountryData.index
				&& cell.durability > 0
				&& productNeedsData.productDataIndex == cell.assignedProductData.index
				&& cell.transportType == Enums.TRANSPORT_TYPE.ROCKET)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		grid.UpdateAllCellData();
	}

	/// <summary>
	/// Orders vehicles ascending by index.
	/// </summary>
	public int SortIndexAssignedTransportGridItem(TransportData a, TransportData b)
	{
		return a.index.CompareTo(b.index);
	}

	/// <summary>
	/// Fills tab 1 with vehicles that are unassigned, have durability above zero and a real type,
	/// regardless of country or product.
	/// </summary>
	public void InitTransportScrollView()
	{
		EV_RemoveAll();
		SwapSubTapMnuBG(tap1_SubMnuList, tap1_SubMnuList[0]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (!cell.isAssinged && cell.durability > 0 && cell.transportType != Enums.TRANSPORT_TYPE.NONE)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		StartCoroutine(AlertObj1Coroutine(index));
		grid.UpdateAllCellData();
	}

	/// <summary>
	/// Unassigned vehicles of type TYPE_1 only, highlighting sub-menu 1.
	/// </summary>
	public void ShowType1_unassigned()
	{
		StopAllCoroutines();
		EV_RemoveAll();
		SwapSubTapMnuBG(tap1_SubMnuList, tap1_SubMnuList[1]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (!cell.isAssinged && cell.durability > 0 && cell.transportType != Enums.TRANSPORT_TYPE.NONE
				&& cell.transportType == Enums.TRANSPORT_TYPE.TYPE_1)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		grid.UpdateAllCellData();
	}

	/// <summary>
	/// Unassigned vehicles of type DRONE only, highlighting sub-menu 2.
	/// </summary>
	public void ShowType2_unassigned()
	{
		StopAllCoroutines();
		EV_RemoveAll();
		SwapSubTapMnuBG(tap1_SubMnuList, tap1_SubMnuList[2]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (!cell.isAssinged && cell.durability > 0 && cell.transportType != Enums.TRANSPORT_TYPE.NONE
				&& cell.transportType == Enums.TRANSPORT_TYPE.DRONE)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		grid.UpdateAllCellData();
	}

	/// <summary>
	/// Unassigned vehicles of type AIRPLANE only, highlighting sub-menu 3.
	/// </summary>
	public void ShowType3_unassigned()
	{
		StopAllCoroutines();
		EV_RemoveAll();
		SwapSubTapMnuBG(tap1_SubMnuList, tap1_SubMnuList[3]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (!cell.isAssinged && cell.durability > 0 && cell.transportType != Enums.TRANSPORT_TYPE.NONE
				&& cell.transportType == Enums.TRANSPORT_TYPE.AIRPLANE)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		grid.UpdateAllCellData();
	}

	/// <summary>
	/// Unassigned vehicles of type ROCKET only, highlighting sub-menu 4.
	/// </summary>
	public void ShowType4_unassigned()
	{
		StopAllCoroutines();
		EV_RemoveAll();
		SwapSubTapMnuBG(tap1_SubMnuList, tap1_SubMnuList[4]);

		int index = 0;
		List<TransportData> transportList = DataManager.Instance.transportBoughtDataList;
		transportList.Sort(SortIndexTransportGridItem);

		for (int i = 0; i < transportList.Count; i++)
		{
			TransportData cell = transportList[i];
			if (!cell.isAssinged && cell.durability > 0 && cell.transportType != Enums.TRANSPORT_TYPE.NONE 
				&& cell.transportType == Enums.TRANSPORT_TYPE.ROCKET)
			{
				cell.Index = index;
				cell.BoughtTransportIndex = DataManager.Instance.transportBoughtDataList.FindIndex(item => item == cell);
				grid.AddItem(cell, false);
				index++;
			}
		}
		grid.UpdateAllCellData();
	}

	public int SortIndexTransportGridItem(TransportData a, TransportData b)
	{
		return a.index.CompareTo(b.index);
	}

	/// <summary>
	/// Hands the active popup back to the world map and refreshes its transport icons before hiding
	/// the panel.
	/// </summary>
	public void ClosePanel()
	{
		uiManager.TapTutorialUI();
		uiManager.BtnPlaySound();
		uiManager.activatedPopUp = worldMapObj;
		worldMapObj.GetComponent<WorldMap>().ShowTransportIcon();
		panelObj.SetActive(false);
	}


	/// <summary>
	/// idx is a grid cell position, the Index assigned during filling; the remaining cells are
	/// refreshed afterwards.
	/// </summary>
	public void EV_Remove(int idx)
	{
		grid.RemoveItem(grid.GetCellData(idx), true);
		grid.UpdateAllCellData();
	}

	/// <summary>
	/// Every fill calls this first so cells from an earlier list do not accumulate in the grid.
	/// </summary>
	public void EV_RemoveAll()
	{
		grid.ClearItem(true);
	}
}
