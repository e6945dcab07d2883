/*
 * A tile with position and blank and bad flags from the constructor; Hit starts false and Scale at
 * zero.
 */
using Microsoft.Xna.Framework;

namespace Miracle_Of_Life
{
    class tile
    {
        public bool Hit;
        public bool Blank;
        public bool Is_Bad;
        public float Scale;
        public Vector2 Position;

        public tile(Vector2 position, bool blank, bool is_bad)
        {
            Position = position;
            Blank = blank;
            Is_Bad = is_bad;
        }
    }
}
