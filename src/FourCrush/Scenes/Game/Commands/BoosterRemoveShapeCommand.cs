/*
 * Throws away the current shape. It destroys the shape's jars, promotes the next shape to current
 * and generates a new next shape. Then it redraws the view, spends one Removes and finishes.
 */
using FourCrush.App;
using System.Linq;
using SyroLio.Core;

namespace FourCrush.Scenes.Game.Commands
{
    public class BoosterRemoveShapeCommand : PowerUpCommand
    {
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            var controller = (GameSceneController) args[0];
            // The cells are copied into a list before any jar is destroyed.
            var cells = controller.View.FieldComponent.CurrentShapeComponent.Cells.ToList();
            cells.ForEach(x => x.DestroyJar());
            
            controller.FieldController.Model.CurrentShapeCells = controller.FieldController.Model.NextShapeCells;
            controller.FieldController.Model.NextShapeCells = controller.FieldController.GenerateShapeData();
            controller.View.FieldComponent.CurrentShapeComponent.InitializeCells(controller.FieldController.Model.CurrentShapeCells, controller.FieldController.Pool);
            
            // Only the in-memory model is decremented here, and nothing is saved to disk.
            AppController.Instance.Model.Removes--;

            Finish();
        }
    }
}
