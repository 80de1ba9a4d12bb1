/*
 * Closes an alert panel: it finds UIManager by object name, plays the click sound, advances the
 * tutorial tap and destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class NewAlertPanel : MonoBehaviour {
    public UILabel newAlertDetailLbl;

    public void CloseNewAlert() {
        UIManager uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        uiManager.uiAudioSource.PlayOneShot(uiManager.uiClickSnd, 0.5f);
        uiManager.TapTutorialUI();
        Destroy(this.gameObject);
    }
}
