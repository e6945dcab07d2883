/*
 * Tile data kept as public fields; the constructor sets Position, Blank and Is_Bad, leaving Hit
 * false and Scale zero.
 */
namespace LOAD {
  class tile {

    public bool Hit;
    public bool Blank;
    public bool Is_Bad;
    public float Scale;
    public Microsoft.Xna.Framework.Vector2 Position;
    
    public tile (Microsoft.Xna.Framework.Vector2 position, bool blank, bool is_bad){
      Position = position;
      Blank = blank;
      Is_Bad = is_bad;
    }
  }
}
