/*
 * Entry controller of the game scene. Its constructor builds the state machine, the pool manager,
 * and the field and power-up controllers that receive this controller. OnStart creates the view
 * model over the app model, wires the coins, best-score and pause buttons, and enters
 * GameInitializationState. OnReleaseResources removes the same listeners and detaches the view
 * model from the app model. Pausing and restarting both raise the stored best score to the current
 * score first.
 */
using FourCrush.App;
using FourCrush.Scenes.Game.States;
using FourCrush.Scenes.Game.PowerUps;
using FourCrush.UI.Common.Popups;
using FourCrush.UI.Game.Popups;
using FourCrush.UI;

using SyroLio.Core;
using SyroLio.UI;


using UnityEngine;
using FourCrush.Scenes.Game.Pool;
using Sources.FourCrush.Configs;

namespace FourCrush.Scenes.Game
{
    [UISceneName("Game")]
    public class GameSceneController : UISceneController, IStateMachineContainer
    {
        [SerializeField]
        private GameSceneView _view;

        public GameSceneView View { get { return _view; } }

        public PowerUpController PowerUpController { get; private set; }

        public FieldController FieldController { get; private set; }

        public readonly StateMachine StateMachine;

        public PoolManager PoolManager { get; private set; }

        /// <summary>
        /// The field controller receives the same PoolManager instance exposed by this controller.
        /// </summary>
        public GameSceneController()
        {
            StateMachine = new StateMachine(this);
            PoolManager = new PoolManager();
            FieldController = new FieldController(this, PoolManager);
            PowerUpController = new PowerUpController(this);
        }

        protected override void OnStart(params object[] args)
        {
            _view.Model = new GameSceneModel(AppController.Instance.Model);
            _view.CoinsComponent.CoinsButton.onClick.AddListener(OnCoinsButtonClicked);
            _view.BestScoreComponent.BestScoreButton.onClick.AddListener(OnPowerUpButtonClicked);
            _view.PauseButton.onClick.AddListener(OnPauseButtonClicked);
            // The game always starts from the initialization state.
            StateMachine.ApplyState<GameInitializationState>(false);
        }

        /// <summary>
        /// Removes exactly the listeners OnStart added and stops the view model observing the app
        /// model.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _view.CoinsComponent.CoinsButton.onClick.RemoveListener(OnCoinsButtonClicked);
            _view.BestScoreComponent.BestScoreButton.onClick.RemoveListener(OnPowerUpButtonClicked);
            _view.PauseButton.onClick.RemoveListener(OnPauseButtonClicked);
            _view.Model.ReleaseResources();
        }

        public void Next(StateCommand previousState) { }
        public GameObject GameObject { get { return gameObject; } }

        private void OnCoinsButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            var popup = PopUpManager.Instance.OpenPopUp<ShopPopUpController>(true);
            // Any change made in the shop marks the view model changed, so the coin and booster
            // labels redraw.
            popup.ModelUpdated += () => _view.Model.SetChanged();
        }

        /// <summary>
        /// Although bound to the best-score button, this opens the boosters shop.
        /// </summary>
        private void OnPowerUpButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            PopUpManager.Instance.OpenPopUp<BoostersShopPopUpController>();
        }

        private void OnPauseButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            if (AppController.Instance.Model.CurrentBestScore < View.Model.CurrentScore)
            {
                AppController.Instance.Model.CurrentBestScore = View.Model.CurrentScore;
            }

            // Saves the whole app model, including the possibly raised best score, before the
            // pause popup opens.
            GlobalConfig saver = new GlobalConfig(string.Empty);
            saver.Model = AppController.Instance.Model;
            saver.Save();
            
            PausePopUpController pausePopup = PopUpManager.Instance.OpenPopUp<PausePopUpController>(this);
            // Picking a state change in the pause popup comes back through OnChangeState.
            pausePopup.ChangeState += OnChangeState;
        }

        /// <summary>
        /// Raises the stored best score if the current score beats it, then restarts the game at
        /// the initialization state.
        /// </summary>
        public void OnChangeState()
        {
            if (AppController.Instance.Model.CurrentBestScore < View.Model.CurrentScore)
            {
                AppController.Instance.Model.CurrentBestScore = View.Model.CurrentScore;
            }

            StateMachine.ApplyState<GameInitializationState>(false);
        }

    }
}
