/*
 * Plays the river GameScreen from scripted sprite layouts and keyboard or Kinect input, then
 * checks camera drift, player movement, score changes and pickups. It also covers pausing into the
 * menu popup, the exit prompt and the PlayerState flags. Harness.StartRiver builds the scene from
 * concatenated Harness.Sprite entries and Harness.Step advances frames while holding the given
 * keys. The score is read through the screen's ScoreInstance.
 */
using System;
using System.Linq;
using System.Threading;
using FlatRedBall;
using FlatRedBall.Math;
using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework.Input;
using RiverGame.Entities;
using RiverGame.Screens;
using Xunit;

namespace RiverGame.Tests
{
    public class RiverTests
    {
        /// <summary>
        /// Reads the running total straight from the ScoreInstance entity rather than from its
        /// displayed text.
        /// </summary>
        static int ScoreOf(GameScreen screen)
        {
            return Harness.Get<Score>(screen, "ScoreInstance").Score1;
        }

        [Fact]
        public void TheRiverDriftsUpAndPlacesItsSpritesByName()
        {
            GameScreen screen = Harness.StartRiver(Harness.Sprite("water1", 0, -20, 2) + Harness.Sprite("rock1", 20, 0)
                + Harness.Sprite("chest1", 20, 5) + Harness.Sprite("tree1", 20, 10) + Harness.Sprite("heart1", 20, 15) + Harness.Sprite("star1", 20, 20));
            Player player = Harness.PlayerOf(screen);
            // The camera sits at Z 25 with the player at Z 2, so the player is drawn above the
            // scene sprites checked below.
            Assert.Equal(25f, SpriteManager.Camera.Z);
            Assert.Equal(2f, player.Z);

            float cameraY = SpriteManager.Camera.Y;
            float playerY = player.Y;
            Harness.Step(10);
            // Camera and player rise together by 0.1 over ten frames, 0.01 per frame, which is the
            // drift the other tests rely on.
            Assert.Equal(cameraY + 0.1f, SpriteManager.Camera.Y, 3);
            Assert.Equal(playerY + 0.1f, player.Y, 3);

            Scene scene = Harness.Get<Scene>(screen, "GameScreenBackgroundCollision");
            // The expected depths follow sprite names in layout order (water, rock, chest, tree,
            // heart, star), not the extra argument given to water1.
            Assert.Equal(new[] { 0f, 1f, 2f, 2f, 2f, 1f }, scene.Sprites.Select(s => s.Z));
            // Each scene sprite gets a collision polygon with the same name, in the same order.
            Assert.Equal(scene.Sprites.Select(s => s.Name), Harness.Get<PositionedObjectList<Polygon>>(screen, "CollisionPolygons").Select(p => p.Name));
        }

        [Fact]
        public void KeysLeanRaiseCrouchAndStopThePlayer()
        {
            GameScreen screen = Harness.StartRiver();
            Player player = Harness.PlayerOf(screen);

            // Right gives an X velocity of 5 and a rotation of 12, Left gives -5 and 0.5. Up
            // stretches the sprite to scale 1.5 and Down squashes it to 0.5.
            Harness.Step(1, Keys.Right, Keys.Up);
            Assert.Equal(5f, player.XVelocity);
            Assert.Equal(12f, player.RotationZ);
            Assert.Equal(1.5f, player.Sprite.ScaleY);
            Harness.Step(1, Keys.Left, Keys.Down);
            Assert.Equal(-5f, player.XVelocity);
            Assert.Equal(0.5f, player.RotationZ);
            Assert.Equal(0.5f, player.Sprite.ScaleY);
            Harness.Step(1, Keys.Up);
            Assert.Equal(1.5f, player.Sprite.ScaleY);
            // A frame with no keys clears the velocity and restores scale 1.
            Harness.Step(1);
            Assert.Equal(0f, player.XVelocity);
            Assert.Equal(1f, player.Sprite.ScaleY);

            // P toggles the pause, so the camera holds still for five frames and moves again after
            // the second press.
            Harness.Step(1, Keys.P);
            float cameraY = SpriteManager.Camera.Y;
            Harness.Step(5);
            Assert.Equal(cameraY, SpriteManager.Camera.Y);
            Harness.Step(1, Keys.P);
            Harness.Step(5);
            Assert.True(SpriteManager.Camera.Y > cameraY);
        }

