/*
 * Toggles the scene object at lights/onofflight together with the ambient light. Switching off
 * sets ambient to black, and switching on restores the color captured in Start, which must run
 * before the first toggle.
 */
using UnityEngine;

public class lights : MonoBehaviour
{
    GameObject clicklights;
    bool onoff;
    Color ambient;
    // Start is called before the first frame update
    void Start()
    {
        clicklights = GameObject.Find("lights/onofflight");
        onoff = true;
        ambient = RenderSettings.ambientLight;
    }

    public void onofflights()
    {
        if (onoff == true)
        {
            clicklights.SetActive(false);
            onoff = false;
            RenderSettings.ambientLight = new Color(0f, 0, 0);
        }
        else
        {
            clicklights.SetActive(true);
            onoff = true;
            RenderSettings.ambientLight = ambient;
        }
    }
}
