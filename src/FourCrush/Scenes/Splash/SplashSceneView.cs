/*
 * Empty view component that gives the splash controller a typed view to reference.
 */
using UnityEngine;
using SyroLio.UI;

namespace FourCrush.Scenes.Splash
{
    public sealed class SplashSceneView : MGComponent
    {
    }
}
