/*
 * Shows one country's status on the world map. While the icon is enabled, a coroutine reads that
 * country's entry in the shared country data list every frame. It sets the alert object, sprite
 * and colour from recovery flags and contract state. Selecting the icon plays a sound, activates
 * the icon and hands that country's data to the world map. It also clears the map's grid when one
 * exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class MapIcon : MonoBehaviour {
    public GameObject alertIconObj;

    public bool isStartCountry;

    public WorldMap worldMapObj;

    public Enums.COUNTRY_TYPE countryType;

    public int countryIndex;

    public UISprite iconSprite;

    public UILabel countryNameLbl;

    public Transform markerPos;

    private void OnEnable() {
        // The start country never runs the status loop, so its countryIndex is not set here and
        // its sprite keeps the values set elsewhere.
        if (!isStartCountry) {
            // The enum's numeric value is used directly as an index, so COUNTRY_TYPE order must
            // match countryDataList order.
            countryIndex = Convert.ToInt32(countryType);
            StartCoroutine(InitCoroutine());
        }
    }

    public IEnumerator InitCoroutine() {
        yield return null;
        // The checks run in priority order: politics, then disease, then disaster. Only the first
        // flag that is set is shown, and a contract colour appears only when none is set.
        while (true) {
            yield return null;
            if (DataManager.Instance.countryDataList[countryIndex].isRecoveringPolitic) {
                alertIconObj.SetActive(true);
                iconSprite.spriteName = "icnPolitics_outline";
                iconSprite.color = Color.red;
                yield return null;
            } else if (DataManager.Instance.countryDataList[countryIndex].isRecoveringDisease) {
                alertIconObj.SetActive(true);
                iconSprite.spriteName = "icnDisease_outline";
                iconSprite.color = Color.red;
                yield return null;
            } else if (DataManager.Instance.countryDataList[countryIndex].isRecoveringDisaster) {
                alertIconObj.SetActive(true);
                iconSprite.spriteName = "icnDisaster_outline";
                iconSprite.color = Color.red;
                yield return null;
            } else {
                alertIconObj.SetActive(false);
                iconSprite.spriteName = "icnMap_outline";
                // A contracted KOREA shows green and any other contracted country shows red. An
                // uncontracted country shows yellow.
                if (DataManager.Instance.countryDataList[countryIndex].contractState == (int)ContractState.CONTRACTED) {
                    if (countryType == Enums.COUNTRY_TYPE.KOREA) {
                        iconSprite.color = Color.green;
                    } else {
                        iconSprite.color = Color.red;
                    }
                } else {
                    iconSprite.color = Color.yellow;
                }
                yield return null;
            }
        }

    }

    public void SelectCountry() {
        worldMapObj.uiManager.BtnPlaySound();
        ActiveIcon();
        // The index is taken from countryType again here rather than from countryIndex, so
        // selection also works for an icon whose OnEnable skipped setting it.
        int countryNum = Convert.ToInt32(countryType);
        worldMapObj.countryData = DataManager.Instance.countryDataList[countryNum];
        if (worldMapObj.Grid != null)
            worldMapObj.EV_RemoveAll();
    }

    public void ResetIcon() {
        iconSprite.transform.localPosition = new Vector3(0, 7f, 0);
    }
}
