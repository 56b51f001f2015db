using FlatRedBall;
using FlatRedBall.Input;
using FlatRedBall.Gui;
using FlatRedBall.Screens;
using FlatRedBall.Math;
using FlatRedBall.Instructions;
using FlatRedBall.Instructions.Reflection;
using FlatRedBall.AI.Pathfinding;

#if UWP
using Vector2 = System.Numerics.Vector2;
#elif FRB_MDX
using Vector2 = Microsoft.DirectX.Vector2;
#else
using Vector2 = Microsoft.Xna.Framework.Vector2;
#endif


namespace RiverGame.Entities
{
    public static class ButtonExtensionMethods
    {
		public static void SetVisible (this PositionedObjectList<Button> list, bool value)
		{
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                list[i].Visible = value;
            }
		}

    }
}
