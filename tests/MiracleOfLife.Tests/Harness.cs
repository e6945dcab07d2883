using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Miracle_Of_Life;
using Xunit;
using Button = VirtualPad.Button;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiracleOfLife.Tests
{
    // One Game1 run frame by frame as the program runs it, with a VirtualPad as player one's
    // controller; Game1's own fields are read and set by reflection.
    sealed class Harness : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public readonly Game1 Game = new Game1();
        readonly object platform;
        public VirtualPad Pad;
        readonly MethodInfo pump;

        public Harness()
        {
            // Disposing a Game shuts OpenAL down but leaves SoundEffect's state at Initialized, so
            // the next Game would find no OpenAL context; set it back so the next Game starts it.
            FieldInfo sound = typeof(SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic);
            sound.SetValue(null, Enum.ToObject(sound.FieldType, 0));
            Guide.IsTrialMode = true;
            Gamer.SignedInGamers[PlayerIndex.One] = null;
            Game.IsFixedTimeStep = false;
            Game.InactiveSleepTime = TimeSpan.Zero;
            platform = Field(Game, "Platform");
            pump = platform.GetType().GetMethod("SdlRunLoop", Any);
            Pad = new VirtualPad();
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, Any).GetValue(owner);
        }

        public T Get<T>(string name) { return (T)Field(Game, name); }

        public void Set(string name, object value) { typeof(Game1).GetField(name, Any).SetValue(Game, value); }

        public state State { get { return Get<state>("State"); } }

        // Pumps SDL's events, as the program's run loop does, then runs one frame.
        public void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                pump.Invoke(platform, null);
                Game.RunOneFrame();
            }
        }

        public void Until(Func<bool> done, int most = 600)
        {
            for (int i = 0; !done(); i++)
            {
                Assert.True(i < most, "the game did not get there in " + most + " frames");
                Frame();
            }
        }

        public void Press(params Button[] buttons) { Hold(0, 0, buttons); }

        public void Hold(float x, float y, params Button[] buttons)
        {
            foreach (Button button in buttons)
                Pad.Press(button);
            Pad.Stick(x, y);
            Frame(3);
            Pad.ReleaseAll();
            Frame(3);
        }

        public void Settle() { Until(() => Get<int>("Fade") == 0 && Get<int>("Fade_Target") == 0); }

        public void ToTitle() { Until(() => State == state.Title && Get<int>("Fade") == 0, 400); }

        public void ToMenu()
        {
            ToTitle();
            Press(Button.Start);
        }

        public ship Ship { get { return Get<ship>("Ship"); } }

        public float ShipOnScreen { get { return Ship.Position.X + Get<float>("X"); } }

        // Level is what a continue would start; the title sets it back to 0 before the menu.
        public void ToPlay(int level = 0)
        {
            ToMenu();
            Set("Level", level);
            Press(Button.A);
            Until(() => State == state.Play);
            Settle();
        }

        // Skips the start delay and the slide-in.
        public void SkipLeadIn()
        {
            Set("Delay", 0);
            Set("Lead_In", 0f);
        }

        // Scrolls the level to its last screen, as play would, with the ship where it is on screen.
        public void ScrollToEnd()
        {
            SkipLeadIn();
            float screen = ShipOnScreen;
            Set("X", -63900f);
            Ship.Position.X = screen + 63900f;
        }

        public void Dispose()
        {
            Pad?.Dispose();
            Game.Dispose();
        }
    }
}
