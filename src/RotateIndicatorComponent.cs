/*
 * Arrow indicator that rotates on a cycle while enabled. Enabling pauses the last tween and starts
 * a repeating 2-second coroutine, and disabling stops it.
 */
using DG.Tweening;
using SyroLio.Coroutine;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

public class RotateIndicatorComponent : MGComponent
{
    [SerializeField] private Image arrowsImage;

    private Tweener _tweener;
    private Coroutine _rotateCoroutine;

    private void OnEnable()
    {
        _tweener.Pause();
        _rotateCoroutine = CoroutineRunner.EverySeconds(int.MaxValue, 2, Rotate, null);
    }

    private void OnDisable()
    {
        StopCoroutine(_rotateCoroutine);
    }

    private void Rotate(float time)
    {
        // Each call tweens the arrows over 0.75 s to this component's own rotation plus −180° on
        // z. The target therefore comes from this object's transform, not the arrow's.
        _tweener = arrowsImage.transform.DORotate(transform.rotation.eulerAngles + new Vector3(0, 0, -180), 0.75f);
    }
}
