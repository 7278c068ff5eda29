/*
 * Tracks what the player's attack zone is touching. An object with one of targetTags becomes the
 * special target and enables the special button. Otherwise, an object whose name contains D_ shows
 * the action button and becomes the pick target, unless one is already offered or the player is in
 * a dynamic action. Leaving clears only whichever target matches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SpecialAttackZoneScript : MonoBehaviour 
{
	public List<string> targetTags;
	public Button Special_button;
	public Button Action_button;
	public GameObject currentTarget;
    public GameObject currentTarget_Dynamic;
    public GameObject Player_parent;
    public enum InteractionType
	{
		None,
		allowPick,
	};
    public InteractionType interactionType = InteractionType.None;

    // Use this for initialization
    void Start () 
	{
		
	}

	void OnTriggerEnter(Collider col)
	{		
		// Tags are checked first, so a tagged object named with D_ only enables the special
		// button.
		if (targetTags.Contains (col.gameObject.tag)) 
		{
			currentTarget = col.gameObject;
			Special_button.interactable = true;
		} 
        else if (col.gameObject.name.Contains("D_") && interactionType != InteractionType.allowPick &&  !Player_parent.GetComponent<PlayerScript>().inDynamicAction)
        {
            interactionType = InteractionType.allowPick;
            Action_button.gameObject.SetActive(true);            
            currentTarget_Dynamic = col.gameObject;            
        }
    }
	
	void OnTriggerExit(Collider col)
	{
		// A second tagged object entering replaces currentTarget, after which the first one's exit
		// leaves the button enabled.
		if (col.gameObject == currentTarget) 
		{
			currentTarget = null;
			Special_button.interactable = false;
		}

        // Only the offered D_ object hides the action button, and not while the player is in a dynamic action.
        if (col.gameObject == currentTarget_Dynamic && interactionType == InteractionType.allowPick &&  !Player_parent.GetComponent<PlayerScript>().inDynamicAction)
        {
            Action_button.gameObject.SetActive(false);
            interactionType = InteractionType.None;
            currentTarget_Dynamic = null;
        }
    }
}
