using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Miracle_Of_Life;
using Xunit;
using Button = VirtualPad.Button;

namespace MiracleOfLife.Tests
{
    public class PlayTests
    {
        [Fact]
        public void A_level_is_built_from_its_image_and_the_stream_keeps_the_ship_alive()
        {
            using Harness h = new Harness();
            h.ToPlay();
            List<tile> tiles = h.Get<List<tile>>("Tile");
            Assert.Equal(0, h.Get<int>("Level"));
            // Level 0 is expected to make 18 * 2000 = 36000 tiles.
            Assert.Equal(18 * 2000, tiles.Count);
            Assert.True(tiles[0].Blank);
            Assert.True(!tiles[8].Blank && !tiles[8].Is_Bad && !tiles[9].Blank);
            Assert.Contains(tiles, t => t.Is_Bad && !t.Blank);
            // Both Lead_In and Delay must be 0 before the stick moves the ship.
            h.Until(() => h.Get<float>("Lead_In") == 0 && h.Get<int>("Delay") == 0, 300);
            // From 0.5, ten frames must reach more than 0.54, so the stream gives the ship life
            // while it touches tiles that are not bad.
            h.Ship.Life = 0.5f;
            h.Frame(10);
            Assert.True(h.Ship.Life > 0.54f);
            Assert.Contains(tiles, t => t.Hit && !t.Is_Bad);
            // Stick up is +Y, which SDL receives as a negative axis value.
            h.Pad.Stick(0, 1);
            h.Frame(8);
            h.Pad.ReleaseAll();
            float life = h.Ship.Life;
            h.Frame(5);
            Assert.True(h.Ship.Position.Y + 12 < 328);
            // Five frames away from the stream cost 0.05 in all, that is 0.01 a frame; the range
            // allows for float rounding.
            Assert.InRange(h.Ship.Life, life - 0.051f, life - 0.049f);
            tile bad = tiles.First(t => t.Is_Bad);
            // ShipOnScreen is Ship.Position.X + X, so with X = 400 - (bad.X - 1280) and the ship
            // at bad.X - 1280 the ship shows at 400, on the bad tile.
            h.Set("X", 400 - (bad.Position.X - 1280));
            h.Ship.Position = new Vector2(bad.Position.X - 1280, bad.Position.Y);
            life = h.Ship.Life;
            h.Frame();
            // One frame on a bad tile costs 0.02 and starts a five-frame Hit_Delay, a shake and a
            // nonzero Distance.
            Assert.Equal(life - 0.02f, h.Ship.Life, 4);
            Assert.Equal(5, h.Get<int>("Hit_Delay"));
            Assert.True(h.Get<bool>("Shake"));
            Assert.True(h.Get<float>("Distance") > 0);
        }

        static void Die(Harness h)
        {
            // With 0.01 life left, the next frame away from the stream, at 0.01 a frame, empties
            // it.
            h.SkipLeadIn();
            h.Ship.Life = 0.01f;
            h.Ship.Position.Y = 72;
            h.Frame();
            Assert.True(h.Get<bool>("Lose"));
        }

        [Fact]
        public void A_death_takes_a_continue_and_the_fifth_is_game_over()
        {
            using Harness h = new Harness();
            // Level 1 is set so each continue can be checked to restart the same level.
            h.ToPlay(1);
            dynamic player = h.Get<object>("player");
            // Continues starts at 5; deaths one to four leave 4 to 1 and A restarts play at full
            // life, the fifth leaves 0 and A goes back to the title.
            for (int continues = 4; continues >= 0; continues--)
            {
                Die(h);
                Assert.Equal(continues, h.Get<int>("Continues"));
                Assert.Equal(MediaState.Paused, (MediaState)player.State);
                h.Press(Button.A);
                h.Settle();
                if (continues > 0)
                {
                    Assert.Equal(state.Play, h.State);
                    Assert.False(h.Get<bool>("Lose"));
                    Assert.Equal(1, h.Get<int>("Level"));
                    Assert.Equal(1f, h.Ship.Life);
                }
            }
            Assert.Equal(state.Title, h.State);
            Assert.Equal(0, h.Get<int>("Level"));
            // Game over sets Level back to 0 and Continues back to 5.
            Assert.Equal(5, h.Get<int>("Continues"));
        }

        [Fact]
        public void The_next_level_slides_in_with_the_ship_where_it_was()
        {
            using Harness h = new Harness();
            h.ToPlay();
            // X = -63900 is the last screen, so the level ends within a few frames.
            h.ScrollToEnd();
            float screen = h.ShipOnScreen;
            h.Until(() => h.Get<int>("Level") == 1, 100);
            // Lead_In has just begun its 1280-pixel slide, so it is still between 1262 and 1280
            // while X starts the new level at 0.
            Assert.InRange(h.Get<float>("Lead_In"), 1262f, 1280f);
            Assert.Equal(0f, h.Get<float>("X"));
            Assert.Equal(screen, h.ShipOnScreen, 1);
        }

        [Fact]
        public void The_trial_stops_after_level_3_and_asks_for_a_LIVE_profile()
        {
            using Harness h = new Harness();
            // Level 2 is the third level, the last one of the trial.
            h.ToPlay(2);
            h.ScrollToEnd();
            // Lead_Out stops at 1280 or more and must then hold for ten frames.
            h.Until(() => h.Get<float>("Lead_Out") >= 1280, 100);
            float held = h.Get<float>("Lead_Out");
            h.Frame(10);
            Assert.Equal(held, h.Get<float>("Lead_Out"));
            // Nobody is signed in, so A opens a Guide box that asks for a LIVE profile as well;
            // closing it leaves Level at 2.
            h.Press(Button.A);
            Assert.True(Guide.IsVisible);
            Assert.Contains("LIVE profile is also required", h.Get<error>("Error").Text);
            h.Press(Button.A);
            h.Frame(100);
            Assert.Equal(2, h.Get<int>("Level"));
        }

