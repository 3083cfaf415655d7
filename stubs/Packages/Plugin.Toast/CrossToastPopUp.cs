// Stand-in for Plugin.Toast: a toast is written as one line to standard output, this platform's screen.
using System;
using Plugin.Toast.Abstractions;

namespace Plugin.Toast.Abstractions
{
    public enum ToastLength { Short, Long }

    public interface IToastPopUp
    {
        void ShowCustomToast(string message, string bgColor, string txtColor, ToastLength length);
    }
}

namespace Plugin.Toast
{
    public static class CrossToastPopUp
    {
        public static IToastPopUp Current { get; } = new ConsoleToast();

        class ConsoleToast : IToastPopUp
        {
            public void ShowCustomToast(string message, string bgColor, string txtColor, ToastLength length) =>
                Console.WriteLine("[toast] " + message);
        }
    }
}
