/*
 * Drives a settings popup: on enable it shows the app version, registers itself as the active
 * popup and syncs the music and sound toggle objects with the flags in DataManager's gameData. The
 * mute and unmute handlers flip those flags, mute the matching AudioSource on UIManager, then
 * re-run the check so the shown toggle matches the new state. The link handlers play the button
 * sound, then open an external page or call GPGSMng. Coupon entry compares the typed text against
 * a fixed list, grants gold or gems once per coupon using an ES2 key as the used marker, reports
 * through alerts and analytics, and then saves the game.
 */
using UnityEngine;
using SA.Analytics.Google;
using ES2Types;


public class SettingPanel : MonoBehaviour {

    /// <summary>
    /// Sub-panel that GoCoupon shows and HideCoupon hides; SetCoupon does not close it.
    /// </summary>
    public GameObject couponPanel;
    /// <summary>
    /// Text entry whose current value SetCoupon matches against the coupon list.
    /// </summary>
    public UIInput uiInputLbl;
    
    public GPGSMng gpgsMng;
    public UIManager uiManager;

    /// <summary>
    /// bgmOFF and bgmON form a pair: after CheckBGM exactly one of them is active.
    /// </summary>
    public GameObject bgmOFF;
    public GameObject bgmON;

    /// <summary>
    /// Same pairing for sound effects, kept by CheckSnd.
    /// </summary>
    public GameObject sndOFF;
    public GameObject sndON;

    public UILabel verLbl;

    /// <summary>
    /// Runs on every activation, so the toggles reflect flags that changed while the panel was
    /// hidden.
    /// </summary>
    void OnEnable()
    {
        verLbl.text = Application.version;
        uiManager.activatedPopUp = this.gameObject;
        CheckBGM();
        CheckSnd();
    }

