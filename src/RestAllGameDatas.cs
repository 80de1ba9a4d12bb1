/*
 * Button handler that has DataManager erase all game data, then logs the click.
 */
using UnityEngine;

public class RestAllGameDatas : MonoBehaviour
{

    public void RemoveAllGameData()
    {
        DataManager.Instance.RemoveAllGameData();
        Debug.Log("Clicked Reset");
    }
}