        [Fact]
        public void ARockCostsOnePointOnceAndPushesThePlayerSidewaysOnly()
        {
            GameScreen screen = Harness.StartRiver(Harness.Sprite("rock1", 1.8f, 0) + Harness.Sprite("dirt1", 0, 1.6f));
            Player player = Harness.PlayerOf(screen);
            float playerY = player.Y;

            // Thirty frames of overlap with the rock cost only one point, X stays at 0 and only
            // the 0.3 upward drift moves the player.
            Harness.Step(30);
            Assert.Equal(-1, ScoreOf(screen));
            Assert.Equal(0f, player.X);
            Assert.Equal(playerY + 0.3f, player.Y, 3);

            // Leaning into the rock costs a second point and keeps X below 1.3. The "-2" text
            // shows the display follows the score.
            Harness.Step(30, Keys.Right);
            Assert.Equal(-2, ScoreOf(screen));
            Assert.Equal("-2", Harness.Get<FlatRedBall.Graphics.Text>(Harness.Get<Score>(screen, "ScoreInstance"), "ScoreText").DisplayText);
            Assert.True(player.X < 1.3f);
        }

        [Theory]
        [InlineData("star1", -1.8f, Keys.Left, Keys.Up, 2)]
        [InlineData("heart1", 1.8f, Keys.Right, Keys.Up, 5)]
        [InlineData("chest1", 1.8f, Keys.Right, Keys.Down, 2)]
        public void AnItemIsPickedWithTheHandFacingIt(string name, float x, Keys lean, Keys hands, int points)
        {
            GameScreen screen = Harness.StartRiver(Harness.Sprite(name, x, 0));
            Scene scene = Harness.Get<Scene>(screen, "GameScreenBackgroundCollision");

            // Leaning toward the item alone scores nothing. The matching hand key is also needed,
            // and a pickup removes both the sprite and its polygon.
            Harness.Step(30, lean);
            Assert.Equal(0, ScoreOf(screen));
            Harness.Step(5, lean, hands);

            Assert.Equal(points, ScoreOf(screen));
            Assert.Empty(scene.Sprites);
            Assert.Empty(Harness.Get<PositionedObjectList<Polygon>>(screen, "CollisionPolygons"));
        }

        [Fact]
        public void EachObjectIsJudgedOnItsOwnSide()
        {
            // The frame raises the left hand above the shoulder centre while the shoulders sit
            // slightly right of the hip.
            Environment.SetEnvironmentVariable("KINECT_FRAMES", Harness.WriteLines("HipCenter:0,0 ShoulderCenter:0.04,0.4 HandLeft:0,0.45 HandRight:0,0"));
            GameScreen screen = Harness.StartRiver(Harness.Sprite("rock1", 1.3f, 0) + Harness.Sprite("star1", -1.3f, 0));
            GlobalData.UseKinect = true;

            Harness.Step(90);
            Thread.Sleep(200);
            Harness.Step(2);

            // The expected 1 is the left-hand star's 2 points minus the 1 point for the rock on
            // the right.
            Assert.Equal(1, ScoreOf(screen));
        }

        [Fact]
        public void WaterIsNeverHit()
        {
            GameScreen screen = Harness.StartRiver(Harness.Sprite("water1", 0.5f, 0, 3));

            Harness.Step(10, Keys.Right);

            Assert.Equal(0, ScoreOf(screen));
            // The expected X reads as nine frames at speed 5, each 1/60 second, so the water
            // neither scores nor blocks the player.
            Assert.Equal(9 * 5f / 60, Harness.PlayerOf(screen).X, 3);
        }

