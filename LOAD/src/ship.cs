/*
 * Mutable ship state kept as public fields; a new ship starts at (400, 360) with Life 1.0.
 */
namespace LOAD {
  class ship {
    public bool In_Stream;
    public bool In_Bad;
    public float Tail;
    public float Spark;
    public float Rotation;
    
    public Microsoft.Xna.Framework.Vector2 Position = new Microsoft.Xna.Framework.Vector2 (400, 360);
    public float Life = 1.0f;
    public ship (){}
  }
}
