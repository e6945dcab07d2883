/*
 * Defines the state enum with six named values; without explicit numbers they default to Load as 0
 * through Highscores as 5.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Miracle_Of_Life
{
    enum state {
        Load,
        Title,
        Play,
        SDG,
        Splash,
        Highscores
    };
}
