/*
 * Bomb command variant whose affected area is whatever FieldAnalyzer.CalculateCrossCells returns
 * for the command's position on the model cell map.
 */
using System.Collections.Generic;
using FourCrush.Scenes.Game.Pool;
using FourCrush.Scenes.Game.Utils;
using SyroLio.Core;
using UnityEngine;

namespace FourCrush.Scenes.Game.Commands
{
    public class CrossBombComand : BombCommand
    {
        protected override List<CellComponent> SelectedArea()
        {
            return FieldAnalyzer.CalculateCrossCells(_controller.FieldController.Model.CellMap, _position);
        }
    }
}
