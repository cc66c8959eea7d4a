/*
 * EffectComponent subclass with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HorizontalBombComponent : EffectComponent
{
    
}
