/*
 * Sound manager that loads each effect's clip from Resources by its enum name, for example
 * "Sounds/Button".
 */
using SyroLio.UI;
using UnityEngine;

namespace FourCrush.UI
{
    public sealed class SoundManager : AbstractSoundManager<SoundManager, SoundEffect, MusicTheme>
    {
        protected override AudioClip GetEffectClip(SoundEffect effect)
        {
            return Resources.Load<AudioClip>("Sounds/" + effect);
        }
    }
}
