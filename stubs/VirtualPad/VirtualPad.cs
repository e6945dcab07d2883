// Stand-in for an Xbox 360 controller: an SDL virtual game controller attached inside the running
// process, on the very libSDL2 that MonoGame loaded, so that GamePad reads it as PlayerIndex.One.
using System;
using System.IO;
using System.Runtime.InteropServices;

public sealed class VirtualPad : IDisposable
{
    // SDL's game-controller button order, which SDL maps onto a virtual controller's buttons.
    public enum Button { A, B, X, Y, Back, Guide, Start, LeftStick, RightStick, LeftShoulder, RightShoulder, DPadUp, DPadDown, DPadLeft, DPadRight }

    const string Sdl = "SDL2";
    const int GameControllerType = 1;
    const uint InitGameController = 0x2000;

    readonly int index;
    readonly IntPtr joystick;

    static VirtualPad()
    {
        // MonoGame takes the libSDL2 shipped beside the program where it loads, else the system's.
        string bundled = Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0");
        IntPtr library = NativeLibrary.TryLoad(bundled, out IntPtr handle) ? handle : NativeLibrary.Load("libSDL2-2.0.so.0");
        NativeLibrary.SetDllImportResolver(typeof(VirtualPad).Assembly, (name, assembly, path) => library);
    }

    public VirtualPad()
    {
        index = SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0);
        joystick = SDL_JoystickOpen(index);
    }

    // True once MonoGame has started SDL's game-controller subsystem.
    public static bool Ready { get { return SDL_WasInit(InitGameController) != 0; } }

    public void Press(Button button) { SDL_JoystickSetVirtualButton(joystick, (int)button, 1); }

    public void Release(Button button) { SDL_JoystickSetVirtualButton(joystick, (int)button, 0); }

    // In XNA's sense stick up is +Y; SDL's Y axis points down.
    public void Stick(float x, float y)
    {
        SDL_JoystickSetVirtualAxis(joystick, 0, (short)(x * 32767));
        SDL_JoystickSetVirtualAxis(joystick, 1, (short)(-y * 32767));
    }

    public void ReleaseAll()
    {
        foreach (Button button in Enum.GetValues<Button>())
            Release(button);
        Stick(0, 0);
    }

    public void Dispose()
    {
        SDL_JoystickClose(joystick);
        SDL_JoystickDetachVirtual(index);
    }

    [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
    [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    [DllImport(Sdl)] static extern uint SDL_WasInit(uint flags);
}
