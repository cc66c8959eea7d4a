/*
 * Popup whose rate button plays the button sound, opens an external web page through
 * Application.OpenURL and then closes the popup.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Lobby.Popups
{
    public class RateUsPopUpController : UIPopUpController
    {
        [SerializeField] private Button _btnRate;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _btnRate.onClick.AddListener(OnRateButtonClicked);
        }

        private void OnRateButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            Application.OpenURL("http://links.example/rate");
            Close();
        }
    }
}
