/*
 * Singleton that owns one AudioSource, added in Init, and plays effects as one-shots so several
 * can overlap; subclasses map each effect key to a clip. Init must have run before PlayEffect.
 */
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI
{
    public abstract class AbstractSoundManager<TManager, TEffect, TTheme> : MonoSingleton<TManager>
        where TManager : AbstractSoundManager<TManager, TEffect, TTheme>
    {
        private AudioSource _audioSource;

        protected override void Init()
        {
            base.Init();
            _audioSource = gameObject.AddComponent<AudioSource>();
        }

        public void PlayEffect(TEffect effect)
        {
            _audioSource.PlayOneShot(GetEffectClip(effect));
        }

        protected abstract AudioClip GetEffectClip(TEffect effect);
    }
}
