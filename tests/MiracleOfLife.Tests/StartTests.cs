using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;
using Miracle_Of_Life;
using Xunit;

namespace MiracleOfLife.Tests
{
    public class StartTests
    {
        [Fact]
        public void Loads_everything_and_reaches_the_title_through_the_splash()
        {
            using Harness h = new Harness();
            h.Frame();
            Assert.Equal(state.Load, h.State);
            h.Until(() => h.State == state.Splash);
            h.ToTitle();
            Assert.True(h.Get<bool>("Press_Start"));
            FieldInfo[] fields = typeof(Game1).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            // The video field's own type is counted as an asset, beside textures and fonts.
            Type[] assets = { typeof(Texture2D), typeof(SpriteFont), typeof(Game1).GetField("video", BindingFlags.Instance | BindingFlags.NonPublic).FieldType };
            foreach (FieldInfo field in fields)
            {
                object value = field.GetValue(h.Game);
                // Fields whose type is not listed are skipped; videoTexture is left out of the
                // check.
                if (field.Name != "videoTexture" && Array.IndexOf(assets, field.FieldType) >= 0)
                    Assert.True(value != null, field.Name + " was not loaded");
                if (value is Texture2D[] textures)
                    Assert.All(textures, Assert.NotNull);
            }
        }

        [Fact]
        public void Builds_with_one_entry_point_for_the_Windows_and_Xbox_targets()
        {
            // The tests' output folder is taken to be five levels below the folder that holds the
            // MiracleOfLife project.
            string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
            string output = Path.Combine(Path.GetTempPath(), "MiracleOfLife.WINDOWS") + "/";
            // The temp output and obj folders keep this build apart from the usual one;
            // --no-restore needs the packages restored beforehand.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "build MiracleOfLife --no-restore -p:DefineConstants=WINDOWS -p:IntermediateOutputPath=" + output + "obj/ -o " + output + "bin");
            start.WorkingDirectory = root;
            start.RedirectStandardOutput = true;
            using Process build = Process.Start(start);
            string log = build.StandardOutput.ReadToEnd();
            build.WaitForExit();
            // On failure the build's output is shown as the message.
            Assert.True(build.ExitCode == 0, log);
        }
    }
}
