/*
 * Lobby model that relays change notifications from the shared app model. It observes the AppModel
 * passed to its constructor and raises its own change whenever that model changes, so a view bound
 * to it refreshes. Coins reads and writes straight through to the app model held by AppController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using SyroLio.Configs;
using SyroLio.Data.Serialization;
using SyroLio.Core;
using System.Linq.Expressions;
using FourCrush.App;

namespace FourCrush.Scenes.Lobby
{
    public sealed class LobbySceneModel : Observable, IObserver
    {
        public AppModel AppModel;

        /// <summary>
        /// Writing Coins marks the app model changed, which calls OnObjectChanged here and so
        /// notifies this model's own observers too.
        /// </summary>
        public int Coins
        {
            get => AppController.Instance.Model.Coins;
            set
            {
                AppController.Instance.Model.Coins = value;
                AppController.Instance.Model.SetChanged();
            }
        }

        /// <summary>
        /// Model constructor
        /// </summary>
        public LobbySceneModel(AppModel model)
        {
            AppModel = model;
            model.AddObserver(this);
        }

        /// <summary>
        /// Implementation of <see cref="IObserver">interface</see> observer method.
        /// </summary>
        public void OnObjectChanged(Observable observable)
        {
            SetChanged();
        }

        /// <summary>
        /// Must be called when the scene is released; otherwise the app model keeps this model as
        /// an observer.
        /// </summary>
        public void ReleaseResources()
        {
            AppModel.RemoveObserver(this);
        }
    }
}
