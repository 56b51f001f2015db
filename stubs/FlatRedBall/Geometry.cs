// A plain stand-in for the FlatRedBall engine (not served by any registry), on MonoGame:
// only what RiverGame calls. See README.md.
using System.Linq;
using Microsoft.Xna.Framework;

namespace FlatRedBall.Math.Geometry
{
    /// <summary>
    /// A convex polygon whose points sit around its place and turn with its RotationZ.
    /// </summary>
    public class Polygon : PositionedObject
    {
        Vector2[] mPoints;

        public float BoundingRadius
        {
            get { return mPoints.Max(p => p.Length()); }
        }

        public static Polygon CreateRectangle(float scaleX, float scaleY)
        {
            Polygon polygon = new Polygon();
            polygon.mPoints = new[]
            {
                new Vector2(-scaleX, scaleY), new Vector2(scaleX, scaleY), new Vector2(scaleX, -scaleY), new Vector2(-scaleX, -scaleY)
            };
            return polygon;
        }

        Vector2[] WorldPoints()
        {
            Matrix rotation = Matrix.CreateRotationZ(RotationZ);
            return mPoints.Select(p => Vector2.Transform(p, rotation) + new Vector2(X, Y)).ToArray();
        }

        /// <summary>
        /// True when the two overlap; then they are pushed apart the shortest way, each top parent moved by
        /// the other's share of the masses.
        /// </summary>
        public bool CollideAgainstMove(Polygon polygon, float thisMass, float otherMass)
        {
            ForceUpdateDependenciesDeep();
            polygon.ForceUpdateDependenciesDeep();
            Vector2[] mine = WorldPoints();
            Vector2[] theirs = polygon.WorldPoints();
            float smallestOverlap = float.MaxValue;
            Vector2 pushAxis = Vector2.Zero;
            foreach (Vector2[] shape in new[] { mine, theirs })
            {
                for (int i = 0; i < shape.Length; i++)
                {
                    Vector2 edge = shape[(i + 1) % shape.Length] - shape[i];
                    Vector2 axis = Vector2.Normalize(new Vector2(-edge.Y, edge.X));
                    float overlap = System.Math.Min(mine.Max(p => Vector2.Dot(p, axis)), theirs.Max(p => Vector2.Dot(p, axis)))
                        - System.Math.Max(mine.Min(p => Vector2.Dot(p, axis)), theirs.Min(p => Vector2.Dot(p, axis)));
                    if (overlap <= 0)
                    {
                        return false;
                    }
                    if (overlap < smallestOverlap)
                    {
                        smallestOverlap = overlap;
                        pushAxis = axis;
                    }
                }
            }
            if (Vector2.Dot(new Vector2(X - polygon.X, Y - polygon.Y), pushAxis) < 0)
            {
                pushAxis = -pushAxis;
            }
            Vector2 push = pushAxis * smallestOverlap / (thisMass + otherMass);
            PositionedObject mover = TopParent;
            mover.X += push.X * otherMass;
            mover.Y += push.Y * otherMass;
            mover = polygon.TopParent;
            mover.X -= push.X * thisMass;
            mover.Y -= push.Y * thisMass;
            TopParent.ForceUpdateDependenciesDeep();
            polygon.TopParent.ForceUpdateDependenciesDeep();
            return true;
        }
    }
}
