/*
 * Bomb command variant whose affected area is whatever FieldAnalyzer.CalculateHorizontalCells
 * returns for its position on the model cell map.
 */
using System.Collections.Generic;
using FourCrush.Scenes.Game.Pool;
using FourCrush.Scenes.Game.Utils;
using UnityEngine;

namespace FourCrush.Scenes.Game.Commands
{
    public class HorizontalBombCommand : BombCommand
    {
        protected override List<CellComponent> SelectedArea()
        {
            return FieldAnalyzer.CalculateHorizontalCells(_controller.FieldController.Model.CellMap, _position);
        }
    }
}
