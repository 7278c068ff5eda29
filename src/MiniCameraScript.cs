using UnityEngine;

public class MiniCameraScript : MonoBehaviour {

	public Transform camera;

	// Keeps its own height over the followed camera.
	void LateUpdate ()
	{
		transform.position = new Vector3 (camera.position.x, transform.position.y, camera.position.z);
	}
}
