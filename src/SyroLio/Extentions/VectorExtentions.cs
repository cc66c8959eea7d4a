/*
 * Extension helpers that return a new Vector3 with one or two components replaced or shifted by a
 * float, leaving the rest unchanged. Vector3 is a struct, so the caller must assign the result
 * back, for example transform.position = transform.position.YAdd(1f).
 */
using UnityEngine;

namespace SyroLio.Extentions
{
    public static class VectorExtentions
    {
        /// <summary>
        /// Subtracts from x only: (1, 2, 3).XDeduct(0.5f) gives (0.5, 2, 3).
        /// </summary>
        public static Vector3 XDeduct(this Vector3 v3, float v) => new Vector3(v3.x - v, v3.y, v3.z);
        public static Vector3 XAdd(this Vector3 v3, float v) => new Vector3(v3.x + v, v3.y, v3.z);
        public static Vector3 XSet(this Vector3 v3, float v) => new Vector3(v, v3.y, v3.z);

        public static Vector3 YSet(this Vector3 v3, float v) => new Vector3(v3.x, v, v3.z);
        public static Vector3 YAdd(this Vector3 v3, float v) => new Vector3(v3.x, v3.y + v, v3.z);

        public static Vector3 ZAdd(this Vector3 v3, float v) => new Vector3(v3.x, v3.y, v3.z + v);
        public static Vector3 ZSet(this Vector3 v3, float v) => new Vector3(v3.x, v3.y, v);


        public static Vector3 XYSet(this Vector3 v3, float x, float y) => new Vector3(x, y, v3.z);
    }

}
