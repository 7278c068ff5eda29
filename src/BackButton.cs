/*
 * Keeps a single, persistent exit prompt: pressing Escape shows an interstitial ad, pauses the
 * game and opens a confirmation panel whose buttons either quit or close it and resume.
 * PanelShowed blocks further Escape handling while the panel is open.
 */
using System.Collections;
using UnityEngine;

public class BackButton : MonoBehaviour
{
    public GameObject PanelBg;
    private bool PanelShowed;
    private static BackButton instance;

    IEnumerator CallConsoliInterstitial(int index)
    {
        ConsoliAds.Instance.ShowInterstitial(index);
        yield return new WaitForSeconds(0);
    }

    void Start()
    {
        // The first instance survives scene loads; any later copy, such as one in a reloaded
        // scene, is destroyed so Escape is handled only once.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    private void Update()
    {
        if (!this.PanelShowed && Input.GetKeyDown(KeyCode.Escape))
        {
            this.EscapePressed();
        }
    }

    public void EscapePressed()
    {

        StartCoroutine("CallConsoliInterstitial", 7);


        this.PanelShowed = true;
        Time.timeScale = 0f;
        this.PanelBg.SetActive(true);
        this.PanelBg.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void Btn_Yes()
    {
        Application.Quit();
    }

    public void Btn_No()
    {
        StartCoroutine(ClosePanel());
    }

    IEnumerator ClosePanel()
    {
        this.PanelShowed = false;
        this.PanelBg.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        // A realtime wait is needed because timeScale is still 0 here, so a scaled WaitForSeconds
        // would not finish until time resumed.
        yield return new WaitForSecondsRealtime(1f);
        // A panel reopened during the wait keeps the game paused.
        if (!this.PanelShowed)
            Time.timeScale = 1f;
    }
    IEnumerator ExitButtonAd()
    {
        yield return new WaitForSeconds(0);
		 Debug.Log("Exit Ads");
    }
}
