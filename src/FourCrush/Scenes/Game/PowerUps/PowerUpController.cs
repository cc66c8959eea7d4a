/*
 * Runs the bomb, rotate and remove boosters for the game scene and tracks the active one in a
 * PowerUpModel. OnPowerUp blocks shape dragging, dispatches by type, then marks the app and view
 * models changed. Each booster checks the player's stock in the app model and opens the boosters
 * shop instead of running when none is left. Otherwise Terminate undoes the previous power-up's
 * effects, and PowerUpExecute stops any running command and starts the new one, whose completion
 * calls the caller's callback. Initialize must run so that ending a shape drag during rotate can
 * consume a rotate charge.
 */
using System;
using FourCrush.App;
using FourCrush.Scenes.Game.Commands;
using FourCrush.Scenes.Game.Config;
using FourCrush.UI.Game.Popups;
using System.Linq;
using SyroLio.Configs;
using SyroLio.Core;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using UnityEngine;

namespace FourCrush.Scenes.Game.PowerUps {
    public class PowerUpController {
        private GameSceneController _sceneController;
        private PowerUpModel _powerUpModel;

        public PowerUpController(GameSceneController sceneController) {
            _powerUpModel = new PowerUpModel();
            _sceneController = sceneController;
        }
        public PowerUpModel Model {
            get { return _powerUpModel; }
        }

        public void Initialize() {
            // Each call adds another drag handler. Reset then turns any boosters still held into
            // coins.
            _sceneController.View.FieldComponent.CurrentShapeComponent.DragEnded += OnShapeDragEnded;
            Reset();
        }

        public void OnPowerUp(PowerUpType powerUpType, Action<StateCommand> onExecuted, Action<bool> onDragShape) {
            // Dragging is disabled before dispatch. The branches below turn it back on when they
            // cancel or open the shop.
            onDragShape.Invoke(false);
            CommandCall(powerUpType, onExecuted, onDragShape);

            AppController.Instance.Model.SetChanged();
            _sceneController.View.Model.SetChanged();
        }

        private void CommandCall(PowerUpType powerUpType, Action<StateCommand> onExecuted, Action<bool> onDragShape) {
            switch(powerUpType) {
                case PowerUpType.BOMB:
                    Bomb(powerUpType, onExecuted, onDragShape);
                    break;
                case PowerUpType.ROTATE:
                    Rotate(powerUpType, onExecuted, onDragShape);
                    break;
                case PowerUpType.REMOVE:
                    Remove(powerUpType, onExecuted, onDragShape);
                    break;
            }
        }

        public void Bomb(PowerUpType powerUpType, Action<StateCommand> onExecuted, Action<bool> onDragShape) {
            // Pressing bomb while bomb is active turns it off: Terminate restores the bomb count
            // cached at activation, dragging is re-enabled, and the running command is stopped.
            if(_powerUpModel.PowerUpType == PowerUpType.BOMB) {
                Terminate(powerUpType);
                onDragShape.Invoke(true);

                if(_powerUpModel.CurrentCommand) {
                    _powerUpModel.CurrentCommand.Stop();
                }
            }
            else {
                if(OpenBoosterShop(AppController.Instance.Model.Bombs, onDragShape)) {
                    return;
                }

                // The stock is cached before the decrement below, so a cancel through Terminate
                // can return the charge. For example, with 3 bombs the cache holds 3, the stock
                // drops to 2, and cancelling sets it back to 3.
                _powerUpModel.BombsCount = AppController.Instance.Model.Bombs;
                Debug.Log("Cached value: " + _powerUpModel.BombsCount);

                // Terminate runs before the type is set to BOMB, so it undoes the previously
                // active power-up rather than this one.
                Terminate(powerUpType);
                _powerUpModel.PowerUpType = powerUpType;
                PowerUpExecute<BoosterBombCommand>(command => {
                    // Once the command reports execution, the type is cleared, so a later
                    // Terminate no longer restores the cached count and the charge stays spent.
                    _powerUpModel.PowerUpType = PowerUpType.NONE;
                    onExecuted.SafeInvoke(command);
                });

                AppController.Instance.Model.Bombs--;
            }
        }

        public void Rotate(PowerUpType powerUpType, Action<StateCommand> onExecuted, Action<bool> onDragShape) {
            // Only the first press checks the stock and saves the current shape. Pressing again
            // while rotating goes straight to starting a fresh rotate command. The charge is
            // consumed in OnShapeDragEnded, not here.
            if(_powerUpModel.PowerUpType != PowerUpType.ROTATE) {
                if(OpenBoosterShop(AppController.Instance.Model.Rotates, onDragShape)) {
                    return;
                }

                // The shape's Cells and Offset are kept in a new config so Terminate can put the
                // original shape back if rotation is cancelled.
                var cachedShape = new ShapeCellConfig {
                    Cells = _sceneController.FieldController.Model.CurrentShapeCells.Cells,
                    Offset = _sceneController.FieldController.Model.CurrentShapeCells.Offset
                };
                _powerUpModel.CachedShape = cachedShape;

                Terminate(powerUpType);
                _powerUpModel.PowerUpType = powerUpType;
                _sceneController.View.RotatePowerUpComponent.RotateSetActive(true);
            }

            PowerUpExecute<BoosterRotateShapeCommand>(onExecuted);
        }

