/*
 * A JSON-serialized config that wraps AppModel and is always stored under global_config.json.
 */
using FourCrush.App;
using SyroLio.Configs;
using SyroLio.Core;
using SyroLio.Data.Serialization;

namespace Sources.FourCrush.Configs
{
    public class GlobalConfig : Config<GlobalConfig, JsonSerializationPolicy>
    {
        public static readonly string FileName = "global_config.json";

        public AppModel Model;
        /// <summary>
        /// The name argument is ignored, because base always receives FileName.
        /// </summary>
        public GlobalConfig(string name = "") : base(FileName)
        {
        }
    }
}
