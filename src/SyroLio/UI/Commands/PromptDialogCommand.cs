/*
 * Subscribes to the plugin's static alert event before showing the alert, so a click can't come
 * before the handler is attached. It unsubscribes in OnReleaseResources so the static event no
 * longer holds the finished command.
 */
using Etcetera;
using SyroLio.Core;

namespace SyroLio.UI.Commands
{
    /// <summary>
    /// Shows an alert with the message and finishes when it is dismissed.
    /// </summary>
    public sealed class PromptDialogCommand : MonoCommand<PromptDialogCommand>
    {
        public sealed class Parameters
        {
            public readonly string Message;

            public Parameters(string message)
            {
                Message = message;
            }
        }

        protected override void OnStart(object[] args)
        {
            // args[0] must be a Parameters instance; any other value fails the cast.
            var parameters = (Parameters)args[0];
            EtceteraProxyPlugin.alertButtonClickedEvent += OnAlertButtonClicked;
            EtceteraProxyPlugin.showAlert(UIManager.TitleText, parameters.Message, "OK");
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            EtceteraProxyPlugin.alertButtonClickedEvent -= OnAlertButtonClicked;
        }

        private void OnAlertButtonClicked(string button)
        {
            // Any alert click raised while subscribed finishes the command, whatever the button
            // label.
            FinishCommand();
        }
    }
}
