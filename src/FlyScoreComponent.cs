/*
 * Pooled "+score" popup. Initialize sets the text. Spawning starts three parallel 2-second tweens:
 * a local rise of 150 units, a scale to 3 and a fade of the text to zero. The fade's completion
 * triggers OnDespawn.
 */
using DG.Tweening;
using FourCrush.Scenes.Game;
using UnityEngine;
using UnityEngine.UI;

public class FlyScoreComponent : BaseComponent
{
    [SerializeField] private Text _score;
    private Tweener _tweener;
    private float _flyDistance = 150;
    private float _scale = 3;
    private float _time = 2.0f;

    public void Initialize(int score)
    {
        _score.text = "+" + score;
    }

    protected override void OnSpawn()
    {
        base.OnSpawn();
        transform.DOLocalMoveY(_flyDistance, _time);
        transform.DOScale(_scale, _time);
        _tweener = _score.DOFade(0, _time);
        _tweener.OnComplete(OnDespawn);
    }

    protected override void OnDespawn()
    {
        base.OnDespawn();
        // Restores position, scale and opaque white colour so that the next spawn from the pool
        // starts from the same baseline.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        _score.color = Color.white;
    }
}
