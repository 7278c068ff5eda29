using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AutoType : MonoBehaviour {

	public string story;
	public float timedelay;

	void OnEnable ()
	{
		StartCoroutine ("PlayText", story);
	}

	// One letter each timedelay seconds; at 0 the rest of the line shows at once.
	public IEnumerator PlayText (string text)
	{
		Text label = GetComponent<Text> ();
		label.text = "";
		foreach (char letter in text) {
			label.text += letter;
			if (timedelay > 0)
				yield return new WaitForSeconds (timedelay);
		}
	}
}
