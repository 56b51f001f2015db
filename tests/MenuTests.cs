/*
 * Drives the main menu and the options screen through simulated clicks at fixed screen positions
 * and checks the menu's state, which parts are visible, the device flags in GlobalData and whether
 * an exit was requested. Each test starts from Harness.Restart, and its Click positions assume the
 * fixed button layout that these assertions confirm. Start sits at (0, 0), Options at (0, -40) and
 * Exit at (0, -80), and while the exit dialog is open the same spots act as OK and Cancel.
 */
using FlatRedBall;
using FlatRedBall.Math;
using RiverGame.Entities;
using RiverGame.Screens;
using Xunit;

namespace RiverGame.Tests
{
    public class MenuTests
    {
        [Fact]
        public void ExitGameAsksAndCancelReturnsAndOkEndsTheGame()
        {
            MainMenu menu = Harness.Restart();

            // Clicking Exit does not quit at once; it only switches the menu to the confirmation
            // state and hides the main buttons.
            Harness.Click(0, -80);
            Assert.Equal(MainMenu.VariableState.ExitOkCancelVisible, menu.CurrentState);
            Assert.True(menu.OkCancelInstanceVisible);
            Assert.False(menu.StartGameButtonVisible);
            Assert.False(menu.ExitGameVisible);
            Assert.Equal("Exit game?", Harness.Get<OkCancel>(menu, "OkCancelInstance").MessageLabelDisplayText);

            // Cancel lies over the Options button, which the dialog covers.
            Harness.Click(0, -40);
            Assert.Equal(MainMenu.VariableState.MainButtonsVisible, menu.CurrentState);
            Assert.True(menu.StartGameButtonVisible);
            // Cancel must leave no exit request pending, so TakeExit reports false here.
            Assert.False(Harness.TakeExit());

            Harness.Click(0, -80);
            // The second click lands on OK, which shares the Start position, and only this one
            // requests the exit.
            Harness.Click(0, 0);
            Assert.True(Harness.TakeExit());
        }

        [Fact]
        public void OptionsPanelFlipsEachDeviceAndShowsTheFlagsThatAreOn()
        {
            MainMenu menu = Harness.Restart();
            Options options = Harness.Get<Options>(menu, "OptionsInstance");

            // Options shares its position with Cancel, and opening it hides both main buttons.
            Harness.Click(0, -40);
            Assert.True(menu.OptionsInstanceVisible);
            Assert.False(menu.StartGameButtonVisible);
            Assert.False(menu.ExitGameVisible);

            // The checkboxes on the left column toggle Kinect, Wii and Move from the top row down,
            // and a second click on the same box turns its flag off again.
            Harness.Click(-120, 80);
            Harness.Click(-120, 40);
            Harness.Click(-120, 0);
            Assert.True(GlobalData.UseKinect && GlobalData.UseWii && GlobalData.UseMove);
            Assert.Equal(CheckBox.VariableState.Checked, options.KinectCheckBoxCurrentState);

            Harness.Click(-120, 40);
            Assert.False(GlobalData.UseWii);
            Assert.Equal(CheckBox.VariableState.Unchecked, options.WiiCheckBoxCurrentState);

            // Inside the panel the click at the Exit position closes it and brings back the main
            // buttons.
            Harness.Click(0, -80);
            Assert.Equal(MainMenu.VariableState.MainButtonsVisible, menu.CurrentState);

            MainMenu second = Harness.Restart();
            // The flag is set before the panel opens, so the Checked state shows the panel reads
            // GlobalData when it appears. Kinect being unchecked shows the earlier test's flags
            // did not survive Restart.
            GlobalData.UseMove = true;
            Harness.Click(0, -40);
            Options secondOptions = Harness.Get<Options>(second, "OptionsInstance");
            Assert.Equal(CheckBox.VariableState.Checked, secondOptions.MoveCheckBoxCurrentState);
            Assert.Equal(CheckBox.VariableState.Unchecked, secondOptions.KinectCheckBoxCurrentState);
        }

        [Fact]
        public void OptionsScreenSetsEachFlagAndLabelAndBackMovesToTheMenu()
        {
            Harness.Restart();
            // MoveToScreen only takes effect after a frame, hence the Step before the type check.
            ScreenManager.CurrentScreen.MoveToScreen(typeof(OptionsScreen).FullName);
            Harness.Step();
            OptionsScreen screen = Assert.IsType<OptionsScreen>(ScreenManager.CurrentScreen);
            CheckBox kinect = Harness.Get<CheckBox>(screen, "UseKinectCheckBox");

            // On OptionsScreen the boxes sit lower than in the menu panel (Kinect at 0, Wii at
            // -40, Move at -80). Each click both flips the flag and rewrites the box's label.
            Harness.Click(-120, 0);
            Assert.True(GlobalData.UseKinect);
            Assert.Equal("Kinect is active", kinect.DisplayText);
            Harness.Click(-120, -40);
            Assert.True(GlobalData.UseWii);
            Harness.Click(-120, -80);
            Assert.Equal("Move is active", Harness.Get<CheckBox>(screen, "UseMoveCheckBox").DisplayText);
            Harness.Click(-120, 0);
            Assert.False(GlobalData.UseKinect);
            Assert.Equal("Kinect is not active", kinect.DisplayText);

            // Back at (0, -120) returns to MainMenu.
            Harness.Click(0, -120);
            Assert.IsType<MainMenu>(ScreenManager.CurrentScreen);
        }

        [Fact]
        public void MenuStatesMoveAtOnceOrThroughTheirInstruction()
        {
            MainMenu menu = Harness.Restart();

            // MoveToState takes the state as an int, while PushState takes the enum; both apply at
            // once.
            menu.MoveToState((int)MainMenu.VariableState.OptionsVisible);
            Assert.True(menu.OptionsInstanceVisible);
            menu.PushState(MainMenu.VariableState.MainButtonsVisible);
            Assert.False(menu.OptionsInstanceVisible);

            // Interpolation over 0.5 seconds keeps the old state for at least 20 frames and has
            // switched by 35, so the change lands at the end rather than gradually.
            menu.InterpolateToState(MainMenu.VariableState.ExitOkCancelVisible, 0.5);
            Harness.Step(20);
            Assert.Equal(MainMenu.VariableState.MainButtonsVisible, menu.CurrentState);
            Harness.Step(15);
            Assert.Equal(MainMenu.VariableState.ExitOkCancelVisible, menu.CurrentState);
            Assert.True(menu.OkCancelInstanceVisible);
        }

        [Fact]
        public void StartMovesToTheGameScreen()
        {
            Harness.Restart();

            Harness.Click(0, 0);

            Assert.IsType<GameScreen>(ScreenManager.CurrentScreen);
        }

        [Fact]
        public void SetVisibleShowsOrHidesEachItemOfAList()
        {
            Harness.Restart();
            // SetVisible acts on every item of a PositionedObjectList, whatever the entity type
            // and whether the list holds one item or several.
            var buttons = new PositionedObjectList<Button> { new Button("MainMenu", false), new Button("MainMenu", false) };
            var texts = new PositionedObjectList<TextArial> { new TextArial("MainMenu", false) };
            var dialogs = new PositionedObjectList<OkCancel> { new OkCancel("MainMenu", false) };

            buttons.SetVisible(false);
            texts.SetVisible(false);
            dialogs.SetVisible(false);

            Assert.False(buttons[0].Visible || buttons[1].Visible || texts[0].Visible || dialogs[0].Visible);
            buttons.SetVisible(true);
            Assert.True(buttons[0].Visible && buttons[1].Visible);
        }
    }
}
