/*
 * Builds the game field at scene start. It initializes the pool manager once, creates empty cell
 * and selection maps, loads the shape templates and the saved field config, falling back to the
 * one in Resources, and sets the score. Shapes come from the saved config unless it is the
 * default, in which case both are generated. Every field cell then gets a pooled element for its
 * saved type, a grid position and a map entry, and booster cells are registered. The state then
 * passes to GameCrumbleState.
 */
#region USING_DIRECTIVES

using System.Collections.Generic;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Pool;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using UnityEngine;

#endregion

namespace FourCrush.Scenes.Game.States {
public class GameInitializationState : GameState {
    #region MEMBERS

    private FieldModel _model => Controller.FieldController.Model;
	#endregion

	protected override void OnStart(object[] args) {

		base.OnStart(args);

		// args must hold a bool at index 0. The cast throws if the value is missing or of another
		// type.
		var isDefaultConfig = (bool) args[0];

		if(!Controller.PoolManager.IsInitialized) {
			Controller.PoolManager.Initialize();
		}

		_model.CellMap = new Dictionary<Vector2Int, CellComponent>(
				GameSettings.FIELD_HEIGHT*GameSettings.FIELD_WIDTH);

		_model.SelectedCellMap = new List<CellComponent>();

		var shapeTemplates = ShapeConfig.LoadFromResources(ShapeConfig.FileName).Shapes;
		// A saved file takes priority, and a null result falls back to the config in Resources.
		var fieldConfig = FieldConfig.Load(FieldConfig.FileName)
				?? FieldConfig.LoadFromResources(FieldConfig.FileName);

		View.Model.CurrentScore = fieldConfig.Score;

		FieldController.Initialize(shapeTemplates);
		PowerUpController.Initialize();

		if(fieldConfig.IsDefaultConfig) {
			_model.NextShapeCells = Controller.FieldController.GenerateShapeData();
			_model.CurrentShapeCells = Controller.FieldController.GenerateShapeData();
		}
		else {
			_model.NextShapeCells = fieldConfig.NextShape;
			_model.CurrentShapeCells = fieldConfig.СurrentShape;
		}

		// index walks the cells row by row, so with width W, row r and column c is index r*W + c,
		// and Position stores (row, column).
		for(int vertIndex = 0, index = 0;
			vertIndex < GameSettings.FIELD_HEIGHT;
			vertIndex++) {
			for(int horIndex = 0;
				horIndex < GameSettings.FIELD_WIDTH;
				horIndex++) {

				// Cells must hold at least FIELD_HEIGHT times FIELD_WIDTH entries.
				var cellData = fieldConfig.Cells[index];
				var element = Controller.PoolManager
						.Spawn<PoolElement>(cellData.CellType,
								cellData.ElementType,
								View.FieldComponent.Cells[index].transform);

				// DespawnJar runs before Initialize attaches the new element.
				View.FieldComponent.Cells[index].DespawnJar();
				View.FieldComponent.Cells[index].Initialize(cellData, element);
				View.FieldComponent.Cells[index].Position = new Vector2Int(vertIndex, horIndex);
				_model.CellMap.Add(View.FieldComponent.Cells[index].Position, View.FieldComponent.Cells[index]);
				// element is null for cell types PrefabConstructor does not map, so only mapped
				// cells that are neither empty nor jars are registered as boosters.
				if(element != null && cellData.CellType != CellType.EMPTY &&
				   cellData.CellType != CellType.ELEMENT) {
					FieldController.AddBooster(View.FieldComponent.Cells[index]);
				}

				index++;
			}
		}

		View.Model.SetChanged();

		Controller.StateMachine.ApplyState<GameCrumbleState>();
	}
}
}
