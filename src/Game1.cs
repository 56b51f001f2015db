#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FlatRedBall;
using RiverGame.Screens;
using FlatRedBall.Input;

#endregion

namespace RiverGame
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // The back buffer is 1024 by 720 and the game runs full screen. Pixel-coordinate
            // layers such as those in MainMenu are laid out in this space.
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1024; 
            graphics.IsFullScreen = true;

            Content.RootDirectory = "Content";

            FlatRedBall.Utilities.BackStack<string> stack = new FlatRedBall.Utilities.BackStack<string>(); 
            stack.Current = string.Empty; 
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // This is set before InitializeFlatRedBall, so the renderer starts with render targets
            // turned off.
            FlatRedBall.Graphics.Renderer.UseRenderTargets = false;


            // InitializeFlatRedBall starts the engine.  This must 
            // be called before any management occurs.
            FlatRedBall.FlatRedBallServices.InitializeFlatRedBall(this, graphics);

            // Global content is loaded before the first screen starts, so MainMenu can already use
            // it when it loads its static content.
            GlobalContent.Initialize();

            // The first screen is named by its full type name, which the screen manager resolves
            // as a string.
            RiverGame.Screens.ScreenManager.Start(typeof(RiverGame.Screens.MainMenu).FullName); 
            
            
            // Make the mouse visible so we can see it
            this.IsMouseVisible = true;

            // Controller stuff
            if (InputManager.Xbox360GamePads[0].IsConnected == false)
            {
            }





            base.Initialize();
        }

        /// <summary>
        /// Called every frame.  Updates FlatRedBall Engine.  Updates GUI event system.
        /// Moves screen if change occurred.
        /// </summary>
        /// <param name="gameTime">Time elapsed since last call</param>
        protected override void Update(GameTime gameTime)
        {
            // The FlatRedBallServices.Update method updates the time values
            // of the TimeManager class.
            // There are other time values that can be modified by other
            // classes with each Update.  The Services.Update method does 
            // not update the screen-specific time values.

            // It is important to call this FlatRedBallServices.Update method before the use
            // of any of these time values because it may update values (such 
            // as FlatRedBallServices.TimeManager.SecondDifference) that are needed elsewhere.
            FlatRedBallServices.Update(gameTime);
            // Screens run after FlatRedBallServices.Update so their activity and instruction
            // timing read this frame's TimeManager values.
            ScreenManager.Activity();

            base.Update(gameTime);
        }

        /// <summary>
        /// This draws everything.
        /// </summary>
        /// <param name="gameTime">Time elapsed since the last call to Draw</param>
        protected override void Draw(GameTime gameTime)
        {
            // Draws every FlatRedBall layer, including the pixel-coordinate menu layers, before
            // the XNA base draw runs.
            FlatRedBallServices.Draw();

            base.Draw(gameTime);
        }



    }

}
