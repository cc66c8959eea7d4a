/*
 * Holder for lists of grouped cell coordinates and booster coordinates; both start as empty lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FourCrush.Scenes.Game.Domain
{
    public class CellSetsData
    {
        public List<List<Vector2Int>> CellSets = new List<List<Vector2Int>>();
        public List<Vector2Int> BoosterSets = new List<Vector2Int>();
    }
}
