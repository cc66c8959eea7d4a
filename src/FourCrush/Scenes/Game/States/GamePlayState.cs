/*
 * Runs the interactive turn of the game: while active it listens for drags of the current shape
 * and for clicks on the three booster buttons. A drag turns the shape's screen position into a
 * field cell and re-places the shape there through the field controller. On release, the shape is
 * restored, or, when the field model holds selected cells, the state machine moves to
 * GameCrumbleState. Booster clicks go to the power-up controller together with this state's
 * completion callback and ShapeDragSwitcher. The field model is read through the controller on
 * every access, and the game is written to a file on application quit.
 */
using System.Linq;
using FourCrush.App;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Domain;
using FourCrush.Scenes.Game.PowerUps;
using FourCrush.Scenes.Game.Utils;
using FourCrush.UI;
using FourCrush.UI.Game.Popups;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace FourCrush.Scenes.Game.States
{
    public class GamePlayState : GameState
    {
        private DraggableShapeComponent _currentShapeComponent;

        private ShapeComponent _nextShapeComponent;

        /// <summary>
        /// Read through the controller on each access, so it always reflects the field controller's
        /// current model.
        /// </summary>
        private FieldModel _model => Controller.FieldController.Model;

        private StateCommand _cachedCommand;

        protected override void OnStart(object[] args)
        {
            // Must run first: the base call fills Controller, View and the other references used
            // below.
            base.OnStart(args);

            _currentShapeComponent = Controller.View.FieldComponent.CurrentShapeComponent;
            _nextShapeComponent = Controller.View.FieldComponent.NextShapeComponent;

            // Each play turn starts with no power-up selected.
            View.Model.PowerUpMode = AcvitePowerUp.NONE;

            ShapeDragSwitcher(true);

            View.BombBoosterButton.onClick.AddListener(OnBombButtonClicked);
            View.RotateBoosterButton.onClick.AddListener(OnRotateButtonClicked);
            View.DeleteBoosterButton.onClick.AddListener(OnRemoveButtonClicked);
        }

        protected override void OnReleaseResources()
        {
            // The drag handlers are detached here and again through ShapeDragSwitcher(false);
            // removing a handler that is not attached leaves a C# event unchanged.
            _currentShapeComponent.Dragged -= OnShapeDragged;
            _currentShapeComponent.DragEnded -= OnShapeDragEnded;
            _currentShapeComponent.DragStarted -= OnShapeDragStarted;

            View.BombBoosterButton.onClick.RemoveListener(OnBombButtonClicked);
            View.RotateBoosterButton.onClick.RemoveListener(OnRotateButtonClicked);
            View.DeleteBoosterButton.onClick.RemoveListener(OnRemoveButtonClicked);
            ShapeDragSwitcher(false);
        }

        private void OnBombButtonClicked()
        {
            // The power-up controller receives OnBoosterCommandExecute as its finish callback and
            // ShapeDragSwitcher as a drag toggle; the rotate and remove buttons differ only in the
            // PowerUpType passed.
            PowerUpController.OnPowerUp(PowerUpType.BOMB, OnBoosterCommandExecute, ShapeDragSwitcher);
        }

        private void OnRotateButtonClicked()
        {
            PowerUpController.OnPowerUp(PowerUpType.ROTATE, OnBoosterCommandExecute, ShapeDragSwitcher);
        }

        private void OnRemoveButtonClicked()
        {
            PowerUpController.OnPowerUp(PowerUpType.REMOVE, OnBoosterCommandExecute, ShapeDragSwitcher);
        }

        private void OnBoosterCommandExecute(StateCommand command)
        {
            // Re-attaches drag handling and marks the view model changed. It makes sure a next
            // shape exists, generating one if the model has none, then redraws the next-shape
            // preview from it.
            ShapeDragSwitcher(true);
            View.Model.SetChanged();

            if (_model.NextShapeCells == null)
            {
                _model.NextShapeCells = Controller.FieldController.GenerateShapeData();
            }

            _nextShapeComponent.InitializeCells(_model.NextShapeCells, FieldController.Pool);
        }

        private void OnShapeDragged(RectTransform shapeRect)
        {
            
            var fieldRect = View.FieldComponent.FieldRect;
            // Yields the shape rect's left edge and a downward-growing y, both relative to the
            // field rect in screen pixels.
            var shapeRectPosition = FieldUtils.GetRectPositionFromRect(shapeRect, fieldRect, View.Canvas.scaleFactor);
            
            // The shape's offset is scaled by the canvas factor and added with y negated, because
            // the y above grows downward.
            float offsetX = _model.CurrentShapeCells.Offset.x * View.Canvas.scaleFactor;
            float offsetY = _model.CurrentShapeCells.Offset.y * View.Canvas.scaleFactor;

            shapeRectPosition += new Vector2(offsetX, -offsetY);
            // Turns the shifted position into a field index, with x the row taken from the
            // vertical position and y the column taken from the horizontal one.
            Vector2Int cellIndex = FieldUtils.CalculateIndexOfHoverCell(shapeRectPosition, fieldRect.sizeDelta.x, fieldRect.sizeDelta.y, View.Canvas.scaleFactor);

            // While the pointer stays over the same cell the field is left alone, so the placement
            // is rebuilt only when the hovered cell changes.
            if (_model.LastPivotPosition == cellIndex)
            {
                return;
            }

            _model.LastPivotPosition = cellIndex;
            // Order matters: the current cells are subtracted from the field before being set at
            // the new pivot.
            Controller.FieldController.SubstractCellsFromField();
            Controller.FieldController.SetCellsToField(cellIndex, FieldController.Pool);
        }

        private void OnShapeDragStarted(Vector2 position)
        {
            // Cloning the cell array gives the dragged component its own array instead of the
            // model's instance; the clone is shallow, and offset and complexity are passed as they
            // are.
            var shapeCellConfig =
                new ShapeCellConfig((CellData[])_model.CurrentShapeCells.Cells.Clone(), _model.CurrentShapeCells.Offset, _model.CurrentShapeCells.Complexity);
            
            _currentShapeComponent.InitializeCells(shapeCellConfig, FieldController.Pool);
        }

        private void OnShapeDragEnded(RectTransform shapeRect)
        {
            // An empty SelectedCellMap means the drop produced no selection. The component is
            // rebuilt from the model's current shape and play continues in this state.
            if (!_model.SelectedCellMap.Any())
            {
                _currentShapeComponent.InitializeCells(_model.CurrentShapeCells, FieldController.Pool);
                return;
            }

            SoundManager.Instance.PlayEffect(SoundEffect.Figure);
            // With a selection, the turn ends by playing the placement sound and switching to
            // GameCrumbleState.
            Controller.StateMachine.ApplyState<GameCrumbleState>();
        }

        /// <summary>
        /// Each true call adds one more subscription per event and each false call removes one.
        /// Calls must pair up to keep a single handler per event; OnStart, OnBoosterCommandExecute
        /// and OnReleaseResources rely on this.
        /// </summary>
        public void ShapeDragSwitcher(bool active)
        {
            if (active)
            {
                _currentShapeComponent.Dragged += OnShapeDragged;
                _currentShapeComponent.DragEnded += OnShapeDragEnded;
                _currentShapeComponent.DragStarted += OnShapeDragStarted;
            }
            else
            {
                _currentShapeComponent.Dragged -= OnShapeDragged;
                _currentShapeComponent.DragEnded -= OnShapeDragEnded;
                _currentShapeComponent.DragStarted -= OnShapeDragStarted;
            }
        }

        /// <summary>
        /// Snapshots the field cells, the score and both shapes into a FieldConfig marked as
        /// non-default, then writes it to FieldConfig.FileName.
        /// </summary>
        private void SaveConfig()
        {
            var conf = new FieldConfig();
            conf.Cells = FieldController.GetFieldCells();
            conf.Score = Controller.View.Model.CurrentScore;
            conf.СurrentShape = Controller.FieldController.Model.CurrentShapeCells;
            conf.NextShape = Controller.FieldController.Model.NextShapeCells;
            conf.IsDefaultConfig = false;
            conf.Save(FieldConfig.FileName);
        }

        private void OnApplicationQuit()
        {
            SaveConfig();
        }

        private void OnApplicationPause(bool isPause)
        {
            // Acts only on resume (isPause false) and only when the app model is not already
            // paused. It removes the shape's cells from the field, ends any drag on the current
            // shape component with a null argument, and opens the pause pop-up, whose ChangeState
            // is routed to the controller.
            if (!isPause && !AppController.Instance.Model.IsPaused)
            {
                Controller.FieldController.SubstractCellsFromField();
                Controller.View.FieldComponent.CurrentShapeComponent.OnEndDrag(null);
                PopUpManager.Instance.OpenPopUp<PausePopUpController>(Controller).ChangeState += Controller.OnChangeState;
            }
        }
    }
}
