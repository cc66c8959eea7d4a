/*
 * Switches between the rotate indicator and its text. True shows the indicator and hides the text;
 * false does the reverse.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

public class RotatePowerUpComponent : MGComponent
{
    [SerializeField]
    private RotateIndicatorComponent _rotateIndicatorComponent;
    [SerializeField]
    private Text _rotateIndicatorText;

    public void RotateSetActive(bool mode)
    {
        _rotateIndicatorText.gameObject.SetActive(!mode);
        _rotateIndicatorComponent.gameObject.SetActive(mode);
    }

}
