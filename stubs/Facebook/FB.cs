// Plain stand-in for the Facebook SDK: sign-in reaches no account and is cancelled unless a test says otherwise.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        private static bool nextLogin;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(Action onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>Answers on the next frame, as the SDK does after its dialog.</summary>
        public static void LogIn(Action<bool> onResult)
        {
            bool succeed = nextLogin;
            nextLogin = false;
            UnityEngine.Host.Later(() =>
            {
                IsLoggedIn = succeed;
                onResult?.Invoke(succeed);
            });
        }

        public static void LogOut() => IsLoggedIn = false;

        public static void AnswerNextLogin(bool succeed) => nextLogin = succeed;

        internal static void ResetForHost()
        {
            IsInitialized = false;
            IsLoggedIn = false;
            nextLogin = false;
        }
    }
}
