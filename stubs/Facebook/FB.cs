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

        public static void LogIn(Action<bool> onResult)
        {
            IsLoggedIn = nextLogin;
            nextLogin = false;
            onResult?.Invoke(IsLoggedIn);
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