        public void Remove(PowerUpType powerUpType, Action<StateCommand> onExecuted, Action<bool> onDragShape) {
            if(OpenBoosterShop(AppController.Instance.Model.Removes, onDragShape)) {
                return;
            }

            Terminate(powerUpType);

            // After the command runs, a lost field moves the state machine to GameRewardState
            // before the caller's callback is invoked.
            PowerUpExecute<BoosterRemoveShapeCommand>(command => {
                if(_sceneController.FieldController.IsLose(false)) {
                    _sceneController.StateMachine.ApplyState<States.GameRewardState>();
                }
                onExecuted.SafeInvoke(command);
            });
        }

        /// <summary>
        /// A pending rotate gets the shape cached at activation back, and an active bomb gets its
        /// cached count back. Then the type is cleared, the rotate control is hidden and the
        /// current shape view is rebuilt.
        /// </summary>
        public void Terminate(PowerUpType powerUpType = PowerUpType.NONE) {
            if(_powerUpModel.PowerUpType == PowerUpType.ROTATE && _powerUpModel.CachedShape != null) {
                _sceneController.FieldController.Model.CurrentShapeCells = _powerUpModel.CachedShape;
                _powerUpModel.CachedShape = null;
            }
            if(_powerUpModel.PowerUpType == PowerUpType.BOMB && _powerUpModel.BombsCount > 0) {
                AppController.Instance.Model.Bombs = _powerUpModel.BombsCount;
            }

            _powerUpModel.PowerUpType = PowerUpType.NONE;
            _sceneController.View.RotatePowerUpComponent.RotateSetActive(false);

            // The view is rebuilt from the model's current cells and offset, so it shows a shape
            // restored above.
            var cachedShape = new ShapeCellConfig {
                Cells = _sceneController.FieldController.Model.CurrentShapeCells.Cells,
                Offset = _sceneController.FieldController.Model.CurrentShapeCells.Offset
            };
            _sceneController.View.FieldComponent.CurrentShapeComponent.InitializeCells(cachedShape, _sceneController.FieldController.Pool);
        }

        private void OnShapeDragEnded(RectTransform rect) {
            // A drag that ends during rotate with selected cells counts as placing the rotated
            // shape. One charge is consumed, and the type is set to NONE before Terminate, so the
            // rotated shape is kept rather than restored.
            if(_powerUpModel.PowerUpType == PowerUpType.ROTATE && _sceneController.FieldController.Model.SelectedCellMap.Any()) {
                AppController.Instance.Model.Rotates--;
                _powerUpModel.PowerUpType = PowerUpType.NONE;
                Terminate();
            }
        }

        /// <summary>
        /// Every booster still held is converted into coins at its configured price, and then all
        /// three counts are zeroed. For example, 2 bombs at price 50 add 100 coins.
        /// </summary>
        public void Reset() {
            var config = PoweUpConfig.LoadFromResources(PoweUpConfig.FileName);
            _sceneController.View.Model.Coins += config.Boost5x5.Price * AppController.Instance.Model.Bombs;
            _sceneController.View.Model.Coins += config.BoostRotate.Price * AppController.Instance.Model.Rotates;
            _sceneController.View.Model.Coins += config.BoostRemove.Price * AppController.Instance.Model.Removes;

            AppController.Instance.Model.Bombs = 0;
            AppController.Instance.Model.Rotates = 0;
            AppController.Instance.Model.Removes = 0;

            _sceneController.View.RotatePowerUpComponent.RotateSetActive(false);
        }

        /// <summary>
        /// Returns true when the stock is zero or less, which tells the caller to stop. Dragging is
        /// re-enabled only when no command is running, and closing the shop marks the view model
        /// changed.
        /// </summary>
        public bool OpenBoosterShop(int boosterCount, Action<bool> onDragShape) {
            if(boosterCount <= 0) {
                if(!_powerUpModel.CurrentCommand) {
                    onDragShape.SafeInvoke(true);
                }
                var popUpController = PopUpManager.Instance.OpenPopUp<BoostersShopPopUpController>();
                popUpController.Closed += (popUp) => {
                    _sceneController.View.Model.SetChanged();
                };

                return true;
            }

            return false;
        }

        public void PowerUpExecute<T>(Action<StateCommand> onExecuted) where T : PowerUpCommand, new() {
            // Any running command is stopped before a new one starts, so commands started here
            // never overlap.
            if(_powerUpModel.CurrentCommand) {
                _powerUpModel.CurrentCommand.Stop();
            }
            _powerUpModel.CurrentCommand = MonoCommand.Execute<T>(_sceneController);
            _powerUpModel.CurrentCommand.OnExecute += onExecuted;
        }
    }
}
