// Stand-in for the on-screen stick asset: GetAxis answers the value the host set for that axis.
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public Dictionary<string, float> axes = new Dictionary<string, float>();

	public float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
}
