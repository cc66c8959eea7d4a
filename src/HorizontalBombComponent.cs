using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SyroLio.Audio;

public class HorizontalBombComponent : EffectComponent
{
    
}
