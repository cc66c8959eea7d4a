/*
 * Bomb command variant whose affected area is whatever FieldAnalyzer.CalculateVerticalCells
 * returns for its position on the model cell map.
 */
using System.Collections.Generic;
using FourCrush.Scenes.Game.Pool;
using FourCrush.Scenes.Game.Utils;
using UnityEngine;

namespace FourCrush.Scenes.Game.Commands
{
    public class VerticalBombCommand : BombCommand
    {
        protected override List<CellComponent> SelectedArea()
        {
            return FieldAnalyzer.CalculateVerticalCells(_controller.FieldController.Model.CellMap, _position);
        }
    }
}
