/*
 * Plays the rewarded-ad popup's reward animation with DOTween. Over 1.3 seconds the loading text
 * fades out, the halo turns yellow, the coin and halo slide to local x -70, and the coin label
 * slides to +70.
 */
using DG.Tweening;
using SyroLio.Coroutine;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;

public class LoadingRewardedAdsView : MGMonoBehaviour
{
    public Text LoadingText;
    public Text OneCoin;
    public Image ShadowImg;
    public Image Coin;
    public Image Halo;
    float _duration = 1.3f;

    public void AnimateReward()
    {
        LoadingText.DOColor(Color.clear, _duration);
        Halo.DOColor(Color.yellow, _duration);
        OneCoin.transform.DOLocalMoveX(70f, _duration);
        Coin.transform.DOLocalMoveX(-70f, _duration);
        // FastBeyond360 makes a target of 360 degrees give one full spin instead of no rotation.
        Halo.transform.DORotate(new Vector3(0, 0, 360), _duration, RotateMode.FastBeyond360);
        Halo.transform.DOLocalMoveX(-70f, _duration);
    }
}
