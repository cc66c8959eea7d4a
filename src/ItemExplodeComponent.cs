/*
 * EffectComponent subclass with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;

public class ItemExplodeComponent : EffectComponent
{

}
