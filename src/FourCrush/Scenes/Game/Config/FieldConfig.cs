/*
 * JSON-serialized save of the field state: the cell array, the current and next shapes, the score
 * and a default-config flag, all stored under field_config.json.
 */
using FourCrush.Scenes.Game.Domain;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace FourCrush.Scenes.Game.Config
{
    public class FieldConfig : SyroLio.Configs.Config<FieldConfig, JsonSerializationPolicy>
    {
        public static readonly string FileName = "field_config.json";
        
        public bool IsDefaultConfig;
        public CellData[] Cells;
        public ShapeCellConfig СurrentShape;
        public ShapeCellConfig NextShape;
        public int Score;

        public FieldConfig(string name = "") : base(FileName)
        {
        }

        public static void Reset()
        {
            // Reset overwrites the saved file with the copy loaded from resources under the same
            // name.
            FieldConfig config = LoadFromResources(FileName);
            config.Save(FileName);
        }
    }
}