        [Fact]
        public void EscapeOpensTheMenuOverThePausedGame()
        {
            GameScreen screen = Harness.StartRiver();

            // While paused, clicks reach the menu popup, so options changes apply and the camera
            // does not drift.
            Harness.Step(1, Keys.Escape);
            Assert.True(screen.IsPaused);
            Assert.IsType<MainMenu>(Harness.Get<Screen>(screen, "LoadedPopup"));
            float cameraY = SpriteManager.Camera.Y;
            Harness.Click(0, -40);
            Harness.Click(-120, 80);
            Assert.True(GlobalData.UseKinect);
            Harness.Click(0, -80);
            Assert.Equal(cameraY, SpriteManager.Camera.Y);

            Harness.Step(1, Keys.Escape);
            Assert.False(screen.IsPaused);
            Assert.Null(Harness.Get<Screen>(screen, "LoadedPopup"));
            // After Escape closes the popup, a click at the Options position no longer reaches any
            // checkbox, so UseKinect stays on.
            Harness.Click(0, -40);
            Assert.True(GlobalData.UseKinect);

            Harness.Step(1, Keys.Escape);
            // Start in the popup begins a fresh GameScreen instead of resuming the old one.
            Harness.Click(0, 0);
            Assert.NotSame(screen, Assert.IsType<GameScreen>(ScreenManager.CurrentScreen));

            Harness.Step(1, Keys.Escape);
            Harness.Click(0, -80);
            Harness.Click(0, 0);
            Assert.True(Harness.TakeExit());
        }

        [Fact]
        public void TheExitPromptLeavesForTheMenuOrHides()
        {
            GameScreen screen = Harness.StartRiver();
            Assert.False(screen.OkCancelInstanceVisible);

            // The prompt's Cancel shares the menu's Cancel position and hides it again.
            screen.MoveToState((int)GameScreen.VariableState.OkCancelVisible);
            Assert.True(screen.OkCancelInstanceVisible);
            Assert.Equal("Exit current game?", Harness.Get<OkCancel>(screen, "OkCancelInstance").MessageLabelDisplayText);
            Harness.Click(0, -40);
            Assert.False(screen.OkCancelInstanceVisible);

            screen.PushState(GameScreen.VariableState.OkCancelVisible);
            // Over 0.2 seconds the prompt is still visible after five frames and the state has
            // switched after fifteen.
            screen.InterpolateToState(GameScreen.VariableState.GameScreenVisible, 0.2);
            Harness.Step(5);
            Assert.True(screen.OkCancelInstanceVisible);
            Harness.Step(10);
            Assert.Equal(GameScreen.VariableState.GameScreenVisible, screen.CurrentState);

            screen.CurrentState = GameScreen.VariableState.OkCancelVisible;
            // OK in the prompt leaves for MainMenu.
            Harness.Click(0, 0);
            Assert.IsType<MainMenu>(ScreenManager.CurrentScreen);
        }

        [Fact]
        public void PlayerStateKeepsEachPairApart()
        {
            // Each hand's up and down flags exclude each other, and so do the lean flags.
            // Crouching follows the latest hand taken down and clears when a hand goes up. Stop
            // clears only the lean flags.
            PlayerState state = new PlayerState();

            state.TakeLowerLeft();
            state.TakeUpperLeft();
            Assert.True(state.HandLeftUp && !state.HandLeftDown && !state.Crouching);
            state.TakeLowerRight();
            Assert.True(state.HandRightDown && !state.HandRightUp && state.Crouching && state.HandLeftUp);
            state.TakeUpperRight();
            Assert.True(state.HandRightUp && !state.HandRightDown && !state.Crouching);

            state.LeanLeft();
            state.LeanRight();
            Assert.True(state.LeaningRight && !state.LeaningLeft);
            state.LeanLeft();
            Assert.True(state.LeaningLeft && !state.LeaningRight);
            state.StopMoving = true;
            state.Stop();
            Assert.False(state.LeaningLeft || state.LeaningRight);
            Assert.True(state.StopMoving && state.HandRightUp);
        }
    }
}