        [Fact]
        public void The_end_of_level_14_is_the_ending_and_A_returns_to_the_title()
        {
            using Harness h = new Harness();
            // The full game is needed to get past the trial's stop after the third level.
            Guide.IsTrialMode = false;
            // Level 13 is the fourteenth level; finishing it sets Level to 14 and Win.
            h.ToPlay(13);
            h.ScrollToEnd();
            h.Until(() => h.Get<bool>("Win"), 100);
            Assert.Equal(14, h.Get<int>("Level"));
            float egg = h.Get<float>("Egg_X");
            h.Frame(70);
            Assert.True(h.Get<float>("Egg_X") < egg);
            Assert.True(h.Get<float>("End_Fade") > 0);
            // Setting End_Fade to 1 skips the wait for the ending to fade in fully.
            h.Set("End_Fade", 1f);
            // The first A keeps the game in play and starts Fade_A; only the A after Fade_A
            // reaches 1 returns to the title.
            h.Press(Button.A);
            Assert.Equal(state.Play, h.State);
            h.Until(() => h.Get<float>("Fade_A") >= 1);
            h.Frame();
            h.Press(Button.A);
            h.Until(() => h.State == state.Title);
        }

        [Fact]
        public void Start_pauses_A_sets_the_video_volume_and_Start_or_B_resume()
        {
            using Harness h = new Harness();
            h.ToPlay();
            dynamic player = h.Get<object>("player");
            h.Frame(5);
            // The pause is opened twice, so that Start closes it the first time and B the second.
            foreach (Button resume in new[] { Button.Start, Button.B })
            {
                h.Press(Button.Start);
                Assert.True(h.Get<bool>("Pause"));
                // Guide_Paused stays false, which marks a pause opened by Start rather than by a
                // Guide box.
                Assert.False(h.Get<bool>("Guide_Paused"));
                Assert.True(h.Get<Cue>("Music").IsPaused);
                Assert.True(h.Get<Cue>("Stream").IsPaused);
                // Each A flips the video volume between 1 and 0.
                h.Press(Button.A);
                Assert.Equal(0f, (float)player.Volume);
                h.Press(Button.A);
                Assert.Equal(1f, (float)player.Volume);
                h.Press(resume);
                Assert.False(h.Get<bool>("Pause"));
                Assert.False(h.Get<Cue>("Music").IsPaused);
            }
        }

        [Fact]
        public void Back_asks_to_quit_and_Return_To_Title_Screen_stops_play()
        {
            using Harness h = new Harness();
            h.ToPlay();
            dynamic player = h.Get<object>("player");
            h.Press(Button.Back);
            Assert.Equal("QUIT GAME?", h.Get<error>("Error").Text);
            // One step down from the box's focused button and then A picks Return To Title Screen.
            h.Press(Button.DPadDown);
            h.Press(Button.A);
            h.Until(() => h.State == state.Title);
            // Leaving play stops both the video and the stream cue.
            Assert.Equal(MediaState.Stopped, (MediaState)player.State);
            Assert.False(h.Get<Cue>("Stream").IsPlaying);
        }

        [Fact]
        public void A_Guide_box_pauses_play_until_Keep_Playing()
        {
            using Harness h = new Harness();
            h.ToPlay();
            // Back opens the quit box as a Guide box, so play pauses with Guide_Paused set as
            // well.
            h.Press(Button.Back);
            Assert.True(Guide.IsVisible);
            Assert.True(h.Get<bool>("Pause") && h.Get<bool>("Guide_Paused"));
            float distance = h.Get<float>("Distance");
            h.Frame(10);
            // Distance stays the same over ten frames, so play is paused and not just hidden.
            Assert.Equal(distance, h.Get<float>("Distance"));
            // A picks Keep Playing, and Distance grows again during the six frames of the press.
            h.Press(Button.A);
            Assert.False(h.Get<bool>("Pause"));
            Assert.Equal(state.Play, h.State);
            Assert.True(h.Get<float>("Distance") > distance);
        }

        [Fact]
        public void A_lost_pad_opens_the_disconnected_box()
        {
            using Harness h = new Harness();
            h.ToPlay();
            // Disposing the pad detaches the virtual controller, so GamePad sees player one
            // disconnected within three frames.
            h.Pad.Dispose();
            h.Pad = null;
            h.Frame(3);
            Assert.True(Guide.IsVisible);
            Assert.Equal("GAMEPAD 1 DISCONNECTED", h.Get<error>("Error").Title);
            // A new VirtualPad becomes player one again; the three frames let the game see it
            // before A closes the box.
            h.Pad = new VirtualPad();
            h.Frame(3);
            h.Press(Button.A);
            Assert.False(Guide.IsVisible);
        }

        [Fact]
        public void A_purchase_resets_the_menu_selection_once()
        {
            using Harness h = new Harness();
            h.ToMenu();
            // While the game is in trial mode the menu keeps a selection of 3.
            h.Set("Menu_Selection", 3);
            h.Frame();
            Assert.Equal(3, h.Get<int>("Menu_Selection"));
            Guide.IsTrialMode = false;
            // The frame after trial mode ends resets the selection to 0 once; a selection of 2 set
            // afterwards stays.
            h.Frame();
            Assert.Equal(0, h.Get<int>("Menu_Selection"));
            h.Set("Menu_Selection", 2);
            h.Frame();
            Assert.Equal(2, h.Get<int>("Menu_Selection"));
        }
    }
}
