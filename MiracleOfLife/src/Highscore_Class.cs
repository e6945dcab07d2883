/*
 * Data holders for a ten-slot high score table: highscore pairs per-slot text, scales and score
 * records with flags and a pending async keyboard result.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Miracle_Of_Life
{
    class highscore
    {
        public bool Active;
        public bool New;
        public bool Entered;
        public string[] Display = new string[10];
        public float[] Scale = new float[10];
        public IAsyncResult Keyboard_Result;

        /// <summary>
        /// Entries start null because score is a class.
        /// </summary>
        public score[] Score = new score[10];

        public highscore(bool active)
        {
            Active = active;
        }
    }

    [Serializable()]
    public class score
    {
        public string Name;
        public int Score1;
        public int Score2;
    }
}
