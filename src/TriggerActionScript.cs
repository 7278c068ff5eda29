/*
 * Runs enable or disable actions when an object with one of activatorTags enters or leaves the
 * trigger. It also pages through PointText on a UI panel. Entry and exit each pair objects with
 * actions by index, so each action array must be at least as long as its object array. On entry,
 * an object carrying an EasyTween is toggled through its animation instead of its action, after
 * the player motor's timeScale is set to 0. Either handler can then deactivate this trigger after
 * all its actions run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TriggerActionScript : MonoBehaviour
{
    public enum Action
    {
        Enable,
        Disable
    };

    public GameObject PointUI;
    public string[] PointText;
    /// <summary>
    /// Starting at 0 means the first UpdatePointText call shows PointText[1].
    /// </summary>
    private int text_Index = 0;
    public List<string> activatorTags;
    public GameObject[] triggerEnterActionObjects;
    public Action[] trtriggerEnterActionList;
    public bool disableOnTriggerEnter;
    public GameObject[] triggerExitActionObjects;
    public Action[] trtriggerExitActionList;
    public bool disableOnTriggerExit;
    public GameManager gameManager;

    private void Start()
    {
    }

    public void UpdatePointText()
    {
        gameManager.uicontroller.GetComponent<AudioSource>().PlayOneShot(gameManager.uicontroller.buttonPress);
        // With three texts, calls show index 1 and then 2, hiding Next at 2. Later calls only play
        // the click sound. With zero or one text nothing changes.
        if (text_Index < PointText.Length - 1)
        {
            text_Index++;
            PointUI.transform.FindChild("PointText").GetComponent<Text>().text = PointText[text_Index];
            if (text_Index == PointText.Length - 1)
            {
                PointUI.transform.FindChild("Next").gameObject.SetActive(false);
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            for (int x = 0; x < triggerEnterActionObjects.Length; x++)
            {
                if (triggerEnterActionObjects[x].GetComponent<EasyTween>() != null)
                {
                    gameManager.player.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
                    triggerEnterActionObjects[x].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                    // The name of the object that entered is logged for each tweened object.
                    Debug.Log(col.gameObject.name);
                }
                else if (trtriggerEnterActionList[x] == Action.Enable)
                {
                    triggerEnterActionObjects[x].SetActive(true);
                }
                else if (trtriggerEnterActionList[x] == Action.Disable)
                {
                    triggerEnterActionObjects[x].SetActive(false);
                }
            }
            if (disableOnTriggerEnter)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            for (int x = 0; x < triggerExitActionObjects.Length; x++)
            {
                // Exit has no EasyTween branch, so every listed object is simply enabled or
                // disabled.
                if (trtriggerExitActionList[x] == Action.Enable)
                {
                    triggerExitActionObjects[x].SetActive(true);
                }
                else if (trtriggerExitActionList[x] == Action.Disable)
                {
                    triggerExitActionObjects[x].SetActive(false);
                }
            }
            if (disableOnTriggerExit)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
