/*
 * Serialized holder for the coin count text and the coins button; the lobby writes the text and
 * hooks the button to open the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;

namespace FourCrush.UI.Common.Components
{
    public class CoinsComponent : MGComponent
    {
        [SerializeField] private Text _coinsText;
        [SerializeField] private Button _coinsButton;

        public Text CoinsText => _coinsText;
        public Button CoinsButton => _coinsButton;
    }
}
