/*
 * Serialized holder for a best-score text and button, exposed read-only so other scripts can set
 * the text and listen to the button.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;

namespace FourCrush.UI.Common.Components
{
    public class BestScoreComponent : MGComponent
    {
        [SerializeField] private Text _bestScoreText;
        [SerializeField] private Button _bestScoreButton;

        public Text BestScoreText => _bestScoreText;
        public Button BestScoreButton => _bestScoreButton;
    }
}
