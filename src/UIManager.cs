using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 메인 UI 관리
/// 하단 메뉴 탭, 팝업, 알림창, 사운드, 재화 표시
/// </summary>
public class UIManager : MonoBehaviour
{
    public GameManager gameManager;
    public TutorialPanel tutorialPanel;
    public FactoryInfo factoryInfo;
    public GameObject noticePanel;

    [Header("메뉴 탭")]
    public List<UISprite> tapList;          // [0] 홈
    public List<GameObject> contentList;    // [4] 운송
    public List<GameObject> allPanelList;   // [4] 출석, [5] 창고, [7] 세계지도, [8] 운송배치

    public GameObject activatedPopUp;
    public GameObject prevPopUp;

    [Header("사운드")]
    public AudioSource uiAudioSource;
    public AudioSource BGMaudioSource;
    public AudioClip uiClickSnd;
    public AudioClip notiSnd;

    [Header("재화")]
    public UILabel goldLbl;
    public UILabel gemLbl;
    public UILabel ingredientLbl;

    [Header("알림창")]
    public GameObject alertObj;
    public UILabel alertLbl;
    public NewAlertPanel newAlertPanelPrefab;
    public GameObject popUpParentObj;
    public GameObject saveResultAlert;
    public GameObject reviewPanel;
    public GameObject loanPreAlertObj;
    public GameObject gameOverAlertObj;
    public UILabel gameOverAlertLbl;
    public GameObject assistantLoanPanel;

    [Header("레일 이동")]
    public Transform railViewTrans;
    public float packRailPosX = -720f;
    public float railMoveTime = 0.3f;

    public void Init()
    {
        StartCoroutine(InitCoroutine());
    }

    IEnumerator InitCoroutine()
    {
        while (true)
        {
            goldLbl.text = string.Format("{0:n0}", DataManager.Instance.gameData.gold);
            gemLbl.text = string.Format("{0:n0}", DataManager.Instance.gameData.gem);
            ingredientLbl.text = string.Format("{0:n0}", DataManager.Instance.gameData.ingredient);
            yield return null;
        }
    }

    /// <summary>
    /// 메뉴 탭 바꾸기, tapList[0]은 홈
    /// </summary>
    public void swapTap(UISprite tapSprite)
    {
        int tapIndex = tapList.IndexOf(tapSprite);
        for (int i = 0; i < tapList.Count; i++)
        {
            tapList[i].spriteName = "tapOff";
            if (i != tapIndex && contentList[i].activeSelf)
                contentList[i].SetActive(false);
        }
        tapList[tapIndex].spriteName = "tapOn";
        contentList[tapIndex].SetActive(true);
        if (tapIndex == 0)
            activatedPopUp = null;
    }

    public void BtnPlaySound()
    {
        uiAudioSource.PlayOneShot(uiClickSnd, 0.5f);
    }

    public void PlayNotiSnd()
    {
        uiAudioSource.PlayOneShot(notiSnd, 0.5f);
    }

    // 버튼을 눌렀을 때 크기 연출과 사운드
    public void BtnClickMotionSound(GameObject obj, float scale)
    {
        BtnPlaySound();
        Sequence seq = DOTween.Sequence();
        seq.Append(obj.transform.DOScale(Vector3.one * scale, 0.05f));
        seq.Append(obj.transform.DOScale(Vector3.one, 0.05f));
    }

    public void ShowAlert(string text)
    {
        alertLbl.text = text;
        alertObj.SetActive(true);
        CancelInvoke("HideAlert");
        Invoke("HideAlert", 2f);
    }

    public void HideAlert()
    {
        alertObj.SetActive(false);
    }

    public void ShowNewPopup(string text)
    {
        NewAlertPanel panel = Instantiate(newAlertPanelPrefab);
        panel.transform.parent = popUpParentObj.transform;
        panel.name = newAlertPanelPrefab.name;
        panel.newAlertDetailLbl.text = text;
        panel.gameObject.SetActive(true);
    }

    public void ShowLoanPreAlert()
    {
        loanPreAlertObj.SetActive(true);
    }

    public void CloseLoanPreAlert()
    {
        BtnPlaySound();
        loanPreAlertObj.SetActive(false);
    }

    public void ShowAssistantLoanPanel()
    {
        assistantLoanPanel.SetActive(true);
    }

    public void CloseAssistantLoanPanel()
    {
        BtnPlaySound();
        assistantLoanPanel.SetActive(false);
    }

    // 파산 알림
    public void ShowGameOverAlertPanel(string ment, int playCount)
    {
        gameOverAlertLbl.text = ment;
        gameOverAlertObj.SetActive(true);
        activatedPopUp = gameOverAlertObj;
    }

    // 파산 확인: 업그레이드와 연구를 빼고 초기화한 뒤 저장된 데이터로 다시 시작
    public void ConfirmGameOver()
    {
        BtnPlaySound();
        gameOverAlertObj.SetActive(false);
        DataManager.Instance.ResetGameData(DataManager.Instance.gameData.playCount);
        SceneManager.LoadScene(0);
    }

    public void CloseSaveResultAlert()
    {
        saveResultAlert.SetActive(false);
    }

    public void CloseReviewPanel()
    {
        BtnPlaySound();
        reviewPanel.SetActive(false);
    }

    // 튜토리얼 진행
    public void TapTutorialUI()
    {
        if (DataManager.Instance.gameData.isTutorial)
            tutorialPanel.IncreaseTutorialSteps();
    }

    // 레일 정보창 열기
    public void OpenRailInfo(Rail rail)
    {
        BtnPlaySound();
        factoryInfo.rail = rail;
        factoryInfo.gameObject.SetActive(true);
    }

    public void MoveToPackRail()
    {
        railViewTrans.DOLocalMove(new Vector3(packRailPosX, railViewTrans.localPosition.y, 0), railMoveTime);
    }

    public void MoveToMakeRail()
    {
        railViewTrans.DOLocalMove(new Vector3(0, railViewTrans.localPosition.y, 0), railMoveTime);
    }
}
