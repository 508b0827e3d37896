/*
 * Shows or hides a target object, or enables or disables a target component, depending on whether
 * the screen counts as portrait. It applies this in Awake and again whenever Update sees the
 * orientation flip.
 */
using UnityEngine;

public class ShowInOrientation : MonoBehaviour
{
    private bool lastIsPortrait;
    /// <summary>
    /// The threshold applies to height divided by width, and portrait requires strictly more.
    /// Example: 1080x1920 gives 1.78, so it is portrait; a square screen gives 1, so it is
    /// landscape.
    /// </summary>
    public float aspectRatio = 1;

    public bool portrait;

    public bool landscape;

    public GameObject target;

    public MonoBehaviour targetComponent;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, which makes the target
    /// default to this object.
    /// </summary>
    void Reset()
    {
        target = gameObject;
    }

    private bool GetIsPortrait()
    {
        return ((float)Screen.height / Screen.width) > aspectRatio;
    }

    /// <summary>
    /// True applies the portrait flag, false the landscape flag. targetComponent, when set, wins over
    /// target.
    /// </summary>
    void UpdateShow(bool isPortrait)
    {       
        if (isPortrait)
        {
            if (targetComponent)
            {
                targetComponent.enabled = portrait;
            }
            else {
                target.SetActive(portrait);
            }           
        }
        else {
            if (targetComponent)
            {
                targetComponent.enabled = landscape;
            }
            else
            {
               target.SetActive(landscape);
            }
        }      
    }

    void Awake()
    {
        lastIsPortrait = GetIsPortrait();
        UpdateShow(lastIsPortrait);
    }

    void Update()
    {
        // The state is applied only on a flip. If the target is this object and gets hidden, its
        // Update stops, so it will not show again by itself.
        if (GetIsPortrait() != lastIsPortrait)
        {
            lastIsPortrait = GetIsPortrait();
            UpdateShow(lastIsPortrait);
        }
    }

}
