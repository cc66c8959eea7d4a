/*
 * Cell element with an extra serialized night-frame image, readable inside the assembly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.Scenes.Game
{
    public class NightModeCellElement : CellElement
    {
        [SerializeField]
        protected Image _nightFrame;

        internal Image NightFrame
        {
            get { return _nightFrame; }
        }
    }
}
