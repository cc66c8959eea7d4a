/*
 * Runs immediately on start: it destroys the occupied cells in a square around a target cell, adds
 * the points to the score and finishes. args[0] must be the GameSceneController and args[1] the
 * target CellComponent.
 */
using System.Collections.Generic;
using FourCrush.Scenes.Game.Utils;
using SyroLio.Core;
using UnityEngine;

namespace FourCrush.Scenes.Game.Commands
{
    public class BombCommand : StateCommand
    {
        protected Vector2Int _position;
        protected List<CellComponent> _selectedCells;
        protected GameSceneController _controller;
        
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            
            Execute(args);
        }

        protected void Execute(params object[] args)
        {
            _controller = (GameSceneController) args[0];
            var cell = (CellComponent) args[1];
            _position = cell.Position;
            _selectedCells = SelectedArea();
            _controller.View.Model.CurrentScore += _controller.FieldController.TryDestroyCellsInField(_selectedCells);
            // Flags the view model as changed so its observers pick up the new score.
            _controller.View.Model.SetChanged();
            _selectedCells.Clear();
            
            FinishCommand();
        }

        protected virtual List<CellComponent> SelectedArea()
        {
            // The area starts two cells up and left of the target, so a target at (5,5) gives an
            // area whose origin is (3,3), with a side of BOOSTER_BOMB_RADIUS.
            return FieldAnalyzer.CalculateUsedCellsInArea(_controller.FieldController.Model.CellMap, _position - new Vector2Int(2,2), GameSettings.BOOSTER_BOMB_RADIUS);
        }
    }
}
