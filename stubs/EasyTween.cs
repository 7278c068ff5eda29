// Stand-in for the EasyTween UI asset: OpenCloseObjectAnimation opens its closed panel (shows it)
// or closes its open one (hides it), with no tween.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
	public GameObject panel;

	public void OpenCloseObjectAnimation() => panel.SetActive(!panel.activeSelf);
}
