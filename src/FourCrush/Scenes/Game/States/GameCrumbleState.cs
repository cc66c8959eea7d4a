/*
 * Settles the field after a shape drop or at startup. With no selected cells, it only redraws the
 * current and next shapes and moves to GamePlayState, or to GameRewardState if the field is lost.
 * Otherwise it advances the shape queue, adds the score from destroying cells, and waits a frame
 * in a coroutine. After that frame it saves the field, checks for a loss, counts the step and
 * returns to play.
 */
#region USING_DIRECTIVES

using System.Collections;
using System.Linq;
using FourCrush.App;
using FourCrush.Scenes.Game.Config;
using FourCrush.UI.Game.Popups;
using SyroLio.Coroutine;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

#endregion

namespace FourCrush.Scenes.Game.States {


public class GameCrumbleState : GameState {
	#region MEMBERS

	private FieldModel _model {
		get { return Controller.FieldController.Model; }
	}
	#endregion


	#region COMPONENTS

	private DraggableShapeComponent _currentShapeComponent;
	private ShapeComponent _nextShapeComponent;

	StateCommand _cachedCommand = null;
	#endregion

	protected override void OnStart(object[] args) {

		base.OnStart(args);

		_nextShapeComponent = Controller.View.FieldComponent.NextShapeComponent;
		_currentShapeComponent = Controller.View.FieldComponent.CurrentShapeComponent;

		// An empty selection means nothing was placed, as when arriving from
		// GameInitializationState, so no step is counted and nothing is saved.
		if(!_model.SelectedCellMap.Any()) {
			_currentShapeComponent.InitializeCells(_model.CurrentShapeCells,
					FieldController.Pool);
			_nextShapeComponent.InitializeCells(_model.NextShapeCells,
					FieldController.Pool);

			if(Controller.FieldController.IsLose()) {
				Controller.StateMachine.ApplyState<GameRewardState>();
				return;
			}

			Controller.StateMachine.ApplyState<GamePlayState>();
			return;
		}

		_model.SelectedCellMap.Clear();

		// The next shape becomes current, and a newly generated shape takes its place as next.
		_model.CurrentShapeCells = new ShapeCellConfig(_model.NextShapeCells);
		_model.NextShapeCells = Controller.FieldController.GenerateShapeData();

		_currentShapeComponent.InitializeCells(_model.CurrentShapeCells,
				FieldController.Pool);
		_nextShapeComponent.InitializeCells(_model.NextShapeCells,
				FieldController.Pool);

		View.Model.CurrentScore += Controller.FieldController
				.TryDestroyCellsInField();

		// The rest runs after WaitForEndOfFrame, so OnStart returns before the save, the loss
		// check and the next state change.
		CoroutineRunner.Run(AfterDelayAction());
	}

	private IEnumerator AfterDelayAction() {
		yield return new WaitForEndOfFrame();
		SaveConfig();

		if(Controller.FieldController.IsLose()) {
			Controller.StateMachine.ApplyState<GameRewardState>();
			yield break;
		}

		_model.StepCount++;

		// A booster is added every tenth step: steps 10 and 20 add one, and step 9 does not.
		if(_model.StepCount > 0 && _model.StepCount % 10 == 0) {
			FieldController.AddBooster();
		}

		View.Model.SetChanged();
		Controller.StateMachine.ApplyState<GamePlayState>();
	}

	protected override void OnReleaseResources() {

	}

	private void SaveConfig() {
		// IsDefaultConfig is false, so GameInitializationState reloads these shapes instead of
		// generating new ones.
		var fieldConfig = new FieldConfig(string.Empty);
		fieldConfig.Cells = FieldController.GetFieldCells();
		fieldConfig.Score = Controller.View.Model.CurrentScore;
		fieldConfig.СurrentShape = Controller.FieldController.Model
				.CurrentShapeCells;
		fieldConfig.NextShape = Controller.FieldController.Model.NextShapeCells;
		fieldConfig.IsDefaultConfig = false;

		fieldConfig.Save(FieldConfig.FileName);
	}
	private void OnApplicationQuit() {
		SaveConfig();
	}

	private void OnApplicationPause(bool isPause) {
		// On resume, while the app is not already paused, the pause popup opens and its state
		// changes are routed to Controller.OnChangeState.
		if(!isPause && !AppController.Instance.Model.IsPaused) {
			PopUpManager.Instance.OpenPopUp<PausePopUpController>(Controller).ChangeState += Controller.OnChangeState;
		}
	}
}
}
