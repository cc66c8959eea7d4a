using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SyroLio.UI
{
    /// <summary>
    /// A Button that also raises UIManager.ButtonClicked on each click.
    /// </summary>
    public class ExtendedButton : Button
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            UIManager.FireButtonClicked(this);
        }
    }
}
