/*
 * A trail point created at a position, with Life starting at Life_Max, which is 30.
 */
using Microsoft.Xna.Framework;

namespace Miracle_Of_Life
{
    class trail
    {
        public Vector2 Position;
        public float Life;
        public float Life_Max = 30;

        public trail(Vector2 position)
        {
            Position = position;
            Life = Life_Max;
        }
    }
}
