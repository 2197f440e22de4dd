// Stand-in for XNA's Guide (Microsoft.Xna.Framework.GamerServices): the console's guide, with its
// message boxes, its sign-in screen and the purchase state. It is not the console's user
// interface: a message box is written to standard output and answered by GamerServicesComponent
// once it has been open for 60 updates.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }

    public static class Guide
    {
        /// <summary>Updates that a message box or the sign-in screen stays open.</summary>
        private const int OPEN_UPDATES = 60;

        private static readonly object sync = new object();
        private static bool simulateTrialMode = true;
        private static bool isVisible;
        private static bool closing;
        private static int openUpdates;
        private static bool signInOpen;
        private static int focusButton;
        private static AsyncCallback callback;
        private static object callbackState;

        static Guide()
        {
            MessageBoxAnswers = new Queue<int?>();
            SimulateSignIn = true;
        }

        /// <summary>
        /// The game was not bought: true unless SimulateTrialMode is set to false.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        /// <summary>
        /// True by default; only a test sets it to false, to play the full version.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        public static bool IsVisible
        {
            get { return isVisible; }
        }

        /// <summary>
        /// Answers that the next message boxes get, in order, in place of their focus button;
        /// a null answer is a cancel. Set by tests.
        /// </summary>
        public static Queue<int?> MessageBoxAnswers { get; private set; }

        /// <summary>
        /// Whether a profile signs in when the sign-in screen closes. Set by tests.
        /// </summary>
        public static bool SimulateSignIn { get; set; }

        public static IAsyncResult BeginShowMessageBox(string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon,
            AsyncCallback callback, object state)
        {
            Console.WriteLine("[" + icon + "] " + title + ": " + text
                + " [" + string.Join(" | ", buttons) + "]");
            lock (sync)
            {
                Open(false, callback, state);
                Guide.focusButton = focusButton;
            }
            return new CompletedAsyncResult(null, state);
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title,
            string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon,
            AsyncCallback callback, object state)
        {
            return BeginShowMessageBox(title, text, buttons, focusButton, icon, callback, state);
        }

        /// <summary>
        /// The button chosen, or null when the box was cancelled.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((CompletedAsyncResult)result).Value;
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            lock (sync)
            {
                Open(true, null, null);
            }
        }

        /// <summary>
        /// Signs out the gamer on that pad, as a player does from the guide. Called by tests.
        /// </summary>
        public static void SimulateSignOut(PlayerIndex playerIndex)
        {
            Gamer.SignedInGamers.Remove(playerIndex);
        }

        /// <summary>
        /// Back to a new console: trial, nobody signed in, the guide closed. Called by tests.
        /// </summary>
        public static void Reset()
        {
            lock (sync)
            {
                simulateTrialMode = true;
                isVisible = false;
                closing = false;
                callback = null;
                MessageBoxAnswers.Clear();
                SimulateSignIn = true;
                Gamer.SignedInGamers.Clear();
            }
        }

        private static void Open(bool signIn, AsyncCallback callback, object state)
        {
            isVisible = true;
            closing = false;
            openUpdates = 0;
            signInOpen = signIn;
            Guide.callback = callback;
            callbackState = state;
        }

        /// <summary>
        /// Called by GamerServicesComponent each update. The open box is answered on its 60th
        /// update and its callback runs there; the guide is hidden one update later.
        /// </summary>
        internal static void Update()
        {
            AsyncCallback answered = null;
            IAsyncResult result = null;
            lock (sync)
            {
                if (!isVisible)
                {
                    return;
                }
                if (closing)
                {
                    isVisible = false;
                    closing = false;
                    return;
                }
                if (++openUpdates < OPEN_UPDATES)
                {
                    return;
                }
                closing = true;
                if (signInOpen)
                {
                    if (SimulateSignIn)
                    {
                        Gamer.SignedInGamers.SignInLocalProfile();
                    }
                }
                else
                {
                    int? answer = MessageBoxAnswers.Count > 0 ? MessageBoxAnswers.Dequeue() : focusButton;
                    answered = callback;
                    result = new CompletedAsyncResult(answer, callbackState);
                }
                callback = null;
            }
            if (answered != null)
            {
                answered(result);
            }
        }
    }
}
