/*
 * Pooled visual for a cell's jar. Destroy switches on the effect and hides the jar and glow, then
 * after two seconds OnDestroyed restores the default visuals and despawns the element.
 */
using FourCrush.Scenes.Game.Pool;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.Scenes.Game
{
    public class CellElement : PoolElement
    {
        [SerializeField]
        protected GameObject _vfx;
        
        [SerializeField]
        protected GameObject _jar;
        
        [SerializeField]
        protected GameObject _glow;
        
        [SerializeField]
        protected Image _image;
        
        internal Image Image
        {
            get { return _image; }
        }
        
        public override void Destroy()
        {
            _vfx.SetActive(true);
            _jar.SetActive(false);
            _glow.SetActive(false);
            
            // The visuals are restored before OnDespawn, so an element reused from the pool starts
            // with its jar visible and the effect hidden.
            SyroLio.Coroutine.CoroutineRunner.Wait(2f, OnDestroyed); 
            
            base.Destroy();
        }

        public void ShowGlowImage(bool isActive)
        {
            _glow.SetActive(isActive);
        }
        
        protected virtual void OnDestroyed()
        {
            _vfx.SetActive(false);
            _glow.SetActive(false);
            _jar.SetActive(true);
            
            OnDespawn();
        }
    }
}
