/*
 * Reacts when an object whose name contains Cousin enters the trigger. If changeRotation is set,
 * it snaps that object to the x, y, z angles and makes its rigidbody kinematic. If isNPCAlone is
 * set, that NPC's death no longer fails the level.
 */
using UnityEngine;

public class Rotate_Axis : MonoBehaviour {

	public float x;
	public float y;
	public float z;
	public bool isNPCAlone;
	public bool changeRotation;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
        if (col.gameObject.name.Contains("Cousin"))
        {

            if (changeRotation == true)
            {
                col.gameObject.transform.localEulerAngles = new Vector3(x, y, z);
                col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }

            if (isNPCAlone == true)
            {
                col.gameObject.GetComponent<NPCScript>().levelFailIfKilled = false;
            }
        }
    }
}
