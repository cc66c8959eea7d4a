/*
 * View model for the game scene. It observes the app model and re-raises every change, so the view
 * redraws, and writes coin changes straight into the app model.
 */
using FourCrush.App;

using SyroLio.Core;


namespace FourCrush.Scenes.Game
{
    public class GameSceneModel : Observable, IObserver
    {
        public int Coins
        {
            get { return AppController.Instance.Model.Coins; }
            set
            {
                // Marks the app model changed, which comes back through OnObjectChanged and
                // refreshes this model too.
                AppController.Instance.Model.Coins = value;
                AppController.Instance.Model.SetChanged();
            }
        }

        public int CurrentScore { get; set; }

        public AcvitePowerUp PowerUpMode;

        public GameSceneModel(AppModel model)
        {
            model.AddObserver(this);
        }

        public void OnObjectChanged(Observable observable)
        {
            SetChanged();
        }

        /// <summary>
        /// Unregisters from the app model reached through AppController. GameSceneController passes
        /// that same model to the constructor.
        /// </summary>
        public void ReleaseResources()
        {
            AppController.Instance.Model.RemoveObserver(this);
        }
    }
}
