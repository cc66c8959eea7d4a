/*
 * Slot on the field or in a shape that pairs a CellData with the pooled element drawn in it.
 * Initialize stores both and resets the element's draw layers. DestroyJar and DespawnJar put the
 * element back on its default layer, release it, then Clean resets the data to empty and drops the
 * reference.
 */
using FourCrush.Scenes.Game.Pool;
using FourCrush.Scenes.Game.Domain;
using UnityEngine;
using FourCrush.Scenes.Game.States;
using UnityEngine.UI;

namespace FourCrush.Scenes.Game
{
    public class CellComponent : BaseComponent
    {
        public PoolElement JarElement;
        
        public GameObject Glow;
        
        public Vector2Int Position;

        private RectTransform _rect;
        /// <summary>
        /// Looks up the RectTransform once and caches it, so later calls skip GetComponent.
        /// </summary>
        public RectTransform Rect
        {
            get
            {
                if (_rect == null)
                {
                    _rect = GetComponent<RectTransform>();
                }
                return _rect;
            }
        }

        [SerializeField] private CellData _data;
        public CellData Data => _data;

        public override void Clean()
        {
            _data = CellData.Empty();
            JarElement = null;
        }
        
        public virtual void Initialize(CellData data, PoolElement element)
        {
            _data = data;
            JarElement = element;
            ToDefaultLayer();
        }
        
        public virtual void DestroyJar()
        {
            // A slot that is already empty returns here, so repeated release calls do nothing.
            if (JarElement == null)
            {
                return;
            }
            ToDefaultLayer();
            JarElement.Destroy();
            // Clean must come after the release call, because it nulls JarElement and the
            // reference would otherwise be lost before Destroy runs.
            Clean();
        }

        public virtual void DespawnJar()
        {
            if (JarElement == null)
            {
                return;
            }
            ToDefaultLayer();
            JarElement.Despawn();
            Clean();
        }

        private void ToDefaultLayer()
        {
            // Unity's boolean test on an Object is false for null and for destroyed objects alike.
            if (JarElement)
            {
                // Both casts assume the stored element is a NightModeCellElement; any other
                // PoolElement type throws InvalidCastException here.
                var cell = (CellElement)JarElement;
                LayerManger.SetLayer(cell.Image, Queue.TRSPRNT_P100);
                var night = (NightModeCellElement)cell;
                if (night.NightFrame)
                {
                    // Keeps the night frame 5 above the image's TRSPRNT_P100 layer. This undoes
                    // the P200 layering that ShapeComponent applies.
                    LayerManger.SetLayer(night.NightFrame, Queue.TRSPRNT_P100.GetHashCode() + 5);
                }
            }
        }
    }
}
