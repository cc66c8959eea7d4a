/*
 * Animated score counter. StartScoreAnim runs a coroutine that steps CurrentScore toward the
 * target while the text swells to 1.1 and the glow fades in. It then snaps to the exact target and
 * eases both effects back over one second.
 */
using DG.Tweening;
using SyroLio.Coroutine;
using SyroLio.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreComponent : MGComponent
{
    [SerializeField] private Text _scoreText;
    [SerializeField] private Image _scoreGlow;

    private float _fadeTimer = 1.0f;

    public int CurrentScore { get; private set; }

    public void StartScoreAnim(int score)
    {
        CoroutineRunner.Run(StartCounter(score));
    }

    private IEnumerator StartCounter(int score)
    {
        float delta = score - CurrentScore;
        // No change exits immediately, without starting any tweens.
        if (delta == 0)
        {
            yield break;
        }
        _scoreText.transform.DOScale(1.1f, _fadeTimer);
        _scoreGlow.DOFade(1, _fadeTimer);
        int factor = (int)(delta / 50f);
        if (delta > 0)
        {
            if (factor == 0)
            {
                factor = 1;
            }
            while (CurrentScore < score)
            {
                CurrentScore += factor;
                _scoreText.text = CurrentScore.ToString();
                // Gains over 100 advance once per frame. Smaller gains wait 1/delta seconds per
                // step, so a gain of 30 takes 30 steps of 1/30 s, about one second.
                if (delta > 100)
                    yield return new WaitForEndOfFrame();
                else
                    yield return new WaitForSeconds(1f / delta);
            }
        }
        else
        {
            if (factor == 0)
            {
                factor = -1;
            }
            while (CurrentScore > score)
            {
                CurrentScore += factor;
                _scoreText.text = CurrentScore.ToString();
                yield return new WaitForEndOfFrame();
            }
        }
        // Clamps any overshoot left by a step that does not divide the change evenly.
        CurrentScore = score;
        _scoreText.text = score.ToString();
        CounterFinish();
    }

    private void CounterFinish()
    {
        _scoreGlow.DOFade(0, _fadeTimer);
        _scoreText.transform.DOScale(1, _fadeTimer);
    }
}
