/*
 * sdg bundles fixed defaults for duration, D-pad and left-stick speeds and zoom time with mutable
 * button, zoom, image and movement state.
 */
namespace Miracle_Of_Life
{
    class sdg
    {
        //Timers and Variables
        public int Duration_Max = 50;
        public int Speed_Dpad = 5;
        public int Speed_LS = 10;
        public bool A_Pressed;
        public bool B_Pressed;
        public bool Is_Zoomed;
        public int Move_Speed;
        public int Image;
        public int Move_Duration;
        public int Move_Amount;
        public float Zoom_Timer_Max = 20f;
        public float Zoom_Timer;
        public float Scale;
        public float Width;
    }
}
