/*
 * Adds a SetVisible extension that sets Visible on every TextArial in a PositionedObjectList, in
 * index order; an empty list does nothing.
 */
#region Using Statements
using FlatRedBall.Math;
using FlatRedBall.Graphics;
using FlatRedBall.Instructions;
using Microsoft.Xna.Framework;
using System;

using Color = Microsoft.Xna.Framework.Color;
#endregion
namespace RiverGame.Entities
{
    public static class TextArialExtensionMethods 
    {
        public static void SetVisible(this FlatRedBall.Math.PositionedObjectList<TextArial> list, bool value) 
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Visible = value;
            }
        }

    }
}
