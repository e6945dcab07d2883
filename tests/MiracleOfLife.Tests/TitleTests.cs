using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Miracle_Of_Life;
using Xunit;
using Button = VirtualPad.Button;

namespace MiracleOfLife.Tests
{
    public class TitleTests
    {
        [Fact]
        public void Start_opens_the_menu_and_Back_returns_then_exits()
        {
            using Harness h = new Harness();
            h.ToTitle();
            // Thirty more frames leave the Press Start prompt showing.
            h.Frame(30);
            Assert.True(h.Get<bool>("Press_Start"));
            h.Press(Button.Start);
            Assert.False(h.Get<bool>("Press_Start"));
            Assert.True(h.Get<bool>("Menu_Short"));
            h.Press(Button.Back);
            Assert.True(h.Get<bool>("Press_Start"));
            bool exited = false;
            // Exiting is raised only when the game starts to close.
            h.Game.Exiting += (sender, e) => exited = true;
            // Ten frames after the first Back without an exit show that this Back only returned
            // from the menu; the second Back exits.
            h.Frame(10);
            Assert.False(exited);
            h.Press(Button.Back);
            Assert.True(exited);
        }

        [Fact]
        public void B_turns_the_music_off_and_on()
        {
            using Harness h = new Harness();
            h.ToMenu();
            h.Press(Button.B);
            Assert.False(h.Get<bool>("Music_Is_On"));
            Assert.Equal(0f, MusicVolume(h));
            h.Press(Button.B);
            Assert.True(h.Get<bool>("Music_Is_On"));
            Assert.Equal(1f, MusicVolume(h));
        }

        static float MusicVolume(Harness h)
        {
            // The music volume is the first value in the private _volume array of the Volume audio
            // category.
            return ((float[])Harness.Field(h.Get<AudioCategory>("Volume"), "_volume"))[0];
        }

        [Fact]
        public void AldaTia_moves_wraps_and_zooms_the_covers()
        {
            using Harness h = new Harness();
            h.ToMenu();
            h.Press(Button.Y);
            h.Until(() => h.State == state.SDG);
            h.Settle();
            sdg covers = h.Get<sdg>("SDG");
            // The covers start at image 19.
            Assert.Equal(19, covers.Image);
            h.Press(Button.DPadRight);
            // A Move_Duration of 0 means the cover has finished moving, so the next press is not
            // lost.
            h.Until(() => covers.Move_Duration == 0);
            Assert.Equal(20, covers.Image);
            // Holding the stick right moves the covers as the D-pad does.
            h.Hold(1, 0);
            h.Until(() => covers.Move_Duration == 0);
            Assert.Equal(21, covers.Image);
            h.Press(Button.DPadLeft);
            h.Until(() => covers.Move_Duration == 0);
            Assert.Equal(20, covers.Image);
            covers.Image = 37;
            h.Press(Button.DPadRight);
            h.Until(() => covers.Move_Duration == 0);
            // From 37 the next image is 0, and the stick left from 0 goes back to 37, so the
            // images are 0 to 37.
            Assert.Equal(0, covers.Image);
            h.Hold(-1, 0);
            h.Until(() => covers.Move_Duration == 0);
            Assert.Equal(37, covers.Image);
            h.Press(Button.A);
            Assert.True(covers.Is_Zoomed);
            h.Press(Button.A);
            Assert.False(covers.Is_Zoomed);
            // B during a zoom only unzooms; the second B, once Zoom_Timer is back at 0, returns to
            // the title.
            h.Press(Button.A);
            h.Until(() => covers.Zoom_Timer == covers.Zoom_Timer_Max);
            h.Press(Button.B);
            Assert.False(covers.Is_Zoomed);
            Assert.Equal(state.SDG, h.State);
            h.Until(() => covers.Zoom_Timer == 0);
            h.Press(Button.B);
            h.Until(() => h.State == state.Title);
        }

        [Fact]
        public void Unlock_asks_for_a_LIVE_profile_each_time_and_sends_one_to_the_marketplace()
        {
            using Harness h = new Harness();
            h.ToMenu();
            // Nobody is signed in, so every X opens the same message box; A closes it with the
            // menu still on the title and no fade started.
            for (int i = 0; i < 2; i++)
            {
                h.Press(Button.X);
                Assert.True(Guide.IsVisible);
                Assert.Equal("MESSAGE FOR PLAYER 1", h.Get<error>("Error").Title);
                h.Press(Button.A);
                Assert.False(Guide.IsVisible);
                Assert.Equal(state.Title, h.State);
                Assert.Equal(0, h.Get<int>("Fade_Target"));
            }
            // A gamer signed in to LIVE and allowed to buy content makes X go to the marketplace
            // instead.
            Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer { IsSignedInToLive = true, Privileges = { AllowPurchaseContent = true } };
            // The marketplace only writes a line to the console, so the console is captured to see
            // that it was reached.
            TextWriter console = Console.Out;
            StringWriter said = new StringWriter();
            Console.SetOut(said);
            h.Press(Button.X);
            Console.SetOut(console);
            Assert.Contains("Marketplace", said.ToString());
            Assert.False(Guide.IsVisible);
            // Going to the marketplace ends neither the trial nor brings up a Guide box.
            Assert.True(Guide.IsTrialMode);
        }
    }
}
