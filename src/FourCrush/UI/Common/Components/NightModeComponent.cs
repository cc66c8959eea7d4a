/*
 * Swaps an Image between a day sprite and a night sprite so that it follows the app's UI mode. It
 * listens to AppController's UIModeChanged only while enabled and applies the current mode on each
 * enable, so the image is correct even if the mode changed while it was disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.Core;
using SyroLio.UI;
using FourCrush.App;

namespace FourCrush.UI.Common.Components
{
    public sealed class NightModeComponent : MonoBehaviour
    {
        [SerializeField] private Image _mainImage;
        [SerializeField] private Sprite _dayModeSprite;
        [SerializeField] private Sprite _nightModeSprite;
         
        private void OnEnable()
        {
            AppController.Instance.UIModeChanged += OnUiModeChanged;
            OnUiModeChanged(AppController.Instance.Model.CurrentMode);
        }

        /// <summary>
        /// Any mode other than Day uses the night sprite. If the sprite for the chosen mode is
        /// missing, the sprite is cleared and the image becomes fully transparent; if it is
        /// present, the color is reset to white so the sprite shows untinted.
        /// </summary>
        private void OnUiModeChanged(Mode mode)
        {
            if (mode == Mode.Day)
            {
                if (_dayModeSprite != null)
                {
                    _mainImage.sprite = _dayModeSprite;
                    _mainImage.color = Color.white;
                }
                else
                {
                    _mainImage.sprite = null;
                    _mainImage.color = Color.clear;
                }
            }
            else
            {
                if (_nightModeSprite != null)
                {
                    _mainImage.sprite = _nightModeSprite;
                    _mainImage.color = Color.white;
                }
                else
                {
                    _mainImage.sprite = null;
                    _mainImage.color = Color.clear;
                }
            }
        }

        /// <summary>
        /// Unsubscribing here pairs with OnEnable, so repeated enabling and disabling never stacks
        /// handlers.
        /// </summary>
        private void OnDisable()
        {
            AppController.Instance.UIModeChanged -= OnUiModeChanged;
        }
    }
}
