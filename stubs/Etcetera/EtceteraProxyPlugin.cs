// Stand-in for the Etcetera native dialogs plugin: prints the progress dialog and alerts; an alert is dismissed with its button on the next frame.
using System;
using UnityEngine.Events;

namespace Etcetera
{
    public static class EtceteraProxyPlugin
    {
        public static event Action<string> alertButtonClickedEvent;

        public static void showProgressDialog(string title, string message)
        {
            Console.WriteLine($"Progress: {title}: {message}");
        }

        public static void hideProgressDialog()
        {
            Console.WriteLine("Progress: hidden");
        }

        public static void showAlert(string title, string message, string button)
        {
            Console.WriteLine($"Alert: {title}: {message} [{button}]");
            HiddenRunner.Later(() => alertButtonClickedEvent?.Invoke(button));
        }
    }
}
