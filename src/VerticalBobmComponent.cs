/*
 * BaseComponent subclass with no members of its own.
 */
using FourCrush.Scenes.Game;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VerticalBobmComponent : BaseComponent
{

}