    /// <summary>
    /// Hands the active-popup slot back to prevPopUp, which this class never sets itself; UIManager
    /// must hold the right value before this runs.
    /// </summary>
    public void ClosePanel()
    {
        uiManager.BtnPlaySound();
        uiManager.activatedPopUp = uiManager.prevPopUp;
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// When isBGM is true the OFF object is shown and ON hidden; when false the reverse. Only the
    /// visible objects change, not the flag or the audio.
    /// </summary>
    public void CheckBGM()
    {
        if (DataManager.Instance.gameData.isBGM)
        {
            bgmOFF.SetActive(true);
            bgmON.SetActive(false);
        }
        else
        {
            bgmOFF.SetActive(false);
            bgmON.SetActive(true);
        }
    }
    /// <summary>
    /// Same mapping as CheckBGM, driven by isSnd.
    /// </summary>
    public void CheckSnd()
    {
        if (DataManager.Instance.gameData.isSnd)
        {
            sndOFF.SetActive(true);
            sndON.SetActive(false);
        }
        else
        {
            sndOFF.SetActive(false);
            sndON.SetActive(true);
        }
    }

    /// <summary>
    /// The button sound plays before the flag and mute change. Only the in-memory flag is updated
    /// here; none of the mute handlers calls SaveMyGame.
    /// </summary>
    public void MuteBGM()
    {
        uiManager.BtnPlaySound();
        DataManager.Instance.gameData.isBGM = false;
        uiManager.BGMaudioSource.mute = true;
        CheckBGM();
    }

    public void UnMuteBGM()
    {
        uiManager.BtnPlaySound();
        DataManager.Instance.gameData.isBGM = true;
        uiManager.BGMaudioSource.mute = false;
        CheckBGM();
    }

    /// <summary>
    /// BtnPlaySound is called before uiAudioSource is muted.
    /// </summary>
    public void MuteSnd()
    {
        uiManager.BtnPlaySound();
        DataManager.Instance.gameData.isSnd = false;
        uiManager.uiAudioSource.mute = true;
        CheckSnd();
    }

    /// <summary>
    /// Unlike the other handlers, this one does not call BtnPlaySound.
    /// </summary>
    public void UnMuteSnd()
    {
        DataManager.Instance.gameData.isSnd = true;
        uiManager.uiAudioSource.mute = false;
        CheckSnd();
    }

    //==========================
    // 페이스북 바로가기
    //==========================
    public void GoFacebook()
    {
        // Each link handler plays the click sound first, then leaves the app through
        // Application.OpenURL.
        uiManager.BtnPlaySound();
        Application.OpenURL("http://www.facebook.com/samplestudiopage/");

    }

    //==========================
    // 네이버 카페 바로가기
    //==========================
    public void GoCafe()
    {
        uiManager.BtnPlaySound();
        Application.OpenURL("http://cafe.naver.com/samplestudiocafe");
    }

    //==========================
    // 홈페이지 바로가기
    //==========================
    public void GoElveza()
    {
        uiManager.BtnPlaySound();
        Application.OpenURL("http://samplestudio.example");
    }

    //==========================
    // 구글 플레이 바로가기
    //==========================
    public void GoRate()
    {
        uiManager.BtnPlaySound();
        // The market: URI scheme opens a store listing for the package id rather than a web page.
        Application.OpenURL("market://details?id=APP_PACKAGE_ID");
    }

    //==========================
    // 리더보드 바로가기
    //==========================
    public void GoLeaderboard()
    {
        uiManager.BtnPlaySound();
        // The leaderboard and achievement handlers pass straight to GPGSMng.
        gpgsMng.saveAndShowLeaderboard();
    }

    //==========================
    // 도전과제 바로가기
    //==========================
    public void GoAchievement()
    {
        uiManager.BtnPlaySound();
        gpgsMng.ShowAchievement();
    }

    public void GoCoupon()
    {
        uiManager.BtnPlaySound();
        couponPanel.SetActive(true);
    }

    public void HideCoupon()
    {
        uiManager.BtnPlaySound();
        couponPanel.SetActive(false);
    }

    /// <summary>
    /// Redeems at most one coupon per call, walking an else-if chain in list order. The first exact
    /// match wins and checks its own ES2 key. If the key is absent, the branch adds the reward,
    /// writes the key, shows a success alert and sends an analytics event. If the key is present,
    /// it only shows the already-used alert. After every outcome the game is saved.
    /// </summary>
    public void SetCoupon()
    {
        string coupon_1 = "COUPON_CODE_1";
        string coupon_2 = "COUPON_CODE_2";
        string coupon_3 = "COUPON_CODE_3";
        string coupon_4 = "COUPON_CODE_4";
        string coupon_5 = "COUPON_CODE_5";
        string coupon_6 = "COUPON_CODE_6";
        string coupon_7 = "COUPON_CODE_7";
        string coupon_8 = "COUPON_CODE_8";
        string coupon_9 = "COUPON_CODE_9";
        string coupon_10 = "COUPON_CODE_10";
        string coupon_11 = "COUPON_CODE_11";
        string coupon_12 = "COUPON_CODE_12";

        // String == is an exact, case-sensitive comparison, so extra spaces or a different letter
        // case fall through to the no-match branch.
        if (coupon_1 == uiInputLbl.value)
        {
            // Only the key's existence marks the coupon as used; the stored bool value is never
            // read back.
            if (!ES2.Exists("type1"))
            {
                DataManager.Instance.gameData.gold += 50000;
                DataManager.Instance.gameData.gem += 500;
                // The marker is written straight after the in-memory reward is added, ahead of
                // SaveMyGame at the end of the method.
                ES2.Save<bool>(true, "type1");
                uiManager.ShowAlert("50000코인, 500보석이 지급되었습니다.");
                // Analytics event with category "Coupon" and the same key as its action, sent only
                // on a first redemption.
                Manager.Client.SendEventHit("Coupon", "type1");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_2 == uiInputLbl.value)
        {
            // Example: the first entry of coupon_2 adds 10000 gold and writes "type2". A second
            // entry finds "type2", shows the already-used alert and leaves gold unchanged.
            if (!ES2.Exists("type2"))
            {
                DataManager.Instance.gameData.gold += 10000;
                ES2.Save<bool>(true, "type2");
                uiManager.ShowAlert("10000코인이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type2");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_3 == uiInputLbl.value)
        {
            if (!ES2.Exists("type3"))
            {
                DataManager.Instance.gameData.gem += 100;
                ES2.Save<bool>(true, "type3");
                uiManager.ShowAlert("100보석이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type3");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_4 == uiInputLbl.value)
        {
            if (!ES2.Exists("type4"))
            {
                DataManager.Instance.gameData.gold += 50000;
                ES2.Save<bool>(true, "type4");
                uiManager.ShowAlert("50000코인이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type4");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_5 == uiInputLbl.value)
        {
            if (!ES2.Exists("type5"))
            {
                DataManager.Instance.gameData.gem += 500;
                ES2.Save<bool>(true, "type5");
                uiManager.ShowAlert("500보석이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type5");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_6 == uiInputLbl.value)
        {
            if (!ES2.Exists("type6"))
            {
                DataManager.Instance.gameData.gold += 100000;
                ES2.Save<bool>(true, "type6");
                uiManager.ShowAlert("100000코인이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type6");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_7 == uiInputLbl.value)
        {
            if (!ES2.Exists("type7"))
            {
                DataManager.Instance.gameData.gem += 1000;
                ES2.Save<bool>(true, "type7");
                uiManager.ShowAlert("1000보석이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type7");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_8 == uiInputLbl.value)
        {
            if (!ES2.Exists("type8"))
            {
                // The largest branches add gold and gems together in a single redemption, here
                // 1000000 gold and 10000 gems.
                DataManager.Instance.gameData.gold += 1000000;
                DataManager.Instance.gameData.gem += 10000;
                ES2.Save<bool>(true, "type8");
                uiManager.ShowAlert("100만 코인, 1만 보석이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type8");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_9 == uiInputLbl.value)
        {
            if (!ES2.Exists("type9"))
            {
                DataManager.Instance.gameData.gold += 5000000;
                DataManager.Instance.gameData.gem += 50000;
                ES2.Save<bool>(true, "type9");
                uiManager.ShowAlert("500만 코인, 5만 보석이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type9");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_10 == uiInputLbl.value)
        {
            if (!ES2.Exists("type10"))
            {
                DataManager.Instance.gameData.gold += 10000000;
                DataManager.Instance.gameData.gem += 100000;
                ES2.Save<bool>(true, "type10");
                uiManager.ShowAlert("1000만 코인, 10만 보석이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type10");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_11 == uiInputLbl.value)
        {
            if (!ES2.Exists("type11"))
            {
                DataManager.Instance.gameData.gold += 2000;
                ES2.Save<bool>(true, "type11");
                uiManager.ShowAlert("2000코인이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type11");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else if (coupon_12 == uiInputLbl.value)
        {
            if (!ES2.Exists("type12"))
            {
                DataManager.Instance.gameData.gold += 1000;
                ES2.Save<bool>(true, "type12");
                uiManager.ShowAlert("1000코인이 지급되었습니다.");
                Manager.Client.SendEventHit("Coupon", "type12");
            }
            else
            {
                uiManager.ShowAlert("이미 사용된 쿠폰입니다.");
            }
        }
        else
        {
            uiManager.ShowAlert("일치하는 쿠폰이 없습니다. 다시 입력해주세요.");
        }
        // Runs on every path, so rejected or repeated coupons also trigger a save.
        uiManager.gameManager.SaveMyGame();
    }
}
