/*
 * Night-mode cell element that counts down from 59. Spawning resets and shows the count, starts a
 * repeating coroutine with a 1-second delay, and layers the text 5 above and the red glow 5 below
 * TRSPRNT_P100. When the run ends, FinishTimer raises TimerFinished with this element and the Cell
 * that a caller assigned, then despawns. Despawning stops the stored coroutine.
 */
using System;
using UnityEngine;
using FourCrush.Scenes.Game.Pool;
using SyroLio.Extentions;
using System.Collections;
using SyroLio.Coroutine;
using UnityEngine.UI;
using DG.Tweening;

namespace FourCrush.Scenes.Game
{
    public class CrossBombElement : NightModeCellElement
    {
        public event Action<PoolElement, CellComponent> TimerFinished;
        [SerializeField] private Text _timerText;
        [SerializeField] private Image _redGlow;
        private Coroutine _timerCoroutine;
        private float _timer = 59;
        private float _timerDelay = 1;

        public CellComponent Cell { get; set; }

        protected override void OnSpawn()
        {
            _timer = 59;
            _timerText.text = _timer.ToString();
            _timerCoroutine = CoroutineRunner.EverySeconds(_timer, _timerDelay, TimerUpdate, FinishTimer);
            LayerManger.SetLayer(_timerText, Queue.TRSPRNT_P100.GetHashCode() + 5);
            LayerManger.SetLayer(_redGlow, Queue.TRSPRNT_P100.GetHashCode() - 5);
            base.OnSpawn();
        }

        private void TimerUpdate(float time)
        {
            // The count stops at zero, so it is never displayed below 0.
            if (_timer > 0)
            {
                _timer--;
                _timerText.text = _timer.ToString();
            }

            // Multiples of ten fade the glow in over one second and other values fade it out. For
            // example, the tick reaching 50 lights the glow and the tick to 49 dims it. Once the
            // count sits at 0, every later tick keeps the glow lit.
            if (_timer % 10 == 0)
            {
                _redGlow.DOFade(1.0f, 1f);
            }
            else
            {
                _redGlow.DOFade(0.0f, 1f);
            }
        }

        private void FinishTimer()
        {
            // The event is raised before Despawn, while Cell and the element are still intact for
            // listeners.
            TimerFinished.SafeInvoke(this, Cell);
            Despawn();
        }

        protected override void OnDespawn()
        {
            if (_timerCoroutine != null)
            {
                StopCoroutine(_timerCoroutine);
            }

            _timerCoroutine = null;
            base.OnDespawn();
        }
    }
}
