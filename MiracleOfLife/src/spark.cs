/*
 * A moving particle with position, direction and speed set by the constructor; Boom starts false.
 */
using Microsoft.Xna.Framework;

namespace Miracle_Of_Life
{
    class spark
    {
        public bool Boom;
        public Vector2 Position;
        public Vector2 Direction;
        public float Speed;

        public spark(Vector2 position, Vector2 direction, float speed)
        {
            Position = position;
            Direction = direction;
            Speed = speed;
        }
    }
}
