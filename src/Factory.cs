/*
 * A factory component holding its saved FactoryData; Init initializes the make rail, then the pack
 * rail.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Factory : MonoBehaviour {

    public FactoryData data;

    public GameManager gameManager;
    public UIManager uiManager;
    public MakeRail makeRail;
    public PackRail packRail;

    public void Init() {
        makeRail.Init();
        packRail.Init();
    }
}
