/*
 * Struct pairing an integer render queue with a shader.
 */
using UnityEngine;

namespace FourCrush.Scenes.Game
{
    public struct Key
    {
        public int renderQueue;
        public Shader shader;
    }
}
