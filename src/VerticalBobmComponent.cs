using FourCrush.Scenes.Game;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SyroLio.Audio;

public class VerticalBobmComponent : BaseComponent
{

}
