using SyroLio.Core;

namespace SyroLio.UI
{
    public sealed class PopUpManager : MonoSingleton<PopUpManager>
    {
        public void BindPopUp<T>(string path) where T : UIPopUpController
        {
            PrefabFactory.Bind(typeof(T), path);
        }

        public void UnbindAllPopUps()
        {
            PrefabFactory.UnbindAll();
        }

        /// <summary>
        /// The pop-up gets the arguments twice: in OnStart a frame later, and in Initialize at once.
        /// </summary>
        public T OpenPopUp<T>(params object[] args) where T : UIPopUpController
        {
            var popUp = UIManager.OpenPopUp<T>(args);
            popUp.Initialize(args);
            return popUp;
        }
    }
}
