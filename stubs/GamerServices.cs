// STAND-IN for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, Guide and marketplace),
// which MonoGame does not have. It is not the real service: one local profile (the OS user name)
// signs in on PlayerIndex.One, never to Live unless a test says so; the game stays in trial mode
// (unpaid) unless a test sets Guide.SimulateTrialMode = false; the marketplace sells nothing; the
// message box draws nothing and is answered on the pad: Y picks the first button, B cancels.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public class GuideAlreadyVisibleException : Exception { }

    public class GamerPrivilegeException : Exception { }

    public static class Guide
    {
        /// <summary>Unpaid unless a test sets it false.</summary>
        public static bool SimulateTrialMode = true;

        internal static TaskCompletionSource<int?> messageBox;
        internal static AsyncCallback messageBoxCallback;
        internal static bool signInShown;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return messageBox != null; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            // There is no Live here, so an online-only sign-in finds nobody.
            signInShown = !onlineOnly;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            messageBox = new TaskCompletionSource<int?>(state);
            messageBoxCallback = callback;
            return messageBox.Task;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((Task<int?>)result).Result;
        }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; set; }
    }

    public class SignedInGamer
    {
        /// <summary>The one local profile; a test may mark it signed in to Live with privileges.</summary>
        public static readonly SignedInGamer Profile = new SignedInGamer();

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public string Gamertag { get { return Environment.UserName; } }
        public PlayerIndex PlayerIndex { get { return PlayerIndex.One; } }
        public bool IsSignedInToLive { get; set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        public override string ToString()
        {
            return Gamertag;
        }

        internal static void SignIn()
        {
            if (SignedIn != null)
                SignedIn(null, new SignedInEventArgs { Gamer = Profile });
        }

        /// <summary>Signs the profile out; only a test calls this.</summary>
        public static void SignOut()
        {
            if (SignedOut != null)
                SignedOut(null, new SignedOutEventArgs { Gamer = Profile });
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; set; }
    }

    /// <summary>
    /// Signs the profile in on its first update and after ShowSignIn, and answers the message box
    /// from the pads.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
            Guide.signInShown = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (Guide.signInShown)
            {
                Guide.signInShown = false;
                SignedInGamer.SignIn();
            }

            if (Guide.messageBox != null)
            {
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    GamePadState pad = GamePad.GetState(i);
                    if (pad.Buttons.Y == ButtonState.Pressed)
                        Answer(0);
                    else if (pad.Buttons.B == ButtonState.Pressed)
                        Answer(null);
                }
            }
        }

        private static void Answer(int? button)
        {
            TaskCompletionSource<int?> box = Guide.messageBox;
            if (box == null)
                return;
            Guide.messageBox = null;
            box.SetResult(button);
            if (Guide.messageBoxCallback != null)
                Guide.messageBoxCallback(box.Task);
        }
    }
}
