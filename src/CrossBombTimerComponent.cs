/*
 * Countdown text for a cell. Initialize stores the cell, resets the count to 59 and registers
 * TimerUpdate with CoroutineRunner.EverySeconds at a 1-second interval, along with FinishTimer.
 */
using DG.Tweening;
using FourCrush.Scenes.Game;
using FourCrush.Scenes.Game.Commands;
using SyroLio.Coroutine;
using UnityEngine;
using UnityEngine.UI;

public class CrossBombTimerComponent : BaseComponent
{
    [SerializeField] private CellComponent _cellComponent;
    [SerializeField] private Text _timerText;
    private float _timer = 59;

    public void Initialize(CellComponent cellComponent)
    {
        _timer = 59;
        _cellComponent = cellComponent;
        CoroutineRunner.EverySeconds(_timer, 1, TimerUpdate, FinishTimer);
    }
    private void TimerUpdate(float time)
    {
        // Lowers the count by one on every call and ignores the time argument, so the displayed
        // value depends only on how many calls have happened.
        _timer--;
        _timerText.text = _timer.ToString();
    }

    private void FinishTimer()
    {
    }
}
