/*
 * Burst effect that replays on each enable. Every part image is first reset to the centre, zero
 * rotation, 70×70 size and full alpha, so a reused object starts fresh. It is then tweened over
 * one second outward, rotated 50 degrees, shrunk to 45×45 and faded out.
 */
using System.Collections.Generic;
using SyroLio.Extentions;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;

public class PartsThrowEffectComponent : EffectComponent
{
    [SerializeField] private List<Image> _partsImages;
    private float _duration = 1f;

    private void OnEnable()
    {
        for (int i = 0; i < _partsImages.Count; i++)
        {
            _partsImages[i].rectTransform.anchoredPosition = Vector2.zero;
            _partsImages[i].rectTransform.rotation = Quaternion.identity;
            _partsImages[i].rectTransform.sizeDelta = new Vector2(70, 70);
            _partsImages[i].color = new Color(_partsImages[i].color.r, _partsImages[i].color.g, _partsImages[i].color.b, 1);

            // The radius is a random value from 35 to 70, and the same value is used for both
            // axes, so the end point lies on a circle.
            float randomSize = Random.Range(.5f, 1f) * 70;
            Vector2 endPos = new Vector2(randomSize, randomSize);
            // Spreads the parts evenly, offset by half a step. With 4 parts, part 0 gets −π/4, so
            // sin gives x ≈ −0.71r and cos gives y ≈ 0.71r, which is up and to the left.
            float angle = -(float)i / _partsImages.Count * 2f * Mathf.PI - Mathf.PI / _partsImages.Count;
            endPos.x *= (float)Math.Sin(angle);
            endPos.y *= (float)Math.Cos(angle);

            _partsImages[i].rectTransform.DOAnchorPos(endPos, _duration);
            _partsImages[i].rectTransform.DOLocalRotate(new Vector3(0, 0, 50), _duration);
            _partsImages[i].rectTransform.DOSizeDelta(new Vector2(45, 45), _duration);
            _partsImages[i].DOFade(0, _duration);
        }
    }
}
