/*
 * Base class for scene controllers. The first one to initialize hands the current EventSystem to
 * UIManager for input blocking, and later ones leave it unchanged.
 */
using UnityEngine;

namespace SyroLio.UI
{
    public abstract class UISceneController : UIController
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();

            if (null == UIManager.EventSystem && null != UnityEngine.EventSystems.EventSystem.current)
            {
                UIManager.EventSystem = UnityEngine.EventSystems.EventSystem.current;
            }
        }
    }
}
