/*
 * Pooled element base that gives game components empty virtual Destroy, Clean and Initialize hooks
 * to override.
 */
using FourCrush.Scenes.Game.Pool;
using UnityEngine;

namespace FourCrush.Scenes.Game
{
    public class BaseComponent : PoolElement
    {
        public virtual void Destroy()
        {
        }

        public virtual void Clean()
        {
        }
        
        public virtual void Initialize()
        {
        }
    }
}
