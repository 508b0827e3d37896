using UnityEngine;

public class ShowInPlatform : MonoBehaviour
{
	public bool mobile;

	public bool desktop;

	public GameObject target;

	public MonoBehaviour targetComponent;

	void Reset()
	{
		target = gameObject;
	}

	/// <summary>
	/// Applies the mobile flag on a mobile platform and the desktop flag elsewhere, once in Awake.
	/// targetComponent, when set, wins over target.
	/// </summary>
	void Awake ()
	{
		var show = Application.isMobilePlatform ? mobile : desktop;
		if (targetComponent) {
			targetComponent.enabled = show;
		} else {
			target.SetActive(show);
		}
	}
}
