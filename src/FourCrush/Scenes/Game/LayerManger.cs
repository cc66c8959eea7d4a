/*
 * Extension methods that give a UI graphic a material with a chosen render queue. They keep one
 * cached material per pair of render queue and shader.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace FourCrush.Scenes.Game
{
    public static class LayerManger
    {
        static Dictionary<Key, Material> _cachedMaterials = new Dictionary<Key, Material>();

        /// <summary>
        /// Uses the Queue value's hash code as the render queue number and otherwise behaves like
        /// the int overload.
        /// </summary>
        public static void SetLayer(this MaskableGraphic maskableGraphic, Queue renderQueue)
        {
            Key key = new Key
            {
                renderQueue = renderQueue.GetHashCode(),
                shader = maskableGraphic.material.shader
            };

            Material newMat;
            if (_cachedMaterials.ContainsKey(key))
            {
                newMat = _cachedMaterials[key];
            }
            else
            {
                // Built from the shader alone, so the graphic's other material properties are not
                // carried over. All graphics with the same shader and queue share this one
                // instance.
                newMat = new Material(maskableGraphic.material.shader);
                _cachedMaterials.Add(key, newMat);
            }
            newMat.renderQueue = renderQueue.GetHashCode();
            maskableGraphic.material = newMat;
        }

        public static void SetLayer(this MaskableGraphic maskableGraphic, int renderQueue)
        {
            Key key = new Key
            {
                renderQueue = renderQueue,
                shader = maskableGraphic.material.shader
            };

            Material newMat;
            if (_cachedMaterials.ContainsKey(key))
            {
                newMat = _cachedMaterials[key];
            }
            else
            {
                newMat = new Material(maskableGraphic.material.shader);
                _cachedMaterials.Add(key, newMat);
            }
            newMat.renderQueue = renderQueue;
            maskableGraphic.material = newMat;
        }
    }
}
