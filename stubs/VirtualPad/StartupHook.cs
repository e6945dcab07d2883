// Startup hook (DOTNET_STARTUP_HOOKS) that stands in for a player at an Xbox 360 controller: when
// VIRTUALPAD_SCRIPT names a script, it waits until MonoGame has started SDL's game-controller
// subsystem, attaches a VirtualPad and plays the script. One step a line, held that long and then
// released: MILLISECONDS [BUTTON ...] [LX=v] [LY=v]; lines starting with # are skipped.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

internal class StartupHook
{
    public static void Initialize()
    {
        string script = Environment.GetEnvironmentVariable("VIRTUALPAD_SCRIPT");
        if (string.IsNullOrEmpty(script))
            return;
        string[] lines = File.ReadAllLines(script);
        new Thread(() => Play(lines)) { IsBackground = true }.Start();
    }

    static void Play(string[] lines)
    {
        while (!VirtualPad.Ready)
            Thread.Sleep(50);
        VirtualPad pad = new VirtualPad();
        foreach (string line in lines)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            float x = 0, y = 0;
            for (int i = 1; i < words.Length; i++)
            {
                if (words[i].StartsWith("LX="))
                    x = float.Parse(words[i].Substring(3), CultureInfo.InvariantCulture);
                else if (words[i].StartsWith("LY="))
                    y = float.Parse(words[i].Substring(3), CultureInfo.InvariantCulture);
                else
                    pad.Press(Enum.Parse<VirtualPad.Button>(words[i], true));
            }
            pad.Stick(x, y);
            Thread.Sleep(int.Parse(words[0]));
            pad.ReleaseAll();
        }
    }
}
