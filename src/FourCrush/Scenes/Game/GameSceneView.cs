/*
 * Holds the game scene's serialized UI references and redraws them whenever GameSceneModel
 * changes. A redraw sets the coin, best-score and booster-count labels and places the next-shape
 * and booster panels in opposite bottom corners. It also shows or hides the next-shape panel and
 * animates the score toward the model's current score. GameSceneController reads the buttons
 * exposed here to wire its click handlers.
 */
using FourCrush.App;
using FourCrush.Scenes.Game.States;
using FourCrush.UI.Common.Components;
using FourCrush.UI.Common.Popups;
using SyroLio.UI;
using SyroLio.Utils;

using UnityEngine;
using UnityEngine.UI;
using FourCrush.UI.Game.Popups;

namespace FourCrush.Scenes.Game
{
    public class GameSceneView : MGComponentWithModel<GameSceneModel>
    {
        [SerializeField]
        private CoinsComponent _coinsComponent;

        [SerializeField]
        private ScoreComponent _scoreComponent;

        [SerializeField]
        private BestScoreComponent _bestScoreComponent;

        [SerializeField]
        private RotatePowerUpComponent _rotatePowerUpComponent;

        [SerializeField]
        private Button _pauseButton;

        [SerializeField]
        private Button _bombBoosterButton;

        [SerializeField]
        private Button _rotateBoosterButton;

        [SerializeField]
        private Button _deleteBoosterButton;

        [SerializeField]
        private Text _bombBoosterText;

        [SerializeField]
        private Text _rotateBoosterText;

        [SerializeField]
        private Text _deleteBoosterText;

        [SerializeField]
        private Canvas _canvas;

        public FieldComponent FieldComponent;

        public CoinsComponent CoinsComponent { get { return _coinsComponent; } }

        public ScoreComponent ScoreComponent { get { return _scoreComponent; } }

        public BestScoreComponent BestScoreComponent { get { return _bestScoreComponent; } }

        public RotatePowerUpComponent RotatePowerUpComponent { get { return _rotatePowerUpComponent; } }

        public Button PauseButton { get { return _pauseButton; } }

        public Button BombBoosterButton { get { return _bombBoosterButton; } }

        public Button RotateBoosterButton { get { return _rotateBoosterButton; } }

        public Button DeleteBoosterButton { get { return _deleteBoosterButton; } }

        public Text BombBoosterText { get { return _bombBoosterText; } }

        public Text RotateBoosterText { get { return _rotateBoosterText; } }

        public Text DeleteBoosterText { get { return _deleteBoosterText; } }

        public Canvas Canvas { get { return _canvas; } }

        /// <summary>
        /// Reads most values directly from the app model; only the coins and the current score come
        /// through the given model.
        /// </summary>
        protected override void OnModelChanged(GameSceneModel model)
        {
            _coinsComponent.CoinsText.text = model.Coins.ToString();
            _bestScoreComponent.BestScoreText.text = AppController.Instance.Model.CurrentBestScore.ToString();

            // When IsLeft is true, the next-shape panel goes to the bottom-right corner (1,0) and
            // the booster panel to the bottom-left (0,0); otherwise the two swap.
            Vector2 leftPivot = new Vector2(AppController.Instance.Model.IsLeft ? 1 : 0, 0);
            SetPivotAndAnchors(FieldComponent.NextShapeRect, leftPivot);
            leftPivot.x = leftPivot.x == 1 ? 0 : 1;
            SetPivotAndAnchors(FieldComponent.BoosterRect, leftPivot);
            FieldComponent.NextShapeRect.gameObject.SetActive(AppController.Instance.Model.IsShowingNextFigure);

            // A count of zero or less shows "+" instead of a number.
            BombBoosterText.text = AppController.Instance.Model.Bombs > 0 ? AppController.Instance.Model.Bombs.ToString() : "+";
            RotateBoosterText.text = AppController.Instance.Model.Rotates > 0 ? AppController.Instance.Model.Rotates.ToString() : "+";
            DeleteBoosterText.text = AppController.Instance.Model.Removes > 0 ? AppController.Instance.Model.Removes.ToString() : "+";

            ScoreComponent.StartScoreAnim(model.CurrentScore);
        }

        /// <summary>
        /// Puts the anchors and pivot on the same normalised point and zeroes the offset, so the
        /// rect sits flush in that corner of its parent.
        /// </summary>
        private void SetPivotAndAnchors(RectTransform rectTransform, Vector2 pivot)
        {
            rectTransform.anchorMax = rectTransform.anchorMin = rectTransform.pivot = pivot;
            rectTransform.anchoredPosition3D = Vector3.zero;
        }

    }
}
