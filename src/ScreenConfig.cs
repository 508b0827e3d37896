/*
 * Binds a toggle to fullscreen. The toggle starts from the current fullscreen state. Turning it on
 * switches to exclusive fullscreen at the listed resolution with the largest area. Turning it off
 * leaves fullscreen.
 */
using UnityEngine;

public class ScreenConfig : MonoBehaviour
{
    public ColliderToggle toggle;

    void Start()
    {
        toggle.isOn = Screen.fullScreen;
        toggle.onToggle = (isOn) =>
        {
            if (isOn)
            {
                Resolution[] resolutions = Screen.resolutions;
                // The search starts at the current resolution, and ties keep the earlier pick.
                // Example: with 1920x1080 current and 2560x1440 listed, 2560x1440 is chosen.
                Resolution currentResolution = Screen.currentResolution;
                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                for (int i = 0; i < resolutions.Length; i++)
                {
                    Resolution r = resolutions[i];
                    // A listed mode replaces the pick when its area is larger than the current
                    // pick's.
                    if (r.width * r.height > currentResolution.width * currentResolution.height)
                    {
                        currentResolution = r;
                    }
                }
                Screen.SetResolution(currentResolution.width, currentResolution.height, true);
            }
            else
            {
                Screen.fullScreen = false;
            }
        };
    }
}
