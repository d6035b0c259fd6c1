/*
 * Holds the menu toggles read during play: GameManager checks useCustomMap and useCustomTheme, and
 * Level checks useProps when it is enabled. Awake sets the static instance. The camera slider
 * handler updates its label and the main camera's CameraFollower.
 */
using UnityEngine;
using TMPro;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager instance;

    public bool useCustomMap;

    public TextMeshProUGUI distanceText;
    private void Awake()
    {
        instance = this;
    }
    public void ChangeCustomMapStatus(bool isOn)
    {
        useCustomMap = isOn;
    }
    public void ChangeCameraDistance(float value)
    {
        distanceText.text = "Camera distance: " + value;
        Camera.main.gameObject.GetComponent<CameraFollower>().ChangeZDistance(value);
    }

    public bool useCustomTheme;
    public bool useProps;
    public void ChangeCustomThemeStatus(bool isOn)
    {
        useCustomTheme = isOn;
    }

    public void ChangeUsePropsStatus(bool isOn)
    {
        useProps = isOn;
    }
}
