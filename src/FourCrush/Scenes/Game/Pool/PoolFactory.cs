/*
 * Holds a static map from a component type to a prefab path template with a {0} slot, filled once
 * in the static constructor.
 */
#region USING_DIRECTIVES

using System;
using System.Collections.Generic;
using FourCrush.Scenes.Game.States;

#endregion

namespace FourCrush.Scenes.Game.Pool {
    public static class PoolFactory {
        #region MEMBERS

        private static readonly Dictionary<Type, string> _mapElements;

        #endregion


        static PoolFactory() {
            _mapElements = new Dictionary<Type, string> {
                {typeof(PartsThrowEffectComponent), "Game/VFX/CELLS/VFX - {0}_CELL"}
            };
        }
    }
}
