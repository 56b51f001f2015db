// A plain stand-in for the FlatRedBall engine (not served by any registry), on MonoGame:
// only what RiverGame calls. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using FlatRedBall.IO;
using Microsoft.Xna.Framework;

namespace FlatRedBall
{
    public static class FlatRedBallServices
    {
        static Dictionary<string, ContentManager> sContentManagers = new Dictionary<string, ContentManager>();

        public static Game Game { get; private set; }

        public static string GlobalContentManager { get { return "Global"; } }

        /// <summary>
        /// This stub ignores the graphics argument and only keeps the game. The engine's
        /// initialization also sets up its graphics and managers.
        /// </summary>
        public static void InitializeFlatRedBall(Game game, GraphicsDeviceManager graphics)
        {
            Game = game;
        }

        /// <summary>
        /// Reads a .scnx scene (SpriteEditorScene XML) relative to FileManager.RelativeDirectory.
        /// </summary>
        public static T Load<T>(string fileName, string contentManagerName)
        {
            // This stub reads only scene files, whatever T is, and each sprite keeps only its
            // name, position and scale. The engine's Load also loads textures and other kinds of
            // content.
            string path = Path.Combine(FileManager.RelativeDirectory, fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Could not find the file " + path, path);
            }
            Scene scene = new Scene();
            foreach (XElement element in XDocument.Load(path).Root.Elements("Sprite"))
            {
                Sprite sprite = new Sprite();
                sprite.Name = (string)element.Element("Name");
                sprite.X = (float?)element.Element("X") ?? 0;
                sprite.Y = (float?)element.Element("Y") ?? 0;
                sprite.Z = (float?)element.Element("Z") ?? 0;
                sprite.ScaleX = (float?)element.Element("ScaleX") ?? 1;
                sprite.ScaleY = (float?)element.Element("ScaleY") ?? 1;
                sprite.Scene = scene;
                scene.Sprites.Add(sprite);
            }
            return (T)(object)scene;
        }

        public static ContentManager GetContentManagerByName(string name)
        {
            ContentManager contentManager;
            if (!sContentManagers.TryGetValue(name, out contentManager))
            {
                contentManager = new ContentManager();
                sContentManagers[name] = contentManager;
            }
            return contentManager;
        }

        public static void Unload(string contentManagerName)
        {
            GetContentManagerByName(contentManagerName).Unload();
        }

        public static void Update(GameTime gameTime)
        {
            TimeManager.Update(gameTime);
            InputManager.Update();
            InstructionManager.Execute();
            SpriteManager.Manage();
        }

        public static void Draw()
        {
            Renderer.Draw(Game.GraphicsDevice);
        }
    }

    public class ContentManager
    {
        Dictionary<string, Action> mUnloadMethods = new Dictionary<string, Action>();

        public void AddUnloadMethod(string uniqueID, Action unloadMethod)
        {
            if (!mUnloadMethods.ContainsKey(uniqueID))
            {
                mUnloadMethods.Add(uniqueID, unloadMethod);
            }
        }

        internal void Unload()
        {
            foreach (Action unloadMethod in mUnloadMethods.Values)
            {
                unloadMethod();
            }
            mUnloadMethods.Clear();
        }
    }

    public static class TimeManager
    {
        public static double CurrentTime { get; private set; }
        public static float SecondDifference { get; private set; }

        internal static void Update(GameTime gameTime)
        {
            CurrentTime = gameTime.TotalGameTime.TotalSeconds;
            SecondDifference = (float)gameTime.ElapsedGameTime.TotalSeconds;
        }
    }
}

namespace FlatRedBall.IO
{
    public static class FileManager
    {
        public static string RelativeDirectory { get; set; } = AppContext.BaseDirectory;
    }
}

namespace FlatRedBall.Utilities
{
    public class BackStack<T>
    {
        public T Current { get; set; }
    }
}
