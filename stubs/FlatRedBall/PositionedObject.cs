// A plain stand-in for the FlatRedBall engine (not served by any registry), on MonoGame:
// only what RiverGame calls. See README.md.
using System;
using System.Collections.Generic;
using FlatRedBall.Graphics;
using FlatRedBall.Math;

namespace FlatRedBall
{
    /// <summary>
    /// An object with a place; attached to a parent, it follows the parent's position and RotationZ.
    /// </summary>
    public class PositionedObject
    {
        List<PositionedObject> mChildren = new List<PositionedObject>();
        float mRelativeX, mRelativeY, mRelativeZ, mRelativeRotationZ;

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        /// <summary>
        /// RotationX and RotationY are only stored in this stub, and nothing turns by them. The
        /// engine also rotates objects and their attached children by these angles.
        /// </summary>
        public float RotationX { get; set; }
        public float RotationY { get; set; }
        public float RotationZ { get; set; }
        public float XVelocity { get; set; }
        public float YVelocity { get; set; }
        public string Name { get; set; }
        public PositionedObject Parent { get; private set; }

        public PositionedObject TopParent
        {
            get { return Parent == null ? this : Parent.TopParent; }
        }

        public void AttachTo(PositionedObject newParent, bool changeRelative)
        {
            if (Parent != null)
            {
                Parent.mChildren.Remove(this);
            }
            Parent = newParent;
            newParent.mChildren.Add(this);
            if (changeRelative)
            {
                float cos = (float)System.Math.Cos(-newParent.RotationZ);
                float sin = (float)System.Math.Sin(-newParent.RotationZ);
                float x = X - newParent.X;
                float y = Y - newParent.Y;
                mRelativeX = x * cos - y * sin;
                mRelativeY = x * sin + y * cos;
                mRelativeZ = Z - newParent.Z;
                mRelativeRotationZ = RotationZ - newParent.RotationZ;
            }
        }

        /// <summary>
        /// Brings this object's place up to date from its parents.
        /// </summary>
        internal void UpdateDependencies()
        {
            if (Parent == null)
            {
                return;
            }
            Parent.UpdateDependencies();
            float cos = (float)System.Math.Cos(Parent.RotationZ);
            float sin = (float)System.Math.Sin(Parent.RotationZ);
            X = Parent.X + mRelativeX * cos - mRelativeY * sin;
            Y = Parent.Y + mRelativeX * sin + mRelativeY * cos;
            Z = Parent.Z + mRelativeZ;
            RotationZ = Parent.RotationZ + mRelativeRotationZ;
        }

        public void ForceUpdateDependenciesDeep()
        {
            UpdateDependencies();
            foreach (PositionedObject child in mChildren)
            {
                child.ForceUpdateDependenciesDeep();
            }
        }
    }

    /// <summary>
    /// Drawn as a plain rectangle: ScaleX and ScaleY are half its width and height.
    /// </summary>
    public class Sprite : PositionedObject
    {
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public bool Visible { get; set; } = true;
        internal Layer Layer;
        internal Scene Scene;
    }

    public class Camera : PositionedObject
    {
        public Camera()
        {
            Z = 40;
        }
    }

    public class Scene
    {
        public PositionedObjectList<Sprite> Sprites { get; } = new PositionedObjectList<Sprite>();

        public void AddToManagers(Layer layer)
        {
            foreach (Sprite sprite in Sprites)
            {
                SpriteManager.AddToLayer(sprite, layer);
            }
        }

        public void RemoveFromManagers(bool clearThis)
        {
            foreach (Sprite sprite in Sprites)
            {
                SpriteManager.Unmanage(sprite);
            }
            if (clearThis)
            {
                Sprites.Clear();
            }
        }

        public void ManageAll()
        {
            foreach (Sprite sprite in Sprites)
            {
                sprite.ForceUpdateDependenciesDeep();
            }
        }

        public void ConvertToManuallyUpdated()
        {
            foreach (Sprite sprite in Sprites)
            {
                SpriteManager.ConvertToManuallyUpdated(sprite);
            }
        }
    }

    /// <summary>
    /// Holds the world, the layers over it, and the objects updated each frame.
    /// </summary>
    public static class SpriteManager
    {
        static List<PositionedObject> sAutomaticallyUpdated = new List<PositionedObject>();
        internal static Layer World = new Layer();
        internal static List<Layer> Layers = new List<Layer>();

        public static Camera Camera { get; } = new Camera();

        public static Layer AddLayer()
        {
            Layer layer = new Layer();
            Layers.Add(layer);
            return layer;
        }

        public static void RemoveLayer(Layer layer)
        {
            Layers.Remove(layer);
        }

        public static void AddPositionedObject(PositionedObject positionedObject)
        {
            if (!sAutomaticallyUpdated.Contains(positionedObject))
            {
                sAutomaticallyUpdated.Add(positionedObject);
            }
        }

        public static void RemovePositionedObject(PositionedObject positionedObject)
        {
            sAutomaticallyUpdated.Remove(positionedObject);
        }

        public static void ConvertToManuallyUpdated(PositionedObject positionedObject)
        {
            sAutomaticallyUpdated.Remove(positionedObject);
        }

        /// <summary>
        /// Draws the sprite on the layer, or in the world when the layer is null, and updates it each frame.
        /// </summary>
        public static void AddToLayer(Sprite sprite, Layer layer)
        {
            sprite.Layer = layer ?? World;
            sprite.Layer.Sprites.Add(sprite);
            AddPositionedObject(sprite);
        }

        public static void RemoveSprite(Sprite sprite)
        {
            Unmanage(sprite);
            if (sprite.Scene != null)
            {
                sprite.Scene.Sprites.Remove(sprite);
            }
        }

        internal static void Unmanage(Sprite sprite)
        {
            if (sprite.Layer != null)
            {
                sprite.Layer.Sprites.Remove(sprite);
            }
            RemovePositionedObject(sprite);
        }

        internal static void Manage()
        {
            // Each frame this stub applies only X and Y velocity. The engine's manager also
            // applies Z velocity, acceleration, drag and rotation velocities.
            float seconds = TimeManager.SecondDifference;
            foreach (PositionedObject positionedObject in sAutomaticallyUpdated)
            {
                positionedObject.X += positionedObject.XVelocity * seconds;
                positionedObject.Y += positionedObject.YVelocity * seconds;
            }
            foreach (PositionedObject positionedObject in sAutomaticallyUpdated)
            {
                positionedObject.UpdateDependencies();
            }
        }
    }
}

namespace FlatRedBall.Math
{
    public class PositionedObjectList<T> : List<T> where T : PositionedObject
    {
    }
}
