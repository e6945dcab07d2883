using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using System.Xml.Serialization;
namespace Miracle_Of_Life
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        #region Variables

        GamePadState Control;
        state State = state.Load;
        state TargetState;

        SpriteFont Font;
        SpriteFont Font2;

        bool Back_Pressed;
        bool Start_Pressed;
        bool A_Pressed;
        bool B_Pressed;
        bool X_Pressed;
        bool Y_Pressed;
        bool Move_Pressed;
        bool I_Bought_The_Game;
        bool Pause;
        bool Guide_Paused;

        int Primary_Pad;
        int Secondary_Pad;

        int Fade;
        int Fade_Target;
        int Splash_Counter;
        int Load_Wait = 3;

        int Fade_Speed = 15;

        int Menu_Selection;
        string[] Menu_Items = { "Play", "How To Play", "Music", "AldaTia", "Unlock Full Game" };
        bool Press_Start = true;

        int Pause_Counter;

        float Pulse;
        float Coin;

        Color Text_Color = Color.White;

        Microsoft.Xna.Framework.Media.VideoPlayer player = new Microsoft.Xna.Framework.Media.VideoPlayer();
        Microsoft.Xna.Framework.Media.Video video;

        #endregion

        #region Play_Variables

        bool Win;
        bool Lose;
        bool Shake;
        bool Music_Is_On = true;
        bool Menu_Short = true;
        bool Uses_Data = false;

        int Win_Level = 14;
        int Trial_Level = 3;
        int Level;
        int Min;
        int Max;
        int Delay;
        int Hit_Delay;
        int Distance_Flash;
        int Continues;

        float X;
        float Speed;
        float Lead_In;
        float Lead_Out;
        float Distance;
        float Egg_X;
        float End_Fade;
        float Fade_A;
        float Shake_Y;
        float Lose_Fade;
        float Lose_Fade_Max = 300;

        Texture2D[] image_level = new Texture2D[14];

        List<tile> Tile = new List<tile>();
        List<trail> Trail = new List<trail>();
        List<star> Star_Slow = new List<star>();
        List<star> Star_Fast = new List<star>();
        List<spark> Spark = new List<spark>();

        ship Ship = new ship();
        #endregion

        #region Graphics

        Texture2D image_tile;
        Texture2D image_ship;
        Texture2D image_on;
        Texture2D image_bad;
        Texture2D image_bad_on;
        Texture2D image_trail;
        Texture2D image_dot;
        Texture2D image_life;
        Texture2D image_mini;
        Texture2D image_egg;
        Texture2D image_boom;
        Texture2D image_bubble;
        Texture2D image_bubble_blur;
        Texture2D image_shield;

        Texture2D image_title;
        Texture2D image_box;
        Texture2D image_sdg_bar;
        Texture2D image_sdg_back;
        Texture2D image_sdg_arrow;
        Texture2D image_sdg_controls;
        Texture2D image_sdg_logo;
        Texture2D image_sdg_coin;
        Texture2D image_control_a;
        Texture2D image_control_b;
        Texture2D image_control_x;
        Texture2D image_control_y;
        Texture2D image_control_back;
        Texture2D image_menu_pointer;
        Texture2D videoTexture;
        Texture2D image_volume0;
        Texture2D image_volume1;
        Texture2D image_video_title;
        Texture2D image_upsell;

        Texture2D[] image_covers = new Texture2D[38];
        string[] Titles = { "A Killer's Dream", "Crisis Nuclear Holocaust", "Mirror", "Advanced Rock Paper Scissors", "Arrow Run",
                                  "Bed Time Nursery Rhymes", "Blow", "Cassie's Corner", "Drop Zone", "Head Shot", "Head Shot 2", "Head Shot Z", "The Secret To The Perfect Pickup Line",
                                  "Reef Rave", "The Drinking Game", "The Headsman", "Wacky Water Fun", "War: The Card Game Advanced", "Who Did I Date Last Night?",
                                  "Don't Be Nervous Talking To Girls", "Hotel Danger", "Boom Chick Chick", "Mind Warp", "Murder On Snake Road", "Asylum", "Hockey Fights",
                                  "Toad Man's Bizarre Quest", "Catch Me If You Can", "Johnny's Minefield", "Johnny's Skydiving Lessons", "Ranger", "Try Not To Fart", "RAID",
                                  "So Many Girls So Little Time", "Game 35", "Outbreak On Uranus", "Shooting Models", "Fortune Cookies In Bed" };

        #endregion

        #region SDG

        sdg SDG = new sdg();
        #endregion

        #region Audio

        AudioCategory Volume;
        AudioEngine MyAudioEngine;
        WaveBank MyWaveBank;
        SoundBank MySoundBank;

        Cue Music;
        Cue Stream;

        string[] Tracks = { "track0", "track1", "track2", "track3", "track4", "track5" };
        int Track;
        List<string> Playlist;

        #endregion

        #region Highscore

        highscore Highscore = new highscore(false);
        int Score1;
        int Score2;
        #endregion

        #region Save/Load

        error Error = new error();

        bool DataLoaded;
        StorageDevice Storage_Device;
        StorageContainer Storage_Container;
        IAsyncResult Selector_Result;
        IAsyncResult Container_Result;
        bool StorageDeviceSelected;
        int SaveGameRequested;
        SaveGameData savegamedata = new SaveGameData();
        string File_Name = "Miracle_Of_Life_Save";
        public class SaveGameData
        {
            public score[] Scores = new score[10];
        }
        #endregion

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            Content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            MyAudioEngine = new AudioEngine("Content\\audio.xgs");
            MyWaveBank = new WaveBank(MyAudioEngine, "Content\\Wave Bank.xwb");
            MySoundBank = new SoundBank(MyAudioEngine, "Content\\Sound Bank.xsb");
            Volume = MyAudioEngine.GetCategory("Music");
            Music = MySoundBank.GetCue("title");
            Stream = MySoundBank.GetCue("stream");

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Font = Content.Load<SpriteFont>("Font");
            Font2 = Content.Load<SpriteFont>("Font2");
            image_upsell = Content.Load<Texture2D>("upsell");
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            if (Error.Show)
                Error_Show();

            if (!Error.Show && !Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                if (SaveGameRequested > 0)
                {
                    if (SaveGameRequested == 1)
                        SaveData();
                    SaveGameRequested--;
                }
                else
                {
                    if (Fade == 0 && Fade_Target == 0)
                    {
                        if (State == state.Load)
                            Load();
                        else
                            if (State == state.Splash)
                                Splash_Nav();
                            else
                                if (State == state.Title)
                                    Title_Nav();
                                else
                                    if (State == state.SDG)
                                        SDG_Nav();
                                    else
                                        if (State == state.Highscores)
                                            Highscores_Nav();
                                        else
                                            Play_Nav();

                        //Check for trial mode
                        Check_Profile();
                        Check_Trial_Mode();
                    }
                }
            }
            if (State == state.Splash || State == state.SDG)
            {
                Coin += 1;
                if (Coin == 360)
                    Coin = 0;
            }
            //Pause from Guide
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible && State == state.Play && !Pause)
            {
                Guide_Paused = true;
                Pause_Game();
            }
            //UnPause from Guide
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsVisible && State == state.Play && Pause && Guide_Paused)
                UnPause_Game();

            MyAudioEngine.Update();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            if (State == state.Load)
            {
                spriteBatch.Draw(image_upsell, Vector2.Zero, Color.White);
                spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 485), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
            else
                if (State == state.Title)
                    Title_Draw();
                else
                    if (State == state.Splash)
                        Splash_Draw();
                    else
                        if (State == state.SDG)
                            SDG_Draw();
                        else
                            if (State == state.Highscores)
                                Highscores_Draw();
                            else
                                Play_Draw();

            if (Uses_Data)
            {
                if (SaveGameRequested > 0)
                {
                    spriteBatch.Draw(image_sdg_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_bar.Width / 2, image_sdg_bar.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "SAVING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("SAVING").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }

                if (!Press_Start && !DataLoaded && !Error.No_Load)
                {
                    spriteBatch.Draw(image_sdg_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_bar.Width / 2, image_sdg_bar.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }
            }
            FadeScreen();

            if (Fade > 0)
                spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.Black * MathHelper.Lerp(0, 1, (float)Fade / Fade_Speed));
            spriteBatch.End();

            base.Draw(gameTime);
        }

        #region Logic

        void Load()
        {
            if (Load_Wait > 0)
                Load_Wait -= 1;
            else
            {
                video = Content.Load<Microsoft.Xna.Framework.Media.Video>("video");
                image_shield = Content.Load<Texture2D>("shield");
                image_bubble_blur = Content.Load<Texture2D>("bubble_blur");
                image_bubble = Content.Load<Texture2D>("bubble");
                image_boom = Content.Load<Texture2D>("boom");
                image_egg = Content.Load<Texture2D>("egg");
                image_mini = Content.Load<Texture2D>("mini");
                image_life = Content.Load<Texture2D>("life");
                image_dot = Content.Load<Texture2D>("dot");
                image_trail = Content.Load<Texture2D>("trail");
                image_bad_on = Content.Load<Texture2D>("bad_on");
                image_bad = Content.Load<Texture2D>("bad");
                image_on = Content.Load<Texture2D>("on");
                image_ship = Content.Load<Texture2D>("ship");
                image_tile = Content.Load<Texture2D>("tile");
                image_volume0 = Content.Load<Texture2D>("volume0");
                image_volume1 = Content.Load<Texture2D>("volume1");
                image_video_title = Content.Load<Texture2D>("video_title");

                image_title = Content.Load<Texture2D>("title");
                image_box = Content.Load<Texture2D>("box");
                image_control_a = Content.Load<Texture2D>("control_a");
                image_control_b = Content.Load<Texture2D>("control_b");
                image_control_x = Content.Load<Texture2D>("control_x");
                image_control_y = Content.Load<Texture2D>("control_y");
                image_control_back = Content.Load<Texture2D>("back");
                image_menu_pointer = Content.Load<Texture2D>("menu_pointer");

                image_sdg_bar = Content.Load<Texture2D>("SDG/sdg_bar");
                image_sdg_back = Content.Load<Texture2D>("SDG/sdg_back");
                image_sdg_arrow = Content.Load<Texture2D>("SDG/sdg_arrow");
                image_sdg_controls = Content.Load<Texture2D>("SDG/sdg_controls");
                image_sdg_coin = Content.Load<Texture2D>("SDG/sdg_coin");
                image_sdg_logo = Content.Load<Texture2D>("SDG/sdg_logo");

                for (int i = 0; i < image_covers.Length; i++)
                    image_covers[i] = Content.Load<Texture2D>("SDG/cover (" + i.ToString() + ")");

                for (int i = 0; i < image_level.Length; i++)
                    image_level[i] = Content.Load<Texture2D>("level/level" + i.ToString());

                Init_Game();
                FadeTo(state.Splash);
            }
        }
        void Init_Game()
        {
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                I_Bought_The_Game = false;

            for (int i = 0; i < Highscore.Score.Length; i++)
            {
                Highscore.Score[i] = new score();
                savegamedata.Scores[i] = new score();
            }

            Microsoft.Xna.Framework.GamerServices.Guide.NotificationPosition = Microsoft.Xna.Framework.GamerServices.NotificationPosition.BottomCenter;

            player.IsLooped = true;
        }

        #region Title

        void Init_Title()
        {
            Level = 0;
            Continues = 5;
            Music.Stop(AudioStopOptions.Immediate);
            Music = MySoundBank.GetCue("title");
            Music.Play();
            Stream.Stop(AudioStopOptions.Immediate);
            Stream = MySoundBank.GetCue("stream");

            if (Press_Start)
            {
                StorageDeviceSelected = false;
                Storage_Device = null;
                Storage_Container = null;
                Container_Result = null;
            }

            Menu_Selection = 0;

            State = state.Title;
            Pause = false;
            Guide_Paused = false;
        }

        void Title_Nav()
        {
            int i;

            if (Press_Start)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released &&
                    GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Released &&
                    GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Released &&
                    GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Released)
                    Back_Pressed = false;

                if (!Back_Pressed)
                {
                    for (i = 0; i < 4; i++)
                    {
                        Control = GamePad.GetState((PlayerIndex)i);

                        if (Control.Buttons.Start == ButtonState.Pressed)
                        {
                            if (Uses_Data)
                            {
                                Create_Set();
                                DataLoaded = false;
                                StorageDeviceSelected = false;
                            }
                            else
                                DataLoaded = true;
                            Menu_Selection = 0;
                            Press_Start = false;
                            Primary_Pad = i;
                            MySoundBank.PlayCue("click");
                            break;
                        }
                        if (Control.Buttons.Back == ButtonState.Pressed)
                            this.Exit();
                    }
                }
            }
            else
            {
                if (!Uses_Data || DataLoaded && Storage_Device != null && Storage_Device.IsConnected && SaveGameRequested == 0)
                {
                    Control = GamePad.GetState((PlayerIndex)Primary_Pad);

                    //Press Buttons
                    if (Control.Buttons.A == ButtonState.Released)
                        A_Pressed = false;
                    if (Control.Buttons.Back == ButtonState.Released)
                        Back_Pressed = false;

                    //Short Menu
                    if (Menu_Short)
                    {
                        //Handle Buttons
                        if (Control.Buttons.B == ButtonState.Released)
                            B_Pressed = false;
                        if (Control.Buttons.X == ButtonState.Released)
                            X_Pressed = false;

                        if (Control.Buttons.A == ButtonState.Pressed)
                        {
                            if (!A_Pressed)
                            {
                                FadeTo(state.Play);
                                MySoundBank.PlayCue("click");
                                A_Pressed = true;
                            }
                        }
                        else
                            if (Control.Buttons.B == ButtonState.Pressed)
                            {
                                if (!B_Pressed)
                                {
                                    if (Music_Is_On)
                                    {
                                        Music_Is_On = false;
                                        Volume.SetVolume(0);
                                    }
                                    else
                                    {
                                        Music_Is_On = true;
                                        Volume.SetVolume(1);
                                    }
                                    MySoundBank.PlayCue("click");
                                    B_Pressed = true;
                                }
                            }
                            else
                                if (Control.Buttons.Y == ButtonState.Pressed)
                                {
                                    FadeTo(state.SDG);
                                    MySoundBank.PlayCue("click");
                                }
                                else
                                    if (Control.Buttons.X == ButtonState.Pressed)
                                    {
                                        if (!X_Pressed)
                                        {
                                            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                                            {
                                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null &&
                                                    Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive &&
                                                    Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                                                {
                                                    MySoundBank.PlayCue("click");
                                                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                                }
                                                else
                                                {
                                                    string title = "MESSAGE FOR PLAYER " + (Primary_Pad + 1).ToString();
                                                    string text = "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.";
                                                    List<string> buttons = new List<string>();
                                                    buttons.Add("Ok");
                                                    Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Alert);
                                                }
                                            }
                                            X_Pressed = true;
                                        }
                                    }
                    }
                    //Long Menu
                    else
                    {
                        //Handle Buttons
                        if (Control.DPad.Down == ButtonState.Released && Control.DPad.Up == ButtonState.Released && Control.ThumbSticks.Left.Y == 0)
                            Move_Pressed = false;

                        if (Control.DPad.Down == ButtonState.Pressed || Control.ThumbSticks.Left.Y < 0)
                        {
                            if (!Move_Pressed)
                            {
                                Menu_Selection += 1;
                                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && Menu_Selection == Menu_Items.Length || !Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && Menu_Selection == Menu_Items.Length - 1)
                                    Menu_Selection = 0;
                                MySoundBank.PlayCue("nav");
                                Move_Pressed = true;
                            }
                        }
                        else
                            if (Control.DPad.Up == ButtonState.Pressed || Control.ThumbSticks.Left.Y > 0)
                            {
                                if (!Move_Pressed)
                                {
                                    Menu_Selection -= 1;
                                    if (Menu_Selection == -1)
                                    {
                                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                                            Menu_Selection = Menu_Items.Length - 1;
                                        else
                                            Menu_Selection = Menu_Items.Length - 2;
                                    }
                                    MySoundBank.PlayCue("nav");
                                    Move_Pressed = true;
                                }
                            }
                            else
                                if (Control.Buttons.A == ButtonState.Pressed)
                                {
                                    if (!A_Pressed)
                                    {
                                        if (Menu_Selection == 0)
                                        {
                                            FadeTo(state.Play);
                                        }
                                        else
                                            if (Menu_Selection == 1)
                                            {
                                                if (Music_Is_On)
                                                {
                                                    Music_Is_On = false;
                                                    Volume.SetVolume(0);
                                                }
                                                else
                                                {
                                                    Music_Is_On = true;
                                                    Volume.SetVolume(1);
                                                }
                                            }
                                            else
                                                if (Menu_Selection == 2)
                                                    FadeTo(state.SDG);
                                                else
                                                    if (Menu_Selection == 3)
                                                    {
                                                        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null &&
                                                            Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive &&
                                                            Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                                                        {
                                                            Menu_Selection = 0;
                                                            MySoundBank.PlayCue("click");
                                                            Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                                        }
                                                        else
                                                        {
                                                            string title = "MESSAGE FOR PLAYER " + (Primary_Pad + 1).ToString();
                                                            string text = "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.";
                                                            List<string> buttons = new List<string>();
                                                            buttons.Add("Ok");
                                                            Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Alert);
                                                        }
                                                    }
                                        MySoundBank.PlayCue("click");
                                        A_Pressed = true;
                                    }
                                }
                    }

                    if (Control.Buttons.Back == ButtonState.Pressed)
                    {
                        if (!Back_Pressed)
                        {
                            Press_Start = true;
                            StorageDeviceSelected = false;
                            Storage_Device = null;
                            Storage_Container = null;
                            Container_Result = null;

                            MySoundBank.PlayCue("click");
                            Back_Pressed = true;
                        }
                    }
                }
            }
            Pulse += 0.1f;
            if (Pulse >= 360)
                Pulse -= 360;
        }
        void Splash_Nav()
        {
            Splash_Counter += 1;
            if (Splash_Counter == 1)
                MySoundBank.PlayCue("silverdollar");
            if (Splash_Counter == 120)
                FadeTo(state.Title);
        }

        #endregion

        #region SDG

        void SDG_Init()
        {
            SDG.Image = image_covers.Length / 2;
            SDG.Width = 1152 / image_covers.Length;
            SDG.Scale = SDG.Width / 1280;
        }
        void SDG_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            if (Control.Buttons.Back == ButtonState.Released)
                Back_Pressed = false;
            if (Control.Buttons.A == ButtonState.Released)
                SDG.A_Pressed = false;
            if (Control.Buttons.B == ButtonState.Released)
                SDG.B_Pressed = false;

            if (SDG.Move_Duration > 0)
            {
                SDG.Move_Duration -= Math.Abs(SDG.Move_Speed);
                SDG.Move_Amount += SDG.Move_Speed;
                if (SDG.Move_Duration == 0)
                {
                    if (SDG.Move_Speed < 0)
                    {
                        SDG.Image += 1;
                        if (SDG.Image > image_covers.Length - 1)
                            SDG.Image = 0;
                    }
                    else
                    {
                        SDG.Image -= 1;
                        if (SDG.Image < 0)
                            SDG.Image = image_covers.Length - 1;
                    }
                    SDG.Move_Amount = 0;
                }
            }
            else
                SDG.Move_Amount = 0;

            if (Control.DPad.Left == ButtonState.Pressed)
            {
                if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                {
                    SDG.Move_Duration = SDG.Duration_Max;
                    SDG.Move_Speed = SDG.Speed_Dpad;
                    SDG.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else
                if (Control.DPad.Right == ButtonState.Pressed)
                {
                    if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                    {
                        SDG.Move_Duration = SDG.Duration_Max;
                        SDG.Move_Speed = -SDG.Speed_Dpad;
                        SDG.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                }
                else
                    if (Control.ThumbSticks.Left.X != 0)
                    {
                        if (SDG.Zoom_Timer == 0 && SDG.Move_Duration == 0)
                        {
                            if (Control.ThumbSticks.Left.X < 0)
                            {
                                SDG.Move_Duration = SDG.Duration_Max;
                                SDG.Move_Speed = SDG.Speed_LS;
                                SDG.Move_Amount = 0;
                                MySoundBank.PlayCue("nav");
                            }

                            if (Control.ThumbSticks.Left.X > 0)
                            {
                                SDG.Move_Duration = SDG.Duration_Max;
                                SDG.Move_Speed = -SDG.Speed_LS;
                                SDG.Move_Amount = 0;
                                MySoundBank.PlayCue("nav");
                            }
                        }
                    }
                    else
                        if (Control.Buttons.Back == ButtonState.Pressed)
                        {
                            if (!Back_Pressed)
                            {
                                if (SDG.Move_Duration == 0 && SDG.Is_Zoomed)
                                    SDG.Is_Zoomed = false;
                                else
                                    if (SDG.Zoom_Timer == 0)
                                        FadeTo(state.Title);

                                MySoundBank.PlayCue("click");
                                Back_Pressed = true;
                            }
                        }
                        else
                            if (Control.Buttons.A == ButtonState.Pressed)
                            {
                                if (SDG.Move_Duration == 0 && !SDG.A_Pressed)
                                {
                                    if (!SDG.Is_Zoomed)
                                    {
                                        SDG.Is_Zoomed = true;
                                        SDG.Zoom_Timer = 0;
                                    }
                                    else
                                        SDG.Is_Zoomed = false;

                                    MySoundBank.PlayCue("click");
                                    SDG.A_Pressed = true;
                                }
                            }
                            else
                                if (Control.Buttons.B == ButtonState.Pressed)
                                {
                                    if (!SDG.B_Pressed)
                                    {
                                        if (SDG.Move_Duration == 0 && SDG.Is_Zoomed)
                                            SDG.Is_Zoomed = false;
                                        else
                                            if (SDG.Zoom_Timer == 0)
                                                FadeTo(state.Title);

                                        MySoundBank.PlayCue("click");
                                        SDG.B_Pressed = true;
                                    }
                                }

            if (SDG.Is_Zoomed)
            {
                if (SDG.Zoom_Timer < SDG.Zoom_Timer_Max)
                    SDG.Zoom_Timer += 1;
            }
            else
                if (SDG.Zoom_Timer > 0)
                    SDG.Zoom_Timer -= 1;
        }

        #endregion

        #region Game

        void Init_Level()
        {
            Win = false;
            Lose = false;
            Music.Stop(AudioStopOptions.Immediate);
            Create_Playlist();
            Stream.Play();
            Stream.Pause();

            Distance = 0;
            Delay = 120;
            Lead_In = 1280;
            Lead_Out = 0;
            X = 0;
            Speed = 18;
            Hit_Delay = 0;
            Level_Build();

            Ship = new ship();
            Trail = new List<trail>();
            Star_Slow = new List<star>();
            Star_Fast = new List<star>();
            Spark = new List<spark>();

            for (int i = 0; i < 25; i++)
                Star_Slow.Add(new star(MyMath.Lerp(Speed / 1.5f, Speed)));

            for (int i = 0; i < 25; i++)
                Star_Fast.Add(new star(MyMath.Lerp(Speed, Speed * 1.5f)));

            player.Play(video);

            Pause = false;
            Guide_Paused = false;
        }

        void Level_Build()
        {
            int Size = image_level[Level].Width * image_level[Level].Height;
            Color[] Pixel = new Color[Size];
            image_level[Level].GetData<Color>(Pixel);
            Tile = new List<tile>();

            for (int i = 0; i < image_level[Level].Height; i++)
            {
                for (int j = 0; j < image_level[Level].Width; j++)
                {
                    if (Pixel[j + i * image_level[Level].Width] == Color.White)
                        Tile.Add(new tile(new Vector2(1280 + i * 32 + 16, 72 + j * 32 + 16), false, false));
                    else
                        if (Pixel[j + i * image_level[Level].Width] == Color.Red)
                            Tile.Add(new tile(new Vector2(1280 + i * 32 + 16, 72 + j * 32 + 16), false, true));
                    else
                            Tile.Add(new tile(new Vector2(1280 + i * 32 + 16, 72 + j * 32 + 16), true, false));
                }
            }

            // Maps how far the level has scrolled to a starting tile index. Tiles are stored one
            // image row at a time, and each row is one 32-pixel column on screen, so -X / (Height
            // * 32) is the fraction of the level already passed. At X = 0 this gives 0, and the
            // clamp keeps Min from going negative while Lead_In is still positive.
            Min = (int)MathHelper.Lerp(0, Tile.Count, -X / (image_level[Level].Height * 32));
            if (Min < 0)
                Min = 0;

            // 738 tiles is the window that gets drawn and hit-tested. Here Max is not clamped
            // against Tile.Count; Level_Move clamps it every frame before any loop uses it.
            Max = Min + 738;
        }

        void Level_Draw()
        {
            for (int i = Min; i < Max; i++)
            {
                if (!Tile[i].Blank)
                {
                    if (!Tile[i].Hit)
                    {
                        if (!Tile[i].Is_Bad)
                            spriteBatch.Draw(image_tile, new Vector2(Tile[i].Position.X + X - 1280 + Lead_In, Tile[i].Position.Y + (float)Math.Sin(Tile[i].Position.X + X / 50) * 2 + Shake_Y), null, Color.White * 0.75f, 0, new Vector2(image_tile.Width / 2, image_tile.Height / 2), 1 + (float)Math.Sin(Tile[i].Position.X + X / 50) / 10, SpriteEffects.None, 0);
                        else
                            spriteBatch.Draw(image_bad, new Vector2(Tile[i].Position.X + X - 1280 + Lead_In, Tile[i].Position.Y + (float)Math.Sin(Tile[i].Position.X) * 5 + Shake_Y), null, Color.White * 0.75f, (float)Math.Sin(MathHelper.ToRadians(Tile[i].Position.X)) / 5, new Vector2(image_bad.Width / 2, image_bad.Height / 2), 1, SpriteEffects.None, 0);
                    }
                    else
                    {
                        if (!Tile[i].Is_Bad)
                            spriteBatch.Draw(image_on, new Vector2(Tile[i].Position.X + X - 1280 + Lead_In, Tile[i].Position.Y + (float)Math.Sin(Tile[i].Position.X + X / 50) * 2 + Shake_Y), null, Color.White * 0.75f, 0, new Vector2(image_on.Width / 2, image_on.Height / 2), Tile[i].Scale + (float)Math.Sin(Tile[i].Position.X + X / 50) / 10, SpriteEffects.None, 0);
                        else
                            spriteBatch.Draw(image_bad_on, new Vector2(Tile[i].Position.X + X - 1280 + Lead_In, Tile[i].Position.Y + (float)Math.Sin(Tile[i].Position.X) * 5 + Shake_Y), null, Color.White * 0.75f, (float)Math.Sin(MathHelper.ToRadians(Tile[i].Position.X)) / 5, new Vector2(image_bad_on.Width / 2, image_bad_on.Height / 2), Tile[i].Scale, SpriteEffects.None, 0);
                    }
                }
            }
        }
        void Level_Move()
        {
            if (!Pause && !Lose && Shake)
                Shake_Y = MyMath.Lerp(-MathHelper.Lerp(20, 5, Ship.Life), MathHelper.Lerp(20, 5, Ship.Life));
            else
                Shake_Y = 0;

            // Recomputed every frame from X, so Min and Max always follow the scroll. This must
            // run before the collision loop below, which indexes Tile from Min to Max.
            Min = (int)MathHelper.Lerp(0, Tile.Count, -X / (image_level[Level].Height * 32));
            if (Min < 0)
                Min = 0;

            Max = Min + 738;
            // Once the window reaches the end of the tile list, the level is fully on screen.
            // Lead_Out then counts scrolled pixels up to 1280 before the next level starts.
            if (Max > Tile.Count)
            {
                Max = Tile.Count;
                // In trial mode on the last trial level, Lead_Out stops at 1280. The game then
                // sits on the buy prompt, and the Level += 1 branch is never reached.
                if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode || Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && (Level + 1 < Trial_Level || Lead_Out < 1280))
                    Lead_Out += Speed;

                if (Lead_Out >= 1280)
                {
                    // Level is zero-based, so Level + 1 == Trial_Level is the third level when
                    // Trial_Level is 3.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && Level + 1 == Trial_Level)
                    {
                        if (Control.Buttons.A == ButtonState.Released)
                            A_Pressed = false;

                        if (Control.Buttons.A == ButtonState.Pressed)
                        {
                            if (!A_Pressed)
                            {
                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null &&
                                    Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive &&
                                    Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                                {
                                    MySoundBank.PlayCue("click");
                                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                }
                                else
                                {
                                    string title = "MESSAGE FOR PLAYER " + (Primary_Pad + 1).ToString();
                                    string text = "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.";
                                    List<string> buttons = new List<string>();
                                    buttons.Add("Ok");
                                    Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Alert);
                                }
                                MySoundBank.PlayCue("click");
                                A_Pressed = true;
                            }
                        }
                    }
                    else
                    {
                        Level += 1;
                        // Ship.Position is in level space, and the screen position is Position.X +
                        // X. Adding X before X is reset to 0 keeps the ship at the same place on
                        // screen.
                        Ship.Position.X += X;
                        Delay = 60;
                        Lead_In = 1280;
                        Lead_Out = 0;
                        X = 0;
                        // Level becomes 14 here when Win_Level is 14. That is past the last index
                        // of image_level, so this branch must come before any Level_Build call.
                        if (Level == Win_Level)
                        {
                            Win = true;
                            Egg_X = 1280 + 520;
                            End_Fade = 0;
                            Fade_A = 0;
                            Music.Stop(AudioStopOptions.Immediate);
                            Music = MySoundBank.GetCue("title");
                            MySoundBank.PlayCue("conception");
                        }
                        else
                        {
                            // This wraps to the first level if Win_Level is ever raised past the
                            // number of level images.
                            if (Level > image_level.Length - 1)
                                Level = 0;
                            Level_Build();

                            // X was just set to 0, so this always gives Min = 0. It repeats what
                            // Level_Build already computed.
                            Min = (int)MathHelper.Lerp(0, Tile.Count, -X / (image_level[Level].Height * 32));
                            if (Min < 0)
                                Min = 0;

                            Max = Min + 738;
                        }
                    }
                }
            }

            // Both flags are cleared before the tile scan so they describe only this frame.
            // Ship_Move reads them afterwards to decide how life changes.
            Ship.In_Bad = false;
            Ship.In_Stream = false;

            for (int i = Min; i < Max; i++)
            {
                // An axis-aligned overlap test between the ship sprite and a 32x32 tile. The
                // tile's X is moved into screen space by subtracting 1280 and adding Lead_In, the
                // same shift Level_Draw uses. Collisions are skipped once Lose is set.
                if (!Lose && !Tile[i].Blank && Tile[i].Position.X - 16 - 1280 + Lead_In < Ship.Position.X + image_ship.Width / 2 && Tile[i].Position.X + 16 - 1280 + Lead_In > Ship.Position.X - image_ship.Width / 2 && Tile[i].Position.Y - 16 < Ship.Position.Y + image_ship.Height / 2 && Tile[i].Position.Y + 16 > Ship.Position.Y - image_ship.Height / 2)
                {
                    if (!Tile[i].Hit)
                    {
                        Tile[i].Hit = true;
                        Tile[i].Scale = 1.5f;
                    }
                    if (Tile[i].Is_Bad)
                    {
                        Ship.In_Bad = true;
                        if (Hit_Delay == 0)
                        {
                            // With Hit_Delay at 5, the hit sound plays at most once every 5
                            // unpaused frames while the ship stays on a bad tile.
                            Hit_Delay = 5;
                            MySoundBank.PlayCue("hit");
                        }
                    }
                    else
                        Ship.In_Stream = true;
                }
                // A tile that was just hit shrinks from 1.5 back down to 0.8 in steps of 0.05,
                // which takes 14 frames. This runs for every hit tile in the window, not only for
                // the tile under the ship.
                if (Tile[i].Hit && Tile[i].Scale > 0.8f)
                    Tile[i].Scale -= 0.05f;
            }

            if (Ship.In_Stream)
            {
                for (int i = 0; i < 5; i++)
                    Spark.Add(new spark(new Vector2(Ship.Position.X + X, Ship.Position.Y), MyMath.GetVector(MathHelper.ToRadians(MyMath.Lerp(260f, 280f) + (float)Math.Sin(Ship.Spark) * 10)), 5));
            }

            if (Lead_In > 0)
            {
                // While the new level slides in, the world does not scroll. The ship is pushed
                // back by Speed to match Ship_Move's forward push, so on screen it stays still.
                Lead_In -= Speed;
                if (Lead_In < 0)
                {
                    Lead_In = 0;
                    // When the slide-in overshoots zero, the overshoot frame still moved the ship
                    // forward in Ship_Move, so it is cancelled here.
                    Ship.Position.X -= Speed;
                }
            }
            else
                X -= Speed;
        }

        void Ship_Move()
        {
            // Life changes only after the start Delay and once the level has fully slid in. The
            // ship moves forward by Speed, which matches X -= Speed in Level_Move, so on screen it
            // holds still.
            if (Delay == 0 && Lead_In == 0)
            {
                Ship.Position.X += Speed;
                if (Lead_Out == 0)
                {
                    if (Ship.In_Bad)
                    {
                        // Life runs from 0 to 1. A bad tile drains it in 50 frames, open water
                        // drains it in 100 frames, and staying in the stream refills it over 200
                        // frames.
                        Ship.Life -= 0.02f;
                        // The stream cue is the warning sound. It plays while the ship is losing
                        // life and pauses while the ship is safe.
                        if (Stream.IsPaused)
                            Stream.Resume();
                        Shake = true;
                    }
                    else
                        if (Ship.In_Stream)
                        {
                            Ship.Life += 0.005f;
                            if (Stream.IsPlaying)
                                Stream.Pause();
                            Shake = false;
                        }
                        else
                        {
                            Ship.Life -= 0.01f;
                            if (Stream.IsPaused)
                                Stream.Resume();
                            Shake = true;
                        }

                    Ship.Life = MathHelper.Clamp(Ship.Life, 0, 1);
                    // The !Lose check makes sure this block runs only once per death. Ship.Life
                    // stays at 0 on later frames.
                    if (!Lose && Ship.Life == 0)
                    {
                        // Continues can reach 0 here. Play_Nav then sends A to the title screen
                        // instead of restarting the level.
                        Continues -= 1;
                        Lose = true;

                        for (int i = 0; i < 500; i++)
                        {
                            Spark.Add(new spark(new Vector2(Ship.Position.X + X, Ship.Position.Y), MyMath.GetVector(MathHelper.ToRadians(MyMath.Lerp(0, 360))), MyMath.Lerp(1, 25)));
                            Spark[Spark.Count - 1].Boom = true;
                        }

                        Music.Stop(AudioStopOptions.Immediate);
                        Music = MySoundBank.GetCue("title");
                        Stream.Stop(AudioStopOptions.Immediate);
                        // A stopped cue cannot be played again, so a new stream cue is fetched for
                        // the next Init_Level.
                        Stream = MySoundBank.GetCue("stream");
                        MySoundBank.PlayCue("explosion");
                        MySoundBank.PlayCue("death");

                        player.Pause();
                        Lose_Fade = Lose_Fade_Max;
                    }
                }
                else
                    if (Stream.IsPlaying)
                    {
                        Stream.Pause();
                        Shake = false;
                    }
            }
            else
                if (Stream.IsPlaying)
                {
                    Stream.Pause();
                    Shake = false;
                }
            if (!Win)
            {
                // The thumbstick adds up to 10 pixels a frame on top of the automatic forward
                // motion. Y is inverted because stick up is positive while screen Y grows
                // downward.
                Ship.Position.X += Control.ThumbSticks.Left.X * 10;
                Ship.Position.Y -= Control.ThumbSticks.Left.Y * 10;
            }
            else
                Ship.Position.X += 0.5f;

            // Y range 72 to 648 matches the band the tile grid covers: rows start at 72 and each
            // is 32 pixels.
            Ship.Position.Y = MathHelper.Clamp(Ship.Position.Y, 72, 648);
            // These clamps work in screen space, keeping the ship between X = 128 and X = 1152 on
            // screen, whatever the world scroll is.
            if (Ship.Position.X + X < 128)
                Ship.Position.X = -X + 128;
            if (Ship.Position.X + X > 1152)
                Ship.Position.X = -X + 1152;

            // Trail points are stored in screen space, which is why Trail_Move drifts them left by
            // a fixed 3 pixels rather than by Speed.
            Trail.Add(new trail(new Vector2(Ship.Position.X + X, Ship.Position.Y + (float)Math.Sin(Ship.Tail) * 5)));
            Ship.Tail += 0.5f;
            Ship.Spark += 0.25f;

            // The shield spins only during a level's slide-in or slide-out. In those phases life
            // does not change.
            if (!Win && (Lead_In != 0 || Lead_Out != 0))
            {
                Ship.Rotation += 10;
                if (Ship.Rotation >= 360)
                    Ship.Rotation -= 360;
            }
        }

        void Trail_Move()
        {
            for (int i = 0; i < Trail.Count; i++)
            {
                Trail[i].Position.X -= 3;
                Trail[i].Life -= 1f;
                if (Trail[i].Life <= 0)
                {
                    // Stepping i back after RemoveAt makes sure the element that moved into slot i
                    // is not skipped.
                    Trail.RemoveAt(i);
                    i--;
                }
            }
        }
        void Trail_Draw()
        {
            // The batch is ended and restarted with additive blending for the trail, then the
            // default batch is begun again so that later draws in Play_Draw keep normal blending.
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            for (int i = 0; i < Trail.Count; i++)
            {
                spriteBatch.Draw(image_trail, Trail[i].Position, null, Color.White * MathHelper.Lerp(0, 1, Trail[i].Life / Trail[i].Life_Max), 0, new Vector2(image_trail.Width / 2, image_trail.Height / 2), MathHelper.Lerp(0, 1, Trail[i].Life / Trail[i].Life_Max), SpriteEffects.None, 0);
            }
            spriteBatch.End();
            spriteBatch.Begin();
        }

        void Star_Move()
        {
            // This loop relies on Star_Slow and Star_Fast having the same length, since it indexes
            // both with the same i. Init_Level fills each with 25.
            for (int i = 0; i < Star_Slow.Count; i++)
            {
                // After a win or loss, the backdrop bubbles slow down on their own. A loss slows
                // them faster (by 1.05 each frame) than a win (by 1.01).
                if (Win)
                    Star_Slow[i].Speed /= 1.01f;
                else
                    if (Lose)
                        Star_Slow[i].Speed /= 1.05f;
                Star_Slow[i].Position.X -= Star_Slow[i].Speed;
                if (Star_Slow[i].Position.X < -10)
                    Star_Slow[i].Position.X = 1280 + 10;


                if (Win)
                    Star_Fast[i].Speed /= 1.01f;
                else
                    if (Lose)
                        Star_Fast[i].Speed /= 1.05f;
                Star_Fast[i].Position.X -= Star_Fast[i].Speed;
                if (Star_Fast[i].Position.X < -10)
                    Star_Fast[i].Position.X = 1280 + 10;
            }
        }
        void Star_Slow_Draw()
        {
            for (int i = 0; i < Star_Slow.Count; i++)
            {
                spriteBatch.Draw(image_bubble_blur, Star_Slow[i].Position, null, Color.White * 0.5f, 0, new Vector2(image_bubble_blur.Width / 2, image_bubble_blur.Height / 2), 1, SpriteEffects.None, 0);
            }
        }
        void Star_Fast_Draw()
        {
            for (int i = 0; i < Star_Fast.Count; i++)
            {
                spriteBatch.Draw(image_bubble, Star_Fast[i].Position, null, Color.White, 0, new Vector2(image_bubble.Width / 2, image_bubble.Height / 2), 1, SpriteEffects.None, 0);
            }
        }

        void Spark_Move()
        {
            for (int i = 0; i < Spark.Count; i++)
            {
                Spark[i].Position += Spark[i].Direction * Spark[i].Speed;
                Spark[i].Speed += 0.1f;
                // Sparks are removed only when they leave the left edge. Sparks that drift off the
                // other edges stay in the list.
                if (Spark[i].Position.X < 0)
                {
                    Spark.RemoveAt(i);
                    i--;
                }
            }
        }
        void Spark_Draw()
        {
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            for (int i = 0; i < Spark.Count; i++)
            {
                if (Spark[i].Boom)
                    spriteBatch.Draw(image_boom, Spark[i].Position, null, Color.White * 0.5f, 0, new Vector2(image_boom.Width / 2, image_boom.Height / 2), 1, SpriteEffects.None, 0);
                else
                    spriteBatch.Draw(image_dot, Spark[i].Position, null, Color.White * 0.5f, 0, new Vector2(image_dot.Width / 2, image_dot.Height / 2), 1, SpriteEffects.None, 0);
            }
            spriteBatch.End();
            spriteBatch.Begin();
        }

        void Create_Playlist()
        {
            List<string> Temp_Playlist = new List<string>();
            for (int i = 0; i < Tracks.Length; i++)
                Temp_Playlist.Add(Tracks[i]);

            Playlist = new List<string>();
            for (int i = 0; i < Tracks.Length; i++)
            {
                // This is a shuffle: each pass takes a random remaining track and removes it. The
                // call assumes GetRandomInteger includes its upper bound, Count - 1.
                int Index = MyMath.GetRandomInteger(0, Temp_Playlist.Count - 1);
                Playlist.Add(Temp_Playlist[Index]);
                Temp_Playlist.RemoveAt(Index);
            }
            Track = 0;
        }
        void Play_Music()
        {
            // A new track is started only when the previous cue has finished, so tracks play back
            // to back in shuffled order and wrap around at the end.
            if (!Music.IsPlaying && Music_Is_On)
            {
                Music = MySoundBank.GetCue(Playlist[Track]);
                Music.Play();
                Track += 1;
                if (Track > Playlist.Count - 1)
                    Track = 0;
            }
        }

        void Play_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);
            // When the primary pad disconnects, a message box is queued. Update skips the whole
            // navigation block while Error.Show is set.
            if (!Control.IsConnected)
            {
                string title = "GAMEPAD " + (Primary_Pad + 1).ToString() + " DISCONNECTED";
                string text = "Your Xbox 360 Gamepad has become disconnected!";
                List<string> buttons = new List<string>();
                buttons.Add("Ok");
                Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Alert);
            }
            if (!Pause)
            {
                if (Control.Buttons.Start == ButtonState.Released)
                    Start_Pressed = false;
                if (Control.Buttons.Start == ButtonState.Pressed)
                {
                    if (!Start_Pressed)
                    {
                        Pause_Game();
                        MySoundBank.PlayCue("click");
                        Start_Pressed = true;
                    }
                }
            }
            else
            {
                if (Control.Buttons.Start == ButtonState.Released)
                    Start_Pressed = false;
                if (Control.Buttons.B == ButtonState.Released)
                    B_Pressed = false;
                if (Control.Buttons.A == ButtonState.Released)
                    A_Pressed = false;

                // Start and B share a latch, so holding either one after unpausing cannot pause
                // the game again on the next frame.
                if (Control.Buttons.Start == ButtonState.Pressed || Control.Buttons.B == ButtonState.Pressed)
                {
                    if (!Start_Pressed && !B_Pressed)
                    {
                        UnPause_Game();
                        MySoundBank.PlayCue("click");
                        Start_Pressed = true;
                        B_Pressed = true;
                    }
                }
                else
                    if (Control.Buttons.A == ButtonState.Pressed && !A_Pressed)
                    {
                        if (!A_Pressed)
                        {
                            // A on the pause screen toggles the background video's volume between
                            // 0 and 1.
                            if (player.Volume == 1)
                                player.Volume = 0;
                            else
                                player.Volume = 1;
                            MySoundBank.PlayCue("click");
                            A_Pressed = true;
                        }
                    }

                Pause_Counter += 1;
                if (Pause_Counter > 30)
                    Pause_Counter = 0;
            }

            // Everything below runs only while unpaused. The Back handler after this block runs
            // even while paused.
            if (!Pause)
            {
                if (Hit_Delay > 0)
                    Hit_Delay -= 1;

                // Delay counts down frames before the world starts scrolling: 120 at level start
                // and 60 between levels.
                if (Delay > 0)
                    Delay -= 1;
                else
                    if (!Win)
                        Level_Move();

                Ship_Move();
                Trail_Move();
                Star_Move();
                Spark_Move();

                if (Win)
                {
                    // After a win, speed decays by 1% a frame, so the egg, which starts 520 pixels
                    // past the right edge, drifts in and slows down.
                    Speed /= 1.01f;
                    Egg_X -= Speed;

                    // A white fade-in of 0.001 per frame takes about 1000 frames. The A prompt
                    // then fades in over about 20 frames, and only after that is input accepted.
                    if (End_Fade < 1)
                        End_Fade += 0.001f;
                    else
                        if (Fade_A < 1)
                            Fade_A += 0.05f;
                        else
                        {
                            if (Control.Buttons.A == ButtonState.Released)
                                A_Pressed = false;
                            if (Control.Buttons.A == ButtonState.Pressed)
                            {
                                if (!A_Pressed)
                                {
                                    FadeTo(state.Title);
                                    MySoundBank.PlayCue("click");
                                    A_Pressed = true;
                                }
                            }
                        }
                }

                if (Lose)
                {
                    if (Control.Buttons.A == ButtonState.Released)
                        A_Pressed = false;
                    if (Control.Buttons.A == ButtonState.Pressed)
                    {
                        if (!A_Pressed)
                        {
                            // A continue restarts the current level, because Init_Level keeps
                            // Level. With no continues left, the game returns to the title screen,
                            // and Init_Title resets Level and Continues.
                            if (Continues > 0)
                            {
                                FadeTo(state.Play);
                            }
                            else
                                FadeTo(state.Title);

                            MySoundBank.PlayCue("click");
                            A_Pressed = true;
                        }
                    }

                    Speed /= 1.05f;

                    if (Lose_Fade > 0)
                        Lose_Fade -= 1;

                    Distance_Flash += 1;
                    if (Distance_Flash >= 30)
                        Distance_Flash = 0;
                }

                if (!Win && !Lose)
                    Play_Music();

                // Distance grows by Speed / 64000 each frame, so it counts levels of 64000 pixels.
                // For example, at Speed 18 it gains 0.00028125 per frame.
                Distance += 1 / (64000 / Speed);
            }

            if (Control.Buttons.Back == ButtonState.Released)
                Back_Pressed = false;
            // The quit dialog's title "WARNING" is what Error_Show matches on to handle the
            // "Return To Title Screen" choice.
            if (Control.Buttons.Back == ButtonState.Pressed)
            {
                if (!Back_Pressed)
                {
                    string title = "WARNING";
                    string text = "QUIT GAME?";
                    List<string> buttons = new List<string>();
                    buttons.Add("Keep Playing");
                    buttons.Add("Return To Title Screen");
                    Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Warning);
                    MySoundBank.PlayCue("click");
                    Back_Pressed = true;
                }
            }
        }

        #endregion

        #region Highscores

        void Highscores_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            if (Control.Buttons.Back == ButtonState.Released)
                Back_Pressed = false;
            if (Control.Buttons.B == ButtonState.Released)
                B_Pressed = false;

            // Leaving the high-score screen is blocked while a save is still pending.
            if (SaveGameRequested == 0 && ((Control.Buttons.Back == ButtonState.Pressed && !Back_Pressed) || (Control.Buttons.B == ButtonState.Pressed && !B_Pressed)))
            {
                FadeTo(state.Title);
                MySoundBank.PlayCue("click");
                Back_Pressed = true;
                B_Pressed = true;
            }
        }
        void Highscores_Init()
        {
            for (int i = 0; i < Highscore.Score.Length; i++)
            {
                Highscore.Display[i] = Highscore.Score[i].Score1.ToString();
                Highscore.Scale[i] = 0.75f;
            }
        }

        #endregion

        #region Draw Logic

        #region Title

        void Title_Draw()
        {
            spriteBatch.Draw(image_title, Vector2.Zero, Color.White);

            if (Press_Start)
                spriteBatch.DrawString(Font, "PRESS START", new Vector2(640, 560), Text_Color, 0, new Vector2(Font.MeasureString("PRESS START").X / 2, Font.MeasureString("0").Y / 2), 0.75f + (float)Math.Sin(Pulse) / 20, SpriteEffects.None, 0);
            else
                if (DataLoaded && SaveGameRequested == 0)
                {
                    if (Menu_Short)
                        Draw_Main_Menu_Short();
                    else
                        Draw_Main_Menu_Long();
                }

            spriteBatch.Draw(image_control_back, new Vector2(128, 648 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
            if (Press_Start)
                spriteBatch.DrawString(Font, "EXIT", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            else
                spriteBatch.DrawString(Font, "NEW PROFILE", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
        }
        void Splash_Draw()
        {
            spriteBatch.Draw(image_sdg_coin, new Vector2(640, 360), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_sdg_coin.Width / 2, image_sdg_coin.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(image_sdg_logo, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_sdg_logo.Width / 2, image_sdg_logo.Height / 2), 1, SpriteEffects.None, 0);
        }
        void Draw_Main_Menu_Short()
        {
            // 509 is the left edge of the button icons. Labels start 30 pixels to the right of the
            // icon centre, and rows are 40 pixels apart starting at y = 450.
            int x = 509 + image_control_a.Width / 2;
            int x2 = x + 30;
            int y = 40;
            int y2 = 450;

            spriteBatch.Draw(image_control_a, new Vector2(x, y2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "Play", new Vector2(x2, y2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            // The Y icon is drawn with the X icon's origin, which assumes the two icons are the
            // same size.
            spriteBatch.Draw(image_control_y, new Vector2(x, y2 + y), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "AldaTia", new Vector2(x2, y2 + y), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                spriteBatch.Draw(image_control_b, new Vector2(x, y2 + y * 2), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1, SpriteEffects.None, 0);
                if (Music_Is_On)
                    spriteBatch.DrawString(Font, "Music (on)", new Vector2(x2, y2 + y * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                else
                    spriteBatch.DrawString(Font, "Music (off)", new Vector2(x2, y2 + y * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);


                spriteBatch.Draw(image_control_x, new Vector2(x, y2 + y * 3), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, "Unlock Full Game", new Vector2(x2, y2 + y * 3), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.Draw(image_control_b, new Vector2(x, y2 + y * 2), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1, SpriteEffects.None, 0);
                if (Music_Is_On)
                    spriteBatch.DrawString(Font, "Music (on)", new Vector2(x2, y2 + y * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                else
                    spriteBatch.DrawString(Font, "Music (off)", new Vector2(x2, y2 + y * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            }
        }
        void Draw_Main_Menu_Long()
        {
            int x = 300;
            int space = 40;
            int start3 = 360;
            int Menu_Game;
            // The last menu item, "Unlock Full Game", is listed only in trial mode. This count
            // must match the wrap limits used in Title_Nav.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                Menu_Game = Menu_Items.Length;
            else
                Menu_Game = Menu_Items.Length - 1;
            for (int i = 0; i < Menu_Game; i++)
            {
                if (Menu_Items[i] == "Music")
                {
                    if (Music_Is_On)
                        spriteBatch.DrawString(Font, Menu_Items[i] + " (on)", new Vector2(x, i * space + start3), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    else
                        spriteBatch.DrawString(Font, Menu_Items[i] + " (off)", new Vector2(x, i * space + start3), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }
                else
                    spriteBatch.DrawString(Font, Menu_Items[i], new Vector2(x, i * space + start3), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

                if (i == Menu_Selection)
                    spriteBatch.Draw(image_menu_pointer, new Vector2(x - image_menu_pointer.Width - 5 + (float)Math.Sin(Pulse), i * space + start3 - image_menu_pointer.Height / 2), Color.White);
            }
        }

        #endregion

        #region SDG

        void SDG_Draw()
        {
            int start = 300;
            int bottom = 154;
            spriteBatch.Draw(image_sdg_back, Vector2.Zero, Color.White);
            spriteBatch.Draw(image_sdg_coin, new Vector2(640, 467), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_sdg_coin.Width / 2, image_sdg_coin.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(image_sdg_logo, new Vector2(640, 467), null, Color.White, 0, new Vector2(image_sdg_logo.Width / 2, image_sdg_logo.Height / 2), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(image_sdg_bar, new Vector2(640 - image_sdg_bar.Width / 2, 72), Color.White);
            // SDG.Image must stay within 0..37. Titles and image_covers are parallel arrays
            // indexed by it, so they must have the same length.
            spriteBatch.DrawString(Font, Titles[SDG.Image], new Vector2(640, 72 + image_sdg_bar.Height / 2), Color.White, 0, new Vector2(Font.MeasureString(Titles[SDG.Image]).X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            for (int i = 0; i < image_covers.Length; i++)
            {
                // Covers are laid out Duration_Max pixels apart around x = 640, and their scale
                // shrinks by 0.0001 per pixel of distance from the centre. During a move, the
                // current cover and the incoming cover interpolate between the centre scale of 0.3
                // and that side scale.
                if (SDG.Move_Duration > 0)
                {
                    if (i == SDG.Image)
                        spriteBatch.Draw(image_covers[i], new Vector2(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, start), null, Color.White, 0, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), MathHelper.Lerp(0.25f - 0.0001f * Math.Abs(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), 0.3f, (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
                    else
                        if (SDG.Move_Amount < 0 && i == SDG.Image + 1)
                            spriteBatch.Draw(image_covers[i], new Vector2(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, start), null, Color.White, 0, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
                        else
                            if (SDG.Move_Amount > 0 && i == SDG.Image - 1)
                                spriteBatch.Draw(image_covers[i], new Vector2(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, start), null, Color.White, 0, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
                            else
                                spriteBatch.Draw(image_covers[i], new Vector2(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, start), null, Color.White, 0, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), 0.25f - 0.0001f * Math.Abs(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), SpriteEffects.None, 0);
                }
                else //Normal
                    spriteBatch.Draw(image_covers[i], new Vector2(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, start), null, Color.White, 0, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), 0.25f - 0.0001f * Math.Abs(640 + i * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), SpriteEffects.None, 0);
            }
            // The front cover is drawn again after the strip, so it always sits on top of its
            // neighbours.
            if (SDG.Move_Duration == 0)  //Front
                spriteBatch.Draw(image_covers[SDG.Image], new Vector2(640, start), null, Color.White, 0, new Vector2(image_covers[SDG.Image].Width / 2, image_covers[SDG.Image].Height / 2), 0.3f, SpriteEffects.None, 0);
            else //Next Front
            {
                int Neighbor_Image;
                if (SDG.Move_Speed < 0)
                    Neighbor_Image = SDG.Image + 1;
                else
                    Neighbor_Image = SDG.Image - 1;

                // The neighbour index wraps so that moving past either end shows the cover from
                // the other end.
                if (Neighbor_Image < 0)
                    Neighbor_Image = image_covers.Length - 1;

                if (Neighbor_Image > image_covers.Length - 1)
                    Neighbor_Image = 0;

                spriteBatch.Draw(image_covers[Neighbor_Image], new Vector2(640 + Neighbor_Image * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount, start), null, Color.White, 0, new Vector2(image_covers[Neighbor_Image].Width / 2, image_covers[Neighbor_Image].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + Neighbor_Image * SDG.Duration_Max - SDG.Image * SDG.Duration_Max + SDG.Move_Amount - 640), (float)SDG.Move_Duration / SDG.Duration_Max), SpriteEffects.None, 0);
            }

            for (int i = 0; i < image_covers.Length; i++)
            {
                // This is the thumbnail strip. SDG_Init sets Width so that all 38 covers fit in
                // 1152 pixels starting at x = 64.
                spriteBatch.Draw(image_covers[i], new Vector2(64 + i * SDG.Width, bottom), null, Color.White, 0, new Vector2(0, image_covers[i].Height / 2), SDG.Scale, SpriteEffects.None, 0);
            }
            spriteBatch.Draw(image_sdg_arrow, new Vector2(64 + image_covers[0].Width / 2 * SDG.Scale + SDG.Image * SDG.Width, bottom + image_covers[0].Height / 2 * SDG.Scale), null, Color.LightGreen, 0, new Vector2(image_sdg_arrow.Width / 2, 0), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(image_sdg_controls, new Vector2(640, 648 - image_sdg_controls.Height), null, Color.White, 0, new Vector2(image_sdg_controls.Width / 2, 0), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(image_control_back, new Vector2(128, 648 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "BACK", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            // Zoom_Timer / Zoom_Timer_Max is used as the lerp amount. The result depends on the
            // declared types of those two fields.
            if (SDG.Zoom_Timer > 0)
                spriteBatch.Draw(image_covers[SDG.Image], Vector2.Lerp(new Vector2(640, start), new Vector2(640, 360), SDG.Zoom_Timer / SDG.Zoom_Timer_Max), null, Color.White, 0, new Vector2(image_covers[SDG.Image].Width / 2, image_covers[SDG.Image].Height / 2), MathHelper.Lerp(0.3f, 1, SDG.Zoom_Timer / SDG.Zoom_Timer_Max), SpriteEffects.None, 0);
        }

        #endregion

        #region Play

        void Play_Draw()
        {
            // The last video frame is kept once the player stops, so the background does not go
            // blank.
            if (player.State != MediaState.Stopped)
                videoTexture = player.GetTexture();
            if (videoTexture != null)
                spriteBatch.Draw(videoTexture, Vector2.Zero, Color.White);

            spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.Black * 0.5f);

            Star_Slow_Draw();
            Level_Draw();

            // The level is dimmed on a loss, reaching 75% black as Lose_Fade counts down from 300
            // to 0.
            if (Lose)
                spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.Black * MathHelper.Lerp(0.75f, 0f, Lose_Fade / Lose_Fade_Max));

            if (!Lose)
                Trail_Draw();

            Spark_Draw();

            if (!Lose)
            {
                spriteBatch.Draw(image_ship, new Vector2(Ship.Position.X + X, Ship.Position.Y), null, Color.White, 0, new Vector2(image_ship.Width / 2, image_ship.Height / 2), 1, SpriteEffects.None, 0);
                if (!Win && (Lead_In != 0 || Lead_Out != 0))
                    spriteBatch.Draw(image_shield, new Vector2(Ship.Position.X + X, Ship.Position.Y), null, Color.White, MathHelper.ToRadians(Ship.Rotation), new Vector2(image_shield.Width / 2, image_shield.Height / 2), 1, SpriteEffects.None, 0);
            }


            if (Win)
                spriteBatch.Draw(image_egg, new Vector2(Egg_X, 360), null, Color.White, 0, new Vector2(0, image_egg.Height / 2), 1, SpriteEffects.None, 0);
            Star_Fast_Draw();

            if (!Win)
            {
                spriteBatch.Draw(image_box, new Rectangle(128, 260, 25, 200), Color.Black);
                // The life bar fills upward from y = 460 and is 200 pixels tall at full life. Its
                // colour blends from red at 0 to green at 1.
                spriteBatch.Draw(image_box, new Rectangle(128, (int)MathHelper.Lerp(460, 260, Ship.Life), 25, (int)MathHelper.Lerp(0, 200, Ship.Life)), Color.Lerp(Color.Red, Color.LightGreen, Ship.Life));
                spriteBatch.Draw(image_life, new Vector2(128, 260), Color.White);
                if (!Lose || Distance_Flash < 15)
                {
                    spriteBatch.DrawString(Font, "DISTANCE", new Vector2(640, 72), Text_Color, 0, new Vector2(Font.MeasureString("DISTANCE").X + 5, 0), 0.75f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, Math.Round(Distance, 5).ToString(), new Vector2(645, 72), Text_Color, 0, Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "CM", new Vector2(730, 72), Text_Color, 0, Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                }

                spriteBatch.Draw(image_box, new Rectangle(125, 635, 1030, 17), Color.White);
                spriteBatch.Draw(image_box, new Rectangle(126, 636, 1028, 15), Color.Black);
                // The level image is drawn rotated 90 degrees and flipped, so that image rows line
                // up left to right like the world. A scale of 0.512 fits it into the minimap
                // strip.
                spriteBatch.Draw(image_level[Level], new Vector2(640, 648 - image_level[Level].Width / 2 * 0.512f), null, Color.White, MathHelper.ToRadians(90), new Vector2(image_level[Level].Width / 2, image_level[Level].Height / 2), 0.512f, SpriteEffects.FlipVertically, 0);
                // This assumes a level is 64000 pixels long, the same constant used for Distance.
                spriteBatch.Draw(image_mini, new Vector2(MathHelper.Lerp(128, 1152, Ship.Position.X / (64000)), MathHelper.Lerp(648 - image_level[Level].Width * 0.512f, 648, (Ship.Position.Y - 72) / 576)), null, Color.White, 0, new Vector2(image_mini.Width / 2, image_mini.Height / 2), 1, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.White * End_Fade);
                spriteBatch.Draw(image_control_a, new Vector2(640 - image_control_a.Width / 2, 360 - image_control_a.Height / 2), Color.White * Fade_A);
            }

            if (Lead_Out > 0)
            {
                // The next-level banner rides in with Lead_Out, so it is hidden after the final
                // level.
                if (!Win && Level + 1 < Win_Level)
                {
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && Level + 1 == Trial_Level)
                    {
                        spriteBatch.Draw(image_sdg_bar, new Vector2(640, 648 - image_sdg_bar.Height + 10), null, Color.White, 0, new Vector2(image_sdg_bar.Width / 2, 0), 1, SpriteEffects.None, 0);
                        spriteBatch.DrawString(Font, "PRESS [A] TO BUY GAME AND CONTINUE PLAYING", new Vector2(640, 648 - image_sdg_bar.Height / 2 + 2 + 10), Color.White, 0, new Vector2(Font.MeasureString("PRESS [A] TO BUY GAME AND CONTINUE PLAYING").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    }

                    // "LEVEL 1" is shown when the next level would wrap past the last image.
                    if (Level + 1 > image_level.Length - 1)
                        spriteBatch.DrawString(Font2, "LEVEL 1", new Vector2(1280 + 640 - Lead_Out, 360), Color.White, 0, new Vector2(Font.MeasureString("LEVEL 1").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    else
                    {
                        // Level + 2 is the next level as a one-based number.
                        spriteBatch.DrawString(Font2, "LEVEL " + (Level + 2).ToString(), new Vector2(1280 + 640 - Lead_Out, 360), Color.White, 0, new Vector2(Font2.MeasureString("LEVEL " + (Level + 2).ToString()).X / 2, Font2.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    }
                }
            }
            else
                if (!Win && Lead_In > 0)
                {
                    spriteBatch.DrawString(Font2, "LEVEL " + (Level + 1).ToString(), new Vector2(Lead_In - 640 + Speed, 360), Color.White, 0, new Vector2(Font2.MeasureString("LEVEL " + (Level + 1).ToString()).X / 2, Font2.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    if (Level == 0)
                        spriteBatch.DrawString(Font, "stay in the stream to survive", new Vector2(Lead_In - 640 + Speed, 360 + 40), new Color(255, 189, 214), 0, new Vector2(Font.MeasureString("stay in the stream to survive").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }

            if (Lose)
            {
                // With Continues starting at 5, the first death shows "CONTINUE 1/5".
                if (Continues > 0)
                    spriteBatch.DrawString(Font2, "CONTINUE " + (5 - Continues).ToString() + "/5", new Vector2(640, 355), Color.Red * MathHelper.Lerp(1, 0, Lose_Fade / Lose_Fade_Max), 0, new Vector2(Font2.MeasureString("CONTINUE " + (5 - Continues).ToString() + "/5").X / 2, Font2.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                else
                    spriteBatch.DrawString(Font2, "GAME OVER", new Vector2(640, 355), Color.Red * MathHelper.Lerp(1, 0, Lose_Fade / Lose_Fade_Max), 0, new Vector2(Font2.MeasureString("GAME OVER").X / 2, Font2.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

                spriteBatch.DrawString(Font, "stay in the stream to survive", new Vector2(640, 355 + 40), new Color(255, 189, 214) * MathHelper.Lerp(1, 0, Lose_Fade / Lose_Fade_Max), 0, new Vector2(Font.MeasureString("stay in the stream to survive").X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_a, new Vector2(640 - image_control_a.Width / 2, 415), Color.White * MathHelper.Lerp(1, 0, Lose_Fade / Lose_Fade_Max));
            }

            if (Pause && !Guide_Paused)
            {
                spriteBatch.Draw(image_sdg_bar, new Vector2(640 - image_sdg_bar.Width / 2, 648 - image_sdg_bar.Height + 10), Color.White);
                if (Pause_Counter < 15)
                    spriteBatch.DrawString(Font, "PAUSE", new Vector2(640 - Font.MeasureString("PAUSE").X / 2, 648 - image_sdg_bar.Height / 2 + 2 + 10), Color.Yellow, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

                spriteBatch.Draw(image_control_b, new Vector2(1152 - image_control_b.Width, 648 - image_sdg_bar.Height / 2 - image_control_b.Height / 2 + 10), Color.White);
                spriteBatch.DrawString(Font, "RETURN TO GAME", new Vector2(1152 - image_control_b.Width - 5 - Font.MeasureString("RETURN TO GAME").X, 648 - image_sdg_bar.Height / 2 + 2 + 10), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

                spriteBatch.Draw(image_control_back, new Vector2(128, 648 - image_sdg_bar.Height / 2 - image_control_back.Height / 2 + 10), Color.White);
                spriteBatch.DrawString(Font, "QUIT GAME", new Vector2(128 + image_control_back.Width + 5, 648 - image_sdg_bar.Height / 2 + 2 + 10), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            }


        }
        void Play_Draw2()
        {
            Trail_Draw();
            spriteBatch.Draw(image_ship, new Vector2(Ship.Position.X + X, Ship.Position.Y), null, Color.White, 0, new Vector2(image_ship.Width / 2, image_ship.Height / 2), 1, SpriteEffects.None, 0);
        }
        void Highscores_Draw()
        {
            spriteBatch.DrawString(Font, "NAME", new Vector2(540, 213), Color.Maroon, 0, new Vector2(Font.MeasureString("NAME").X, Font.MeasureString("0").Y / 2), 0.6f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "SCORE", new Vector2(640, 213), Color.Maroon, 0, new Vector2(Font.MeasureString("SCORE").X / 2, Font.MeasureString("0").Y / 2), 0.6f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "CHAIN", new Vector2(740, 213), Color.Maroon, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.6f, SpriteEffects.None, 0);
            for (int i = 0; i < Highscore.Score.Length; i++)
            {
                spriteBatch.DrawString(Font, Highscore.Score[i].Name, new Vector2(540, i * 42 + 255), Color.White, 0, new Vector2(Font.MeasureString(Highscore.Score[i].Name).X, Font.MeasureString("0").Y / 2), Highscore.Scale[i], SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, Highscore.Display[i], new Vector2(640, i * 42 + 255), Color.White, 0, new Vector2(Font.MeasureString(Highscore.Display[i]).X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, Highscore.Score[i].Score2.ToString(), new Vector2(740, i * 42 + 255), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }

            if (SaveGameRequested == 0)
            {
                spriteBatch.Draw(image_control_back, new Vector2(1152 - image_control_back.Width, 648 - image_control_back.Height / 2), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, "BACK", new Vector2(1152 - image_control_back.Width - 5 - Font.MeasureString("BACK").X * 0.75f, 648 - image_control_back.Height / 2 + 2), Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
        }
        void Highscores_Name_Entry()
        {
            // A new entry is recognised only when no keyboard prompt is pending and the score
            // beats the lowest of the 10 entries.
            if (Highscore.Keyboard_Result == null)
            {
                Highscore.New = false;
                if (!Highscore.Entered && Score1 > Highscore.Score[Highscore.Score.Length - 1].Score1)
                {
                    Highscore.Entered = true;
                    Highscore.New = true;
                }
            }
            if (!Highscore.New && Highscore.Entered)
            {
                Highscore.Entered = false;
                // Setting SaveGameRequested to 30 starts a countdown in Update. SaveData runs when
                // it reaches 1, and fades stay frozen until it reaches 0.
                SaveGameRequested = 30;
            }
            if (Highscore.New)
            {
                if (Highscore.Keyboard_Result == null)
                {
                    // BeginShowKeyboardInput can throw, for example while the Guide is already
                    // open. In that case the entry is dropped and the game carries on without one.
                    try
                    {
                        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null)
                            Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", "Player " + Primary_Pad.ToString(), null, null);
                        else
                            Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag, null, null);
                    }
                    catch
                    {
                        Highscore.Entered = false;
                    }
                }
                else
                {
                    if (Highscore.Keyboard_Result.IsCompleted)
                    {
                        //Done Entering Text
                        string text = Guide.EndShowKeyboardInput(Highscore.Keyboard_Result);

                        // A cancelled keyboard returns null, so the default name is used instead.
                        if (text == null)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null)
                                text = "Player " + Primary_Pad.ToString();
                            else
                                text = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag;
                        }
                        //Check If Text Is Longer Than 15 Characters
                        if (text.Length > 15)
                            text = text.Remove(15, text.Length - 15);

                        //Check If Score Is Higher Than Lowest In List
                        if (Score1 > Highscore.Score[Highscore.Score.Length - 1].Score1)
                        {
                            // The new score overwrites the last slot and the list is then sorted
                            // in descending order by Score1. The lowest entry is the one pushed
                            // out.
                            Highscore.Score[Highscore.Score.Length - 1].Name = text;
                            Highscore.Score[Highscore.Score.Length - 1].Score1 = Score1;
                            Highscore.Score[Highscore.Score.Length - 1].Score2 = Score2;

                            List<score> NewHighscore = new List<score>();
                            for (int i = 0; i < Highscore.Score.Length; i++)
                                NewHighscore.Add(Highscore.Score[i]);
                            NewHighscore.Sort(delegate(score s1, score s2) { return s2.Score1.CompareTo(s1.Score1); });

                            for (int i = 0; i < Highscore.Score.Length; i++)
                                Highscore.Score[i] = NewHighscore[i];

                        }
                        Highscore.Keyboard_Result = null;
                    }
                }
            }
            // This checks for exactly 30 so that only the frame that queued the save goes to the
            // high-score screen.
            if (!Highscore.New || SaveGameRequested == 30)
            {
                if (SaveGameRequested == 30)
                    FadeTo(state.Highscores);
                else
                    FadeTo(state.Title);
            }
        }

        #endregion

        #region Transition

        void FadeTo(state next_state)
        {
            TargetState = next_state;
            Fade_Target = Fade_Speed;
        }
        void FadeScreen()
        {
            // Fades are frozen while a save is pending, so no state change happens in the middle
            // of a save.
            if (SaveGameRequested == 0)
            {
                if (Fade < Fade_Target)
                {
                    Fade += 1;
                    if (Fade >= Fade_Target)
                    {
                        Fade = Fade_Target;
                        // The state switches and its init runs only at full black, so the reset is
                        // never seen. Fade_Target is then set to 0 so the fade reverses.
                        State = TargetState;
                        if (State == state.SDG)
                            SDG_Init();
                        if (State == state.Title)
                            Init_Title();
                        if (State == state.Play)
                            Init_Level();
                        if (State == state.Highscores)
                            Highscores_Init();
                        Fade_Target = 0;
                    }
                }
                else
                    if (Fade >= Fade_Target)
                    {
                        Fade -= 1;
                        if (Fade <= Fade_Target)
                            Fade = Fade_Target;
                    }
            }
        }
        #endregion

        #region Pause

        void Pause_Game()
        {
            if (Music.IsPlaying)
                Music.Pause();
            if (Stream.IsPlaying)
                Stream.Pause();
            Pause = true;
        }
        void UnPause_Game()
        {
            if (Music.IsPaused)
                Music.Resume();
            if (Stream.IsPaused)
                Stream.Resume();
            Pause = false;
            Guide_Paused = false;
        }

        #endregion

        #region Error Call/Show

        void Error_Call(PlayerIndex player, string title, string text, List<string> buttons, MessageBoxIcon alert)
        {
            Error.Player = player;
            Error.Show = true;
            Error.Requested = true;
            Error.Title = title;
            Error.Text = text;
            Error.Buttons = buttons;
            Error.Alert = alert;
        }
        void Error_Show()
        {
            if (Error.Show)
            {
                if (!Guide.IsVisible && Error.Requested)
                {
                    try
                    {
                        // Error.Alert is ignored here; the icon is always Alert. If showing the
                        // box throws, Requested stays true and it is tried again next frame.
                        Error.Result = Guide.BeginShowMessageBox(Error.Player, Error.Title, Error.Text, Error.Buttons, 0, MessageBoxIcon.Alert, null, null);
                        Error.Requested = false;
                    }
                    catch
                    {
                    }
                }
                // Result is only read after a successful Begin, because Requested is cleared only
                // then.
                if (!Error.Requested && Error.Result.IsCompleted)
                {
                    int? i = null;
                    // Dialogs are told apart by their title string. The "WARNING" title from
                    // Play_Nav's quit prompt must stay the same, and button index 1 is "Return To
                    // Title Screen".
                    if (Error.Title == "WARNING")
                    {
                        i = Guide.EndShowMessageBox(Error.Result);
                        if (i != null)
                            if (i == 1)
                            {
                                Stream.Stop(AudioStopOptions.Immediate);
                                Stream = MySoundBank.GetCue("stream");
                                player.Stop();
                                FadeTo(state.Title);
                            }
                    }
                    else
                        if (Error.Title == "Select Storage Device" || Error.Title == "Memory Unit Removed")
                        {
                            if (Error.Title == "Memory Unit Removed")
                                Error.No_Load = true;
                            DataLoaded = false;
                            StorageDeviceSelected = false;
                        }
                        else
                            Guide.EndShowMessageBox(Error.Result);

                    Error.Show = false;
                }
            }
        }

        #endregion

        #region Save/Load

        void SaveData() //Save File
        {
            try
            {
                IAsyncResult containerResult = Storage_Device.BeginOpenContainer(File_Name, null, null);
                // The call blocks until the container opens, so SaveData holds up the frame in
                // which it runs.
                containerResult.AsyncWaitHandle.WaitOne();
                StorageContainer container = Storage_Device.EndOpenContainer(containerResult);
                containerResult.AsyncWaitHandle.Close();

                string filename = File_Name + ".sav";
                // The old file is deleted first so the new XML is not written over a longer old
                // file.
                if (container.FileExists(filename))
                    container.DeleteFile(filename);
                using (container)
                using (Stream stream = container.CreateFile(filename))
                {
                    XmlSerializer xmlserializer = new XmlSerializer(typeof(SaveGameData));

                    Save_Set();

                    xmlserializer.Serialize(stream, savegamedata);
                }
            }
            catch
            {
                List<string> buttons = new List<string>();
                buttons.Add("Ok");
                Error_Call((PlayerIndex)Primary_Pad, "Save Failed", "Your highscores could not be saved to the Storage Device", buttons, MessageBoxIcon.Warning);
            }
        }
        void LoadData() //Load File
        {
            try
            {
                // The first call only opens the device selector. Later calls, made once per frame
                // from Check_Profile, poll until it completes.
                if (!StorageDeviceSelected)
                {
                    Selector_Result = StorageDevice.BeginShowSelector((PlayerIndex)Primary_Pad, null, null);
                    StorageDeviceSelected = true;
                }
                else
                {

                    if (Selector_Result.IsCompleted)
                    {
                        if (Storage_Device == null)
                            Storage_Device = StorageDevice.EndShowSelector(Selector_Result);

                        Container_Result = Storage_Device.BeginOpenContainer(File_Name, null, null);
                        Container_Result.AsyncWaitHandle.WaitOne();
                        Storage_Container = Storage_Device.EndOpenContainer(Container_Result);
                        Container_Result.AsyncWaitHandle.Close();

                        string filename = File_Name + ".sav";

                        Stream stream;

                        // When there is no save yet, a default table is created and a save is
                        // queued to write it. The empty file created here is closed at once.
                        if (!Storage_Container.FileExists(filename))
                        {
                            stream = Storage_Container.CreateFile(filename);
                            stream.Close();
                            Create_Set();
                            SaveGameRequested = 30;
                            Storage_Container.Dispose();
                            DataLoaded = true;
                            return;
                        }

                        using (Storage_Container)
                        using (Stream fin = Storage_Container.OpenFile(filename, FileMode.Open))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                            savegamedata = (SaveGameData)serializer.Deserialize(fin);

                            Load_Set();
                        }
                        DataLoaded = true;
                    }
                }
            }
            catch
            {
                // The load step that failed is worked out from which handles were set. A null
                // Container_Result means the selector was cancelled or failed.
                if (Container_Result == null)
                {
                    string title = "Load Cancelled";
                    string text = "A Storage Device is required to play this game";
                    List<string> buttons = new List<string>();
                    buttons.Add("Ok");
                    Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Warning);
                }
                else if (Storage_Container == null)
                {
                    string title = "Load Interrupted";
                    string text = "The Storage Device was removed while loading";
                    List<string> buttons = new List<string>();
                    buttons.Add("Ok");
                    Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Warning);
                }
                else
                {
                    string title = "Save Corrupt";
                    string text = "Your SAVE file may have become corrupted.  Return to the Dashboard and delete " + File_Name + " from your Storage Device";
                    List<string> buttons = new List<string>();
                    buttons.Add("Ok");
                    Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Warning);
                }
                // Every load failure sends the player back to the press-start screen.
                Press_Start = true;
                FadeTo(state.Title);
            }
        }

        void Create_Set() //Highscores
        {
            for (int i = 0; i < Highscore.Score.Length; i++)
            {
                Highscore.Score[i].Name = "........";
                Highscore.Score[i].Score1 = 0;
                Highscore.Score[i].Score2 = 0;
            }
        }
        void Load_Set() //Highscores
        {
            for (int i = 0; i < Highscore.Score.Length; i++)
            {
                Highscore.Score[i].Name = savegamedata.Scores[i].Name;
                Highscore.Score[i].Score1 = savegamedata.Scores[i].Score1;
                Highscore.Score[i].Score2 = savegamedata.Scores[i].Score2;
            }
            Highscores_Init();
        }
        void Save_Set() //Highscores
        {
            for (int i = 0; i < Highscore.Score.Length; i++)
            {
                savegamedata.Scores[i].Name = Highscore.Score[i].Name;
                savegamedata.Scores[i].Score1 = Highscore.Score[i].Score1;
                savegamedata.Scores[i].Score2 = Highscore.Score[i].Score2;
            }
        }

        #endregion

        void Check_Profile()
        {
            // Only runs once a player has pressed Start while save data is in use, so the profile
            // checks apply to the primary pad.
            if (Uses_Data && !Press_Start && State != state.Load)
            {
                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null || Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest)
                {
                    Press_Start = true;
                    FadeTo(state.Title);
                    if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest)
                    {
                        string title = "Guest Profile";
                        string text = "This game cannot be played using a GUEST profile.";
                        List<string> buttons = new List<string>();
                        buttons.Add("Ok");
                        Error_Call((PlayerIndex)Primary_Pad, title, text, buttons, MessageBoxIcon.Warning);
                    }
                    else
                        Guide.ShowSignIn(1, false);
                }
                else
                {
                    if (!DataLoaded)
                        LoadData();
                    else
                    {
                        // Pulling the storage device after loading sends the player back to
                        // press-start.
                        if (!Storage_Device.IsConnected)
                        {
                            Press_Start = true;
                            FadeTo(state.Title);
                        }
                    }
                }
            }
        }
        void Check_Trial_Mode()
        {
            // This runs once, the first frame after a purchase, and resets the menu cursor so it
            // cannot point at the removed unlock item.
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && !I_Bought_The_Game)
            {
                Menu_Selection = 0;
                I_Bought_The_Game = true;
            }
        }
        #endregion
        #endregion
    }
}
