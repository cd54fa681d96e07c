// Stand-in for the phone's touch screen and Back button, which MonoGame DesktopGL lacks:
// the left mouse button is one finger on the touch screen, and the Escape key is the Back button.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace PopGame
{
    public class PhoneStandIn : GameComponent
    {
        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static,
            null, new Type[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);
        private static IntPtr joystick;
        private bool fingerDown;

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("libSDL2-2.0.so.0")]
        private static extern void SDL_JoystickUpdate();

        public PhoneStandIn(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool down = mouse.LeftButton == ButtonState.Pressed;
            if (down || fingerDown)
                Touch(down ? (fingerDown ? TouchLocationState.Moved : TouchLocationState.Pressed) : TouchLocationState.Released, mouse.Position.ToVector2());
            fingerDown = down;

            Back(Keyboard.GetState().IsKeyDown(Keys.Escape));
            base.Update(gameTime);
        }

        public static void Touch(TouchLocationState state, Vector2 position)
        {
            // Every event uses touch id 0, so only one finger can ever be down. A real touch
            // screen reports several fingers at once.
            addEvent.Invoke(null, new object[] { 0, state, position, false });
        }

        public static void Back(bool held)
        {
            if (joystick == IntPtr.Zero)
                joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            SDL_JoystickSetVirtualButton(joystick, 4, (byte)(held ? 1 : 0));
            SDL_JoystickUpdate();
        }
    }
}
