/*
 * Mutable state PowerUpController shares: running command, active type, cached bomb count and
 * cached shape.
 */
using FourCrush.Scenes.Game.Commands;
using FourCrush.Scenes.Game.Config;

namespace FourCrush.Scenes.Game.PowerUps {
    public class PowerUpModel {
        public PowerUpCommand CurrentCommand;
        public PowerUpType PowerUpType;
        public int BombsCount;
        public ShapeCellConfig CachedShape;
    }
}
