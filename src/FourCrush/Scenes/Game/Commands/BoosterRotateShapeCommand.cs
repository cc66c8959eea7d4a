/*
 * Replaces the current shape data with the result of FieldUtils.RotateShape, rebuilds the view
 * from it and finishes at once. No booster counter is changed here.
 */
using FourCrush.App;
using FourCrush.Scenes.Game.Utils;
using SyroLio.Core;

namespace FourCrush.Scenes.Game.Commands
{
    public class BoosterRotateShapeCommand : PowerUpCommand
    {
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            var controller = (GameSceneController) args[0];
            var rotatedShape = FieldUtils.RotateShape(controller.FieldController.Model.CurrentShapeCells);
            controller.FieldController.Model.CurrentShapeCells = rotatedShape;
            controller.View.FieldComponent.CurrentShapeComponent.InitializeCells(controller.FieldController.Model.CurrentShapeCells, controller.FieldController.Pool);

            Finish();
        }
    }
}
