/*
 * Base class for the game scene's states. On start it finds the GameSceneController on the same
 * object and caches its view, field controller and power-up controller for subclasses, which must
 * call base.OnStart before using them.
 */
using FourCrush.Scenes.Game.PowerUps;
using SyroLio.Core;

namespace FourCrush.Scenes.Game.States
{
    public class GameState : StateCommand
    {
        protected GameSceneController Controller;
        protected GameSceneView View;
        protected FieldController FieldController;
        protected PowerUpController PowerUpController;


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller = GetComponent<GameSceneController>();
            View = Controller.View;
            FieldController = Controller.FieldController;
            PowerUpController = Controller.PowerUpController;
        }
    }
}
