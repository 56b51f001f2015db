using System.Linq;
using FlatRedBall;
using FlatRedBall.Instructions;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics;
using FlatRedBall.Math.Geometry;
using RiverGame.Entities;
using RiverGame.Screens;
using FlatRedBall.Input;
using FlatRedBall.Localization;
using FlatRedBall.Audio;
using FlatRedBall.Content.Polygon;

namespace RiverGame.Entities
{
    public partial class Player
    {
        /// <summary>
        /// Initialization method. Called after all Factories and Glue-created Entity types
        /// are created, and after the Factory for this Entity is created. Entities from other
        /// Scenes/Screens are filled when this is called.
        /// </summary>
        private void CustomInitialize()
        {

        }

        /// <summary>
        /// Destroy method for this Entity. Called when the Entity is destroyed.
        /// This method is normally used to perform clean up.
        /// </summary>
        private void CustomDestroy()
        {
        }

        /// <summary>
        /// Activity method for this Entity. Called every frame, before the static Activity
        /// method for this Entity type. Entities from other Scenes/Screens are filled
        /// when this is called.
        /// </summary>
        private void CustomActivity()
        {
        }

        /// <summary>
        /// Loads static content for this entity and is called from GameScreen.LoadStaticContent for
        /// each content manager in use; this version adds nothing.
        /// </summary>
        private static void CustomLoadStaticContent(string contentManagerName)
        {

        }

    }
}
