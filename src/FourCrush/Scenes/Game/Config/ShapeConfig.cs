/*
 * JSON-serialized list of ShapeCellConfig definitions; the constructor always passes the fixed
 * shapes_config.json file name to the base config.
 */
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace FourCrush.Scenes.Game.Config
{
    public class ShapeConfig : SyroLio.Configs.Config<ShapeConfig, JsonSerializationPolicy>
    {
        public const string FileName = "shapes_config.json";

        public ShapeConfig(string name = "") : base(FileName)
        {
        }
        
        public List<ShapeCellConfig> Shapes;
    }
}
