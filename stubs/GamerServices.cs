// Stand-in for Xbox LIVE, its marketplace and the Guide overlay (Microsoft.Xna.Framework.GamerServices),
// which are not rebuilt here. Billing answers unpaid and nobody is signed in; only a test's own call
// (the internal setters) changes that. The Guide's message and keyboard boxes are real asynchronous
// boxes, written to the console and answered on the player's pad: D-pad up/down, A picks, B cancels.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public enum NotificationPosition { TopLeft, TopCenter, TopRight, CenterLeft, Center, CenterRight, BottomLeft, BottomCenter, BottomRight }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            Guide.Update();
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    public class SignedInGamer
    {
        public string Gamertag { get; internal set; }
        public bool IsSignedInToLive { get; internal set; }
        public bool IsGuest { get; internal set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public static class Guide
    {
        static readonly Buttons[] Keys = { Buttons.DPadUp, Buttons.DPadDown, Buttons.A, Buttons.B };

        static TaskCompletionSource<object> box;
        static PlayerIndex player;
        static int count, focus;
        static string keyboardText;
        static Buttons stale, held;

        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible { get { return box != null; } }

        public static NotificationPosition NotificationPosition { get; set; }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: no purchase can be made here; the game stays in trial mode.");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Sign in: there is no sign-in service here; nobody is signed in.");
        }

        /// <summary>
        /// The callback is never called and state is not kept, unlike XNA, which calls the callback
        /// when the box closes; nor are the buttons limited to three, as XNA's message box
        /// requires.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            List<string> names = new List<string>(buttons);
            return Open(player, title, text + Environment.NewLine + "[" + string.Join("] [", names) + "]", names.Count, focusButton, null);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((Task<object>)result).Result;
        }

        /// <summary>
        /// The text cannot be edited here: A answers with defaultText unchanged, unlike XNA's
        /// keyboard, where the player types; callback and state are ignored as above.
        /// </summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            return Open(player, title, description + ": " + defaultText, 1, 0, defaultText);
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((Task<object>)result).Result;
        }

        static IAsyncResult Open(PlayerIndex boxPlayer, string title, string text, int buttonCount, int focusButton, string defaultText)
        {
            if (box != null)
                throw new InvalidOperationException("The Guide is already visible.");
            Console.WriteLine("== " + title + " ==" + Environment.NewLine + text);
            player = boxPlayer;
            count = buttonCount;
            focus = focusButton;
            keyboardText = defaultText;
            held = 0;
            stale = 0;
            GamePadState pad = GamePad.GetState(player);
            foreach (Buttons key in Keys)
                if (pad.IsButtonDown(key))
                    stale |= key;
            box = new TaskCompletionSource<object>();
            return box.Task;
        }

        // A button counts when it is pressed and then released while the box is open, so a press
        // that opened the box, or a press that closes it, never reaches the game.
        internal static void Update()
        {
            if (box == null)
                return;
            GamePadState pad = GamePad.GetState(player);
            foreach (Buttons key in Keys)
            {
                if (pad.IsButtonDown(key))
                {
                    if ((stale & key) == 0)
                        held |= key;
                    continue;
                }
                stale &= ~key;
                if ((held & key) == 0)
                    continue;
                held &= ~key;
                if (key == Buttons.DPadUp || key == Buttons.DPadDown)
                    focus = (focus + (key == Buttons.DPadDown ? 1 : count - 1)) % count;
                else
                {
                    TaskCompletionSource<object> answered = box;
                    box = null;
                    answered.SetResult(key == Buttons.B ? null : keyboardText ?? (object)focus);
                    return;
                }
            }
        }
    }
}
