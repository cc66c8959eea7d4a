/*
 * Reads the three boosters' names and prices from a JSON file loaded from resources; the base
 * class always receives FileName.
 */
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace FourCrush.UI.Game.Popups
{
    public class PoweUpConfig : Config<PoweUpConfig, JsonSerializationPolicy>
    {
        /// <summary>
        /// The booster shop passes this name to LoadFromResources.
        /// </summary>
        public static readonly string FileName = "powerUp_config.json";
        
        public PoweUpConfig(string name = "") : base(FileName)
        {
        }

        public BoosterData Boost5x5;
        public BoosterData BoostRotate;
        public BoosterData BoostRemove;
    }
}
