/*
 * Ship state: stream and bad-zone flags, tail, spark and rotation, with Life 1 at (400, 360).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Miracle_Of_Life
{
    class ship
    {
        public bool In_Stream;
        public bool In_Bad;
        public float Tail;
        public float Spark;
        public float Rotation;
        public float Life = 1f;
        public Vector2 Position = new Vector2(400f, 360f);
    }
}
