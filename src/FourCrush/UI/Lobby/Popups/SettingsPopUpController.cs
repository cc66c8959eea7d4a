/*
 * Settings popup that edits the AppModel passed as its first open argument. Three buttons toggle
 * sound, the next-figure preview and the left-hand layout. Every toggle refreshes the On/Off and
 * Left/Right labels and writes the whole model out through a GlobalConfig save.
 */
using FourCrush.App;
using SyroLio.UI;
using Sources.FourCrush.Configs;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.UI.Lobby.Popups
{
    public class SettingsPopUpController : UIPopUpController
    {
        [SerializeField] private Button _btnSound;
        [SerializeField] private Button _btnNextFigure;
        [SerializeField] private Button _btnLeftHand;
        [SerializeField] private Text _txtSound;
        [SerializeField] private Text _txtNextFigure;
        [SerializeField] private Text _txtLeftHand;

        private AppModel _model;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // The first argument must be an AppModel. Any other type throws, and so does an empty
            // argument array.
            _model = (AppModel)args[0];
            _btnSound.onClick.AddListener(OnSoundButtonClicked);
            _btnNextFigure.onClick.AddListener(OnNextFigureButtonClicked);
            _btnLeftHand.onClick.AddListener(OnLeftHandButtonClicked);
            ShowState();
        }

        private void OnSoundButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            // The sound setting flips between 0 and 1: any positive volume, for example 0.4,
            // becomes 0, and 0 becomes 1. The audio listener takes the new volume at once.
            _model.SoundVolume = _model.SoundVolume > 0 ? 0 : 1;
            AudioListener.volume = _model.SoundVolume;
            Save();
        }

        private void OnNextFigureButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            _model.IsShowingNextFigure = !_model.IsShowingNextFigure;
            Save();
        }

        private void OnLeftHandButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            _model.IsLeft = !_model.IsLeft;
            Save();
        }

        /// <summary>
        /// The labels are refreshed before the save, so they match the model even if the save
        /// throws.
        /// </summary>
        private void Save()
        {
            ShowState();
            new GlobalConfig(string.Empty) { Model = _model }.Save();
        }

        private void ShowState()
        {
            _txtSound.text = _model.SoundVolume > 0 ? "On" : "Off";
            _txtNextFigure.text = _model.IsShowingNextFigure ? "On" : "Off";
            _txtLeftHand.text = _model.IsLeft ? "Left" : "Right";
        }
    }
}
