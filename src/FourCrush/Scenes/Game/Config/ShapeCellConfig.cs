/*
 * Serializable shape description: a flat Cells array in row-major order, an Offset that
 * ShapeComponent applies to its pivot, and a Complexity byte.
 */
using FourCrush.Scenes.Game.Domain;
using System;
using UnityEngine;

namespace FourCrush.Scenes.Game.Config
{
    [System.Serializable]
    public class ShapeCellConfig
    {
        public CellData[] Cells;
        public Vector2 Offset;
        public byte Complexity;

        public ShapeCellConfig()
        {
        }

        public ShapeCellConfig(CellData[] cells, Vector2 offset, byte complexity)
        {
            Cells = cells;
            Offset = offset;
            Complexity = complexity;
        }

        /// <summary>
        /// Makes a deep copy: each CellData is rebuilt, so editing the copy's cells leaves the
        /// source untouched. A null conf or a null Cells array throws.
        /// </summary>
        public ShapeCellConfig(ShapeCellConfig conf)
        {
            Cells = new CellData[conf.Cells.Length];
            for (int i = 0; i < conf.Cells.Length; i++)
            {
                Cells[i] = new CellData(conf.Cells[i]);
            }
            Offset = conf.Offset;
            Complexity = conf.Complexity;
        }
    }
}
