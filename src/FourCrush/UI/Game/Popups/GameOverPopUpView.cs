/*
 * Exposes the game-over popup's serialized score text, five buttons and holder object as read-only
 * properties. GameOverPopUpController wires the buttons and shows the score through them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Game.Popups
{
    public class GameOverPopUpView : MonoBehaviour
    {
        [SerializeField] private Text _scoreText;
        [SerializeField] private Button _stayButton;
        [SerializeField] private Button _newGameButton;
        [SerializeField] private Button _menuButton;
        [SerializeField] private Button _shareButton;
        [SerializeField] private Button _rateButton;
        
        /// <summary>
        /// The controller hides this once the loading popup closes.
        /// </summary>
        [SerializeField] private GameObject _holderObject;
        
        public Text ScoreText => _scoreText;
        public Button StayButton => _stayButton;
        public Button NewGameButton => _newGameButton;
        public Button MenuButton => _menuButton;
        public Button ShareButton => _shareButton;
        public Button RateButton => _rateButton;
        public GameObject HolderObject => _holderObject;
    }
}
