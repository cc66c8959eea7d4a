/*
 * Popup whose only button plays the button sound and opens an external web page through
 * Application.OpenURL. The popup stays open afterwards.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Lobby.Popups
{
    public class MoreGamesPopUpController : UIPopUpController
    {
        [SerializeField] private Button _btnMoreGames;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _btnMoreGames.onClick.AddListener(OnMoreGamesButtonClicked);
        }

        private void OnMoreGamesButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            Application.OpenURL("http://links.example/more-games");
        }
    }
}
