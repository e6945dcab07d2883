/*
 * A star with a random position and a speed, the speed also kept in Original_Speed.
 */
using Microsoft.Xna.Framework;

namespace Miracle_Of_Life
{
    class star
    {
        public Vector2 Position;
        public float Speed;
        public float Original_Speed;

        public star(float speed)
        {
            // Both bounds are inclusive, so X can be 1280 and Y 720.
            Position = new Vector2(MyMath.GetRandomInteger(0, 1280), MyMath.GetRandomInteger(0, 720));
            Speed = speed;
            Original_Speed = Speed;
        }
    }
}
