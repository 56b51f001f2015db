using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FlatRedBall;
using RiverGame.Entities;
using RiverGame.Screens;
using Xunit;

namespace RiverGame.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// Sends one Move.me packet and waits until the client has read it.
        /// </summary>
        static void Send(StreamWriter server, uint packetIndex, string packet)
        {
            // The client raises packet_index once for each line it reads, so packetIndex must
            // count the packets sent since connecting; the 3-second cap stops a lost packet from
            // hanging the test and leaves the next assertion to fail.
            server.WriteLine(packet);
            Stopwatch watch = Stopwatch.StartNew();
            while (Move.moveClient.GetLatestState().packet_index < packetIndex && watch.ElapsedMilliseconds < 3000)
            {
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void KinectStartsOnceItsSensorAnswersAndThePostureSteers()
        {
            // With KINECT_FRAMES unset the sensor's Initialize throws, so InitKinect stays false
            // through 90 frames; once the file is named, the next 90 frames bring it up.
            Environment.SetEnvironmentVariable("KINECT_FRAMES", null);
            GameScreen screen = Harness.StartRiver();
            GlobalData.UseKinect = true;

            Harness.Step(90);
            Assert.False(Harness.Get<bool>(screen, "InitKinect"));
            Environment.SetEnvironmentVariable("KINECT_FRAMES", Harness.WriteLines("HipCenter:0,0 ShoulderCenter:0.1,0.3 HandLeft:-0.3,0.45 HandRight:0.3,0.3"));
            Harness.Step(90);
            Assert.True(Harness.Get<bool>(screen, "InitKinect"));
            // The sensor thread waits 33 ms before raising the single frame; 200 ms covers that,
            // and one Step lets the game apply it.
            Thread.Sleep(200);
            Harness.Step();

            Assert.Equal(5f, Harness.PlayerOf(screen).XVelocity);
            Assert.Equal(1.5f, Harness.PlayerOf(screen).Sprite.ScaleY);

            // Switching the option off puts XVelocity back to 0 and ScaleY back to 1 within two
            // frames.
            GlobalData.UseKinect = false;
            Harness.Step(2);
            Assert.Equal(0f, Harness.PlayerOf(screen).XVelocity);
            Assert.Equal(1f, Harness.PlayerOf(screen).Sprite.ScaleY);
        }

        /// <summary>
        /// Sleeps 33 ms per frame plus 200 ms of margin, for example 266 ms for two frames, so
        /// every line is raised before Uninitialize; the state is what the last frame left.
        /// </summary>
        static Kinect.KinectState RunKinect(params string[] frames)
        {
            Environment.SetEnvironmentVariable("KINECT_FRAMES", Harness.WriteLines(frames));
            Kinect kinect = new Kinect();
            Assert.True(kinect.Initialize());
            Thread.Sleep(33 * frames.Length + 200);
            kinect.Uninitialize();
            return kinect.State;
        }

        [Fact]
        public void KinectHasADeadZoneAndHandsHoldBetweenTheirMarks()
        {
            // A shoulder offset of 0.04 stays inside the dead zone. In the second run the left
            // hand drops from 0.45 to 0.3 yet stays up and not down, because a hand between its
            // marks holds its last state.
            string upright = "HipCenter:0,0 ShoulderCenter:0.04,0.4 HandLeft:0,0.45 HandRight:0,0";

            Kinect.KinectState state = RunKinect(upright);
            Assert.False(state.LeaningLeft || state.LeaningRight || state.BentDown);
            Assert.True(state.LeftHandUp && state.RightHandDown);

            state = RunKinect(upright, "HipCenter:0,0 ShoulderCenter:-0.06,0.1 HandLeft:0,0.3 HandRight:0,0.3");
            Assert.True(state.LeaningLeft && state.BentDown);
            Assert.True(state.LeftHandUp && !state.LeftHandDown && state.RightHandDown && !state.RightHandUp);
        }

        [Fact]
        public void WiiBoardLeansAndNunchukSwingSetsTheHands()
        {
            GameScreen screen = Harness.StartRiver();
            GlobalData.UseWii = true;
            // The reports file is named before the 90 steps, so the Wii start-up during those
            // frames reads it.
            Environment.SetEnvironmentVariable("WII_REPORTS", Harness.WriteLines("board balance 10 40 10 40", "left nunchuk 1.5"));

            Harness.Step(90);
            Thread.Sleep(200);
            Harness.Step();

            Assert.Equal(5f, Harness.PlayerOf(screen).XVelocity);
            Assert.Equal(0.5f, Harness.PlayerOf(screen).Sprite.ScaleY);
        }

        static WiiState RunWii(Wii wii, params string[] reports)
        {
            Environment.SetEnvironmentVariable("WII_REPORTS", Harness.WriteLines(reports));
            Assert.True(wii.Initialize());
            Thread.Sleep(200);
            wii.Uninitialize();
            return wii.State;
        }

        [Fact]
        public void WiiIgnoresLightWeightsAndSwaysInsideItsDeadZone()
        {
            // Initialize is asserted true even though no remote is found with WII_REPORTS unset.
            Wii wii = new Wii();
            Environment.SetEnvironmentVariable("WII_REPORTS", null);
            Assert.True(wii.Initialize());
            wii.Uninitialize();

            // The board's total is 15 kg, and its centre of gravity, -15/15 × 43.3/2 = -21.65 cm,
            // is far left, yet no lean is reported at that weight.
            WiiState state = RunWii(wii, "board balance 7.5 0 7.5 0", "left nunchuk -1.5");
            Assert.False(state.LeaningLeft || state.LeaningRight);
            Assert.True(state.LeftHandAction && state.RightHandAction);

            // The board gives 60 kg with (27 − 33)/60 × 21.65 ≈ -2.17 cm, inside the dead zone;
            // the nunchuk's -1.5 then 0.5 leaves neither hand acting.
            state = RunWii(wii, "board balance 16.5 13.5 16.5 13.5", "left nunchuk -1.5", "left nunchuk 0.5");
            Assert.False(state.LeaningLeft || state.LeaningRight || state.LeftHandAction || state.RightHandAction);

            // (20 − 40)/60 × 21.65 ≈ -7.22 cm is far enough left to lean left.
            state = RunWii(wii, "board balance 20 10 20 10");
            Assert.True(state.LeaningLeft && !state.LeaningRight);
        }

        [Fact]
        public void MoveCalibratesOnTriangleThenSteersAndStops()
        {
            // Listens on the game's MovePort so the connect made during the 90 steps lands here;
            // AcceptTcpClient blocks until it does.
            TcpListener listener = new TcpListener(IPAddress.Loopback, GlobalData.MovePort);
            listener.Start();
            GameScreen screen = Harness.StartRiver();
            GlobalData.UseMove = true;
            Harness.Step(90);
            using (TcpClient connection = listener.AcceptTcpClient())
            {
                StreamWriter server = new StreamWriter(connection.GetStream()) { AutoFlush = true };
                // The first packet's button value of 16 on the first controller, with every
                // controller at 100,100, is the press this test calibrates on.
                Send(server, 1, "100 100 1 16 100 100 1 0 100 100 1 0");
                Harness.Step();
                Send(server, 2, "100 350 1 0 100 -150 1 0 250 -50 1 0");
                Harness.Step();
                Assert.Equal(5f, Harness.PlayerOf(screen).XVelocity);
                Assert.Equal(0.5f, Harness.PlayerOf(screen).Sprite.ScaleY);

                // After a packet with buttons 64, the camera's Y must hold across three frames.
                Send(server, 3, "100 100 1 64 100 100 1 0 100 100 1 0");
                Harness.Step();
                float cameraY = SpriteManager.Camera.Y;
                Harness.Step(3);
                Assert.Equal(cameraY, SpriteManager.Camera.Y);

                GlobalData.UseMove = false;
                Harness.Step();
                Assert.False(Move.client_connected);
            }
            listener.Stop();
        }

        [Fact]
        public void MoveWithNoServerStaysUnconnectedAndTurnsItsOptionOff()
        {
            GameScreen screen = Harness.StartRiver();
            GlobalData.UseMove = true;

            // No listener is open, so the connect fails and the game turns its own Move option
            // off.
            Harness.Step(90);

            Assert.False(Move.client_connected);
            Assert.False(Harness.Get<bool>(screen, "InitMove"));
            Assert.False(GlobalData.UseMove);
        }

        [Fact]
        public void MoveKeepsItsDeadBandsAndIgnoresAnUntrackedRightController()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Move move = new Move();
            Move.client_connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            using (TcpClient connection = listener.AcceptTcpClient())
            {
                StreamWriter server = new StreamWriter(connection.GetStream()) { AutoFlush = true };
                Send(server, 1, "0 0 1 16 0 0 1 0 0 0 1 0");
                move.updateState();
                // The second controller's tracking_flags is 0, so its y of 500 must be ignored;
                // the first controller's 150 stays inside its dead band.
                Send(server, 2, "0 150 1 0 0 500 0 0 0 0 1 0");
                move.updateState();
                Assert.False(move.MoveState.LeftHandUp || move.MoveState.LeftHandDown || move.MoveState.RightHandUp);

                // The third controller at -150,-50 must lean left without bending down.
                Send(server, 3, "0 0 1 0 0 -250 1 0 -150 -50 1 0");
                move.updateState();
                Assert.True(move.MoveState.RightHandDown && move.MoveState.LeaningLeft);
                Assert.False(move.MoveState.BentDown || move.MoveState.LeaningRight);
            }
            Move.client_disconnect();
            listener.Stop();
        }
    }
}
