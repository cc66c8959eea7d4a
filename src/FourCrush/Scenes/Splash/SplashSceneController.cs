/*
 * Splash screen controller: on start it caps the frame rate at 60 and, after a two-second wait
 * through CoroutineRunner, loads the lobby scene.
 */
using UnityEngine;
using SyroLio.UI;
using SyroLio.Core;
using SyroLio.Coroutine;
using SyroLio.Data.Serialization;
using FourCrush.App;
using FourCrush.Scenes.Lobby;

namespace FourCrush.Scenes.Splash
{
    [UISceneName("Splash")]
    public sealed class SplashSceneController : UISceneController
    {
        #region Fields

        [SerializeField] private SplashSceneView _view;

        #endregion

        #region Methods

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // targetFrameRate is a global Unity setting, so this cap also holds in every later
            // scene.
            Application.targetFrameRate = 60;

            CoroutineRunner.Wait(2, () =>
               {
                   LoadScene<LobbySceneController>();
               });
        }

        #endregion
    }
}
