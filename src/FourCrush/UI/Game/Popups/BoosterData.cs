/*
 * Name and coin price of one booster, read from the power-up config.
 */
using System;

namespace FourCrush.UI.Game.Popups
{
    [Serializable]
    public class BoosterData
    {
        public string Name;
        public int Price;
    }
}
