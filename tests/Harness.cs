using System;
using System.IO;
using System.Reflection;
using FlatRedBall.Input;
using FlatRedBall.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RiverGame;
using RiverGame.Screens;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RiverGame.Tests
{
    /// <summary>
    /// Game1 with its Update open to the tests, which drive frames as the game loop does.
    /// </summary>
    public class TestGame : Game1
    {
        public void Frame(GameTime gameTime)
        {
            Update(gameTime);
        }
    }

    /// <summary>
    /// One game for the whole run; tests feed each frame's keys and mouse through the engine's input seam.
    /// </summary>
    public static class Harness
    {
        static TestGame sGame;
        static double sSeconds;
        static KeyboardState sKeys;
        static MouseState sMouse;

        public static TestGame Game
        {
            get
            {
                if (sGame == null)
                {
                    NewGame();
                }
                return sGame;
            }
        }

        /// <summary>
        /// Starts a new Game1 and runs its first frame.
        /// </summary>
        public static void NewGame()
        {
            InputManager.ReadKeyboard = () => sKeys;
            InputManager.ReadMouse = () => sMouse;
            if (sGame != null)
            {
                ScreenManager.CurrentScreen.Destroy();
                sGame.Dispose();
            }
            sGame = new TestGame();
            sGame.RunOneFrame();
        }

        /// <summary>
        /// Goes back to a new main menu with every device off and the shipped scenes.
        /// </summary>
        public static MainMenu Restart()
        {
            TakeExit();
            GlobalData.UseKinect = GlobalData.UseWii = GlobalData.UseMove = false;
            FileManager.RelativeDirectory = AppContext.BaseDirectory;
            ScreenManager.CurrentScreen.Destroy();
            ScreenManager.Start(typeof(MainMenu).FullName);
            Step();
            return (MainMenu)ScreenManager.CurrentScreen;
        }

        public static void Step(int frames = 1, params Keys[] keys)
        {
            for (int i = 0; i < frames; i++)
            {
                sKeys = new KeyboardState(keys);
                sSeconds += 1 / 60.0;
                Game.Frame(new GameTime(TimeSpan.FromSeconds(sSeconds), TimeSpan.FromSeconds(1 / 60.0)));
            }
        }

        /// <summary>
        /// Presses and releases the mouse at a place on a pixel layer, a frame each.
        /// </summary>
        public static void Click(float x, float y)
        {
            var parameters = Game.GraphicsDevice.PresentationParameters;
            int screenX = (int)(parameters.BackBufferWidth / 2 + x);
            int screenY = (int)(parameters.BackBufferHeight / 2 - y);
            sMouse = new MouseState(screenX, screenY, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            Step();
            sMouse = new MouseState(screenX, screenY, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            Step();
        }

        /// <summary>
        /// Clicks Start on a new main menu, with the river's collision scene given as the Sprite elements of
        /// a .scnx file, and returns the game screen.
        /// </summary>
        public static GameScreen StartRiver(string collisionSprites = "")
        {
            Restart();
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "content", "screens");
            Directory.CreateDirectory(directory);
            File.WriteAllText(Path.Combine(directory, "gamescreenbackground.scnx"), "<SpriteEditorScene/>");
            File.WriteAllText(Path.Combine(directory, "playerscene.scnx"), "<SpriteEditorScene/>");
            File.WriteAllText(Path.Combine(directory, "gamescreenbackgroundcollision.scnx"), "<SpriteEditorScene>" + collisionSprites + "</SpriteEditorScene>");
            FileManager.RelativeDirectory = Path.GetDirectoryName(Path.GetDirectoryName(directory));
            Click(0, 0);
            return (GameScreen)ScreenManager.CurrentScreen;
        }

        /// <summary>
        /// Writes a device's input file, a frame or report a line, and returns its path.
        /// </summary>
        public static string WriteLines(params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            return file;
        }

        public static string Sprite(string name, float x, float y, float scale = 0.5f)
        {
            return "<Sprite><Name>" + name + "</Name><X>" + x + "</X><Y>" + y + "</Y><ScaleX>" + scale + "</ScaleX><ScaleY>" + scale + "</ScaleY></Sprite>";
        }

        /// <summary>
        /// Whether the game was asked to exit since the last call.
        /// </summary>
        public static bool TakeExit()
        {
            FieldInfo shouldExit = typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", BindingFlags.Instance | BindingFlags.NonPublic);
            bool exiting = (bool)shouldExit.GetValue(Game);
            shouldExit.SetValue(Game, false);
            return exiting;
        }

        public static RiverGame.Entities.Player PlayerOf(GameScreen screen)
        {
            return Get<RiverGame.Entities.Player>(screen, "PlayerInstance");
        }

        /// <summary>
        /// Reads a private field of a screen or entity.
        /// </summary>
        public static T Get<T>(object owner, string fieldName)
        {
            return (T)owner.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }
    }
}
