/*
 * Invokes inspector-assigned UnityEvents when an object with one of activatorTags enters or
 * leaves, and plays this object's AudioSource on entry if it has one. It also pages PointText
 * through an AutoType component on PointUI's PointText child. Start loads the first entry,
 * UpdatePointText stops the running PlayText coroutine and starts it on the next entry, and
 * skipbutton sets the typing delay to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;


public class TriggerActionScript_Old : MonoBehaviour
{
	public GameObject PointUI;
	public string[] PointText;
	int text_Index = 0;
	public List<string> activatorTags;	
	[SerializeField()]
	public TriggerEvents TriggerEnter_Events;
	[SerializeField()]
	public TriggerEvents TriggerExit_Events;
	public UIController uicontroller;
	[System.Serializable]
	public class TriggerEvents : UnityEvent
	{
	}

	void Start()
	{
		uicontroller = GameObject.Find ("UIController").GetComponent<UIController> ();
		if (PointText.Length > 0)
		PointUI.transform.FindChild ("PointText").GetComponent<AutoType> ().story = PointText [0];

		
	}

	public void skipbutton()
	{
		PointUI.transform.FindChild ("PointText").GetComponent<AutoType> ().timedelay = 0;
	}

	public void UpdatePointText ()
	{
		uicontroller.GetComponent<AudioSource> ().PlayOneShot (uicontroller.buttonPress);
		PointUI.transform.FindChild ("PointText").GetComponent<AutoType> ().StopCoroutine("PlayText");
		// Once the last entry is reached, Next is hidden. Further calls only click and stop any
		// typing in progress.
		if (text_Index < PointText.Length  -1) 
		{
			text_Index++;
			PointUI.transform.FindChild ("PointText").GetComponent<AutoType> ().StartCoroutine ("PlayText", PointText [text_Index]);
			if (text_Index >= PointText.Length - 1)
				PointUI.transform.FindChild ("Next").gameObject.SetActive (false);
		}

	}


	public void	OnTriggerEnter(Collider col)
	{

		if (activatorTags.Contains (col.gameObject.tag)) 
		{
			TriggerEnter_Events.Invoke ();

			if(this.gameObject.GetComponent<AudioSource>())
			this.gameObject.GetComponent<AudioSource>().Play();
				
		}
	}

	public void	OnTriggerExit(Collider col)
	{

		if (activatorTags.Contains (col.gameObject.tag)) 
		{
			TriggerExit_Events.Invoke ();
		}
	}

}
