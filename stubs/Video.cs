// Stand-in for the video player (Microsoft.Xna.Framework.Media): MonoGame's DesktopGL VideoPlayer throws
// in its constructor. This one keeps the player's state, and has no frames to show (the video art is missing).
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
    }

    public sealed class VideoPlayer
    {
        public MediaState State { get; private set; } = MediaState.Stopped;
        public bool IsLooped { get; set; }
        public float Volume { get; set; } = 1;

        public void Play(Video video) { State = MediaState.Playing; }

        public void Pause() { State = MediaState.Paused; }

        public void Stop() { State = MediaState.Stopped; }

        public Texture2D GetTexture() { return null; }
    }

    public sealed class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            return new Video();
        }
    }
}
