/*
 * Serializable pair of CellType and ElementType. The copy constructor and Clone each build a new
 * instance holding the same two values. Clear resets an existing instance to EMPTY/NONE, while
 * Empty returns a new one with those values. The copy constructor throws on a null argument.
 */
using FourCrush.Scenes.Game.States;
using System;
using UnityEngine;

namespace FourCrush.Scenes.Game.Domain
{
    [Serializable]
    public class CellData : ICloneable
    {
        public CellType CellType;
        public ElementType ElementType;

        public CellData(CellData data)
        {
            CellType = data.CellType;
            ElementType = data.ElementType;
        }

        public CellData()
        {
        }

        public object Clone()
        {
            return new CellData
            {
                CellType = CellType,
                ElementType = ElementType,
            };
        }

        public void Clear()
        {
            CellType = CellType.EMPTY;
            ElementType = ElementType.NONE;
        }
        
        public static CellData Empty()
        {
            return new CellData { CellType = CellType.EMPTY, ElementType = ElementType.NONE };
        }
    }
}
