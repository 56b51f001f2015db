// A plain stand-in for the FlatRedBall engine (not served by any registry), on MonoGame:
// only what RiverGame calls. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FontStashSharp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall.Graphics
{
    public interface IDestroyable
    {
    }

    public interface IVisible
    {
    }

    /// <summary>
    /// Drawn over the world, in the order the layers were made.
    /// </summary>
    public class Layer
    {
        internal List<Sprite> Sprites = new List<Sprite>();
        internal List<Text> Texts = new List<Text>();
        internal bool PixelCoordinates;

        /// <summary>
        /// One unit to a pixel, (0, 0) at the screen centre, Y up.
        /// </summary>
        public void UsePixelCoordinates()
        {
            PixelCoordinates = true;
        }
    }

    /// <summary>
    /// Drawn centred on its place.
    /// </summary>
    public class Text : PositionedObject
    {
        public string DisplayText { get; set; }
        public bool Visible { get; set; } = true;
        internal Layer Layer;
    }

    public static class TextManager
    {
        /// <summary>
        /// Draws the text on the layer, or in the world when the layer is null, and updates it each frame.
        /// </summary>
        public static void AddToLayer(Text text, Layer layer)
        {
            text.Layer = layer ?? SpriteManager.World;
            text.Layer.Texts.Add(text);
            SpriteManager.AddPositionedObject(text);
        }

        public static void RemoveText(Text text)
        {
            if (text.Layer != null)
            {
                text.Layer.Texts.Remove(text);
            }
            SpriteManager.RemovePositionedObject(text);
        }
    }

    /// <summary>
    /// Not the engine's renderer: sprites are plain rectangles (the art is missing) and texts use DejaVuSans.
    /// </summary>
    public static class Renderer
    {
        const string FontFile = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
        static SpriteBatch sSpriteBatch;
        static Texture2D sPixel;
        static SpriteFontBase sFont;

        public static bool UseRenderTargets { get; set; }

        internal static void Draw(GraphicsDevice graphicsDevice)
        {
            if (sSpriteBatch == null || sSpriteBatch.GraphicsDevice != graphicsDevice)
            {
                sSpriteBatch = new SpriteBatch(graphicsDevice);
                sPixel = new Texture2D(graphicsDevice, 1, 1);
                sPixel.SetData(new[] { Color.White });
                FontSystem fontSystem = new FontSystem();
                fontSystem.AddFont(File.ReadAllBytes(FontFile));
                sFont = fontSystem.GetFont(18);
            }
            graphicsDevice.Clear(Color.Black);
            DrawLayer(SpriteManager.World);
            foreach (Layer layer in SpriteManager.Layers)
            {
                DrawLayer(layer);
            }
        }

        static void DrawLayer(Layer layer)
        {
            sSpriteBatch.Begin();
            foreach (Sprite sprite in layer.Sprites.Where(s => s.Visible).OrderBy(s => s.Z))
            {
                Vector2 centre;
                float pixelsPerUnit;
                if (ToScreen(layer, sprite, out centre, out pixelsPerUnit))
                {
                    sSpriteBatch.Draw(sPixel, centre, null, ColorOf(sprite.Name), -sprite.RotationZ, new Vector2(0.5f),
                        new Vector2(2 * sprite.ScaleX, 2 * sprite.ScaleY) * pixelsPerUnit, SpriteEffects.None, 0);
                }
            }
            foreach (Text text in layer.Texts.Where(t => t.Visible && !string.IsNullOrEmpty(t.DisplayText)))
            {
                Vector2 centre;
                float pixelsPerUnit;
                if (ToScreen(layer, text, out centre, out pixelsPerUnit))
                {
                    sSpriteBatch.DrawString(sFont, text.DisplayText, centre - sFont.MeasureString(text.DisplayText) / 2, Color.White);
                }
            }
            sSpriteBatch.End();
        }

        internal static float ScreenWidth
        {
            get { return FlatRedBallServices.Game.GraphicsDevice.PresentationParameters.BackBufferWidth; }
        }

        internal static float ScreenHeight
        {
            get { return FlatRedBallServices.Game.GraphicsDevice.PresentationParameters.BackBufferHeight; }
        }

        /// <summary>
        /// Pixel layers draw one unit to a pixel; the world is seen through the camera, looking down -Z
        /// with a 45 degree vertical field of view.
        /// </summary>
        internal static bool ToScreen(Layer layer, PositionedObject positionedObject, out Vector2 centre, out float pixelsPerUnit)
        {
            FlatRedBall.Camera camera = SpriteManager.Camera;
            float distance = camera.Z - positionedObject.Z;
            pixelsPerUnit = layer.PixelCoordinates ? 1 : ScreenHeight / 2 / (distance * (float)System.Math.Tan(System.Math.PI / 8));
            float x = layer.PixelCoordinates ? positionedObject.X : positionedObject.X - camera.X;
            float y = layer.PixelCoordinates ? positionedObject.Y : positionedObject.Y - camera.Y;
            centre = new Vector2(ScreenWidth / 2 + x * pixelsPerUnit, ScreenHeight / 2 - y * pixelsPerUnit);
            return layer.PixelCoordinates || distance > 0;
        }

        /// <summary>
        /// With no art, sprites named alike (water1, water2) share a colour taken from the letters of their name.
        /// </summary>
        static Color ColorOf(string name)
        {
            int hash = 17;
            foreach (char c in name ?? "")
            {
                if (char.IsLetter(c))
                {
                    hash = hash * 31 + c;
                }
            }
            return new Color(40 + (hash & 127), 40 + ((hash >> 7) & 127), 40 + ((hash >> 14) & 127));
        }
    }
}
