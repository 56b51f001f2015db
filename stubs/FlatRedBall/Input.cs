// A plain stand-in for the FlatRedBall engine (not served by any registry), on MonoGame:
// only what RiverGame calls. See README.md.
using System;
using System.Linq;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace FlatRedBall.Input
{
    /// <summary>
    /// Reads MonoGame's keyboard, mouse and game pads once a frame. ReadKeyboard and ReadMouse are the
    /// seam through which tests feed a frame's input instead.
    /// </summary>
    public static class InputManager
    {
        public static Func<KeyboardState> ReadKeyboard = Microsoft.Xna.Framework.Input.Keyboard.GetState;
        public static Func<MouseState> ReadMouse = Microsoft.Xna.Framework.Input.Mouse.GetState;

        public static Keyboard Keyboard { get; } = new Keyboard();

        public static Xbox360GamePad[] Xbox360GamePads { get; } = Enumerable.Range(0, 4).Select(i => new Xbox360GamePad(i)).ToArray();

        internal static void Update()
        {
            Keyboard.Update(ReadKeyboard());
            FlatRedBall.Gui.GuiManager.Cursor.Update(ReadMouse());
        }
    }

    public class Keyboard
    {
        KeyboardState mLast;
        KeyboardState mCurrent;

        internal void Update(KeyboardState state)
        {
            mLast = mCurrent;
            mCurrent = state;
        }

        public bool KeyDown(Keys key)
        {
            return mCurrent.IsKeyDown(key);
        }

        /// <summary>
        /// Down this frame, up the frame before.
        /// </summary>
        public bool KeyPushed(Keys key)
        {
            return mCurrent.IsKeyDown(key) && mLast.IsKeyUp(key);
        }
    }

    public class Xbox360GamePad
    {
        int mIndex;

        internal Xbox360GamePad(int index)
        {
            mIndex = index;
        }

        public bool IsConnected
        {
            get { return GamePad.GetState(mIndex).IsConnected; }
        }
    }
}

namespace FlatRedBall.Gui
{
    public interface IWindow
    {
    }

    public delegate void WindowEvent(IWindow callingWindow);

    public static class GuiManager
    {
        public static Cursor Cursor { get; } = new Cursor();
    }

    public class Cursor
    {
        public int ScreenX { get; private set; }
        public int ScreenY { get; private set; }
        public bool PrimaryDown { get; private set; }

        /// <summary>
        /// Released this frame after being down.
        /// </summary>
        public bool PrimaryClick { get; private set; }

        internal void Update(MouseState state)
        {
            bool down = state.LeftButton == ButtonState.Pressed;
            PrimaryClick = PrimaryDown && !down;
            PrimaryDown = down;
            ScreenX = state.X;
            ScreenY = state.Y;
        }

        /// <summary>
        /// True when the cursor is over the sprite on its layer and no visible sprite on a layer drawn over
        /// it covers that point.
        /// </summary>
        public bool IsOn3D(Sprite sprite)
        {
            return Covers(sprite) && !SpriteManager.Layers.Skip(SpriteManager.Layers.IndexOf(sprite.Layer) + 1)
                .Any(layer => layer.Sprites.Any(other => other.Visible && Covers(other)));
        }

        bool Covers(Sprite sprite)
        {
            Vector2 centre;
            float pixelsPerUnit;
            Renderer.ToScreen(sprite.Layer, sprite, out centre, out pixelsPerUnit);
            return System.Math.Abs(ScreenX - centre.X) <= sprite.ScaleX * pixelsPerUnit
                && System.Math.Abs(ScreenY - centre.Y) <= sprite.ScaleY * pixelsPerUnit;
        }
    }
}
