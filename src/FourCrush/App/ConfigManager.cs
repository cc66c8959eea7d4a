/*
 * Groups read-only references to the field and shape configurations.
 */
using FourCrush.Scenes.Game.Config;

namespace FourCrush.App
{
    public class ConfigManager
    {
        private readonly FieldConfig _fieldConfig;
        private readonly ShapeConfig _shapeConfig;
    }
}
