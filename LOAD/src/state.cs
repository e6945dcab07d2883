/*
 * Six named states; Load is first, so it is the default value (0).
 */
namespace LOAD {
  enum state {
    Load, Title, Play, SDG, Splash, Highscores
  }
}
