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
	/// Applies the mobile flag once in Awake. targetComponent, when set, wins over target.
	/// </summary>
	void Awake ()
	{
		if (targetComponent) {
			targetComponent.enabled = mobile;
		} else {
			target.SetActive(mobile);
		}
	}
}
