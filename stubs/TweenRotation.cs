// Stand-in for the TweenRotation component of a tween asset: turns its object about y, one turn a
// second, while enabled.
using UnityEngine;

public class TweenRotation : MonoBehaviour
{
	void Update() => transform.Rotate(0, 360 * Time.deltaTime, 0);
}
