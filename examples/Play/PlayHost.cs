// The start (it does the engine's part): PlayHost registers the scenes, prefabs and scene facts with the
// engine stand-in, lays out the field when the Game scene loads, and starts the game at the Splash scene.
// Tests call PlayHost.Setup(), PlayHost.Start() (again after Engine.Reset()) and PlayHost.Execute(line, output).
using FourCrush.Scenes.Game;
using FourCrush.Scenes.Lobby;
using FourCrush.Scenes.Splash;
using FourCrush.UI.Common.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace FourCrush.Play
{
    public static partial class PlayHost
    {
        private static bool _subscribed;

        public static void Setup()
        {
            Engine.RegisterScene("Splash", typeof(SplashSceneController));
            Engine.RegisterScene("Lobby", typeof(LobbySceneController), typeof(NightModeComponent), typeof(NightModeObjectEnabler));
            Engine.RegisterScene("Game", typeof(GameSceneController));
            foreach (var colour in new[] { "RED", "GREEN", "BLUE", "GREY" })
            {
                Engine.RegisterPrefab("GameAssets/JAR_" + colour, typeof(NightModeCellElement));
                Engine.RegisterPrefab("GameAssets/BOMB_" + colour, typeof(BombComponent));
                Engine.RegisterPrefab("GameAssets/CROSS_" + colour, typeof(CrossBombElement));
                Engine.RegisterPrefab("GameAssets/HOR_" + colour, typeof(NightModeCellElement));
                Engine.RegisterPrefab("GameAssets/VER_" + colour, typeof(NightModeCellElement));
            }
            Engine.RegisterPrefab("GameAssets/BOMB_BOOSTER", typeof(BombComponent));
            Engine.RegisterPrefab("GameAssets/SCORE_TEXT", typeof(FlyScoreComponent));
            Engine.SetArrayLength(typeof(FieldComponent), "_cells", 121);
            Engine.SetArrayLength(typeof(ShapeComponent), "_cellComponents", 16);
            Engine.PointAtSelf(typeof(ShapeComponent), "_rectTransform");
            Engine.LeaveEmpty(typeof(CellComponent), "JarElement");
            if (!_subscribed)
            {
                _subscribed = true;
                SceneManager.sceneLoaded += OnSceneLoaded;
            }
        }

        public static void Start()
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            Object.DontDestroyOnLoad(eventSystem);
            SceneManager.LoadScene("Splash");
            Engine.Frame();
        }

        // The field as the scene file lays it out: 11x11 cells of 70 centred at (0,0), the shapes below it,
        // the next shape inside the preview rect that the settings hide.
        // A shape's pivot is its top-left corner, so a shape dragged by its corner onto a cell's centre
        // (pointer + 25 up, offset (-18,16)) hovers that cell's row and column.
        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != "Game")
            {
                return;
            }
            var field = Object.FindObjectOfType<FieldComponent>();
            field.FieldRect.sizeDelta = new Vector2(770, 770);
            field.FieldRect.position = Vector3.zero;
            for (int k = 0; k < field.Cells.Length; k++)
            {
                field.Cells[k].transform.position = new Vector3(70 * (k % 11) - 350, 350 - 70 * (k / 11), 0);
                field.Cells[k].Rect.sizeDelta = new Vector2(70, 70);
            }
            PlaceShape(field.CurrentShapeComponent, new Vector3(0, -520, 0));
            field.NextShapeComponent.transform.SetParent(field.NextShapeRect);
            PlaceShape(field.NextShapeComponent, new Vector3(300, -520, 0));
        }

        private static void PlaceShape(ShapeComponent shape, Vector3 position)
        {
            shape.Rect.sizeDelta = new Vector2(280, 280);
            shape.Rect.pivot = new Vector2(0, 1);
            shape.Rect.position = position;
        }
    }
}
