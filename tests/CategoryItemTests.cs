/*
 * Checks how CategoryItem turns a picked state into calls on its ActionObject. Each lookup builds
 * a fresh WPAntiSpy, so no test sees another's state. For telemetry, picking index 1 applies the
 * fix and raises StateChangedEvent once, and repeating the same pick raises nothing. Picking index
 * 0 restores On even after SetOn changed the action behind the item's back.
 */
using System.Linq;
using Win11PrivacyFix.Model;
using WinPrivacyFixLibrary;
using Xunit;

namespace Win11PrivacyFix.Tests
{
    public class CategoryItemTests
    {
        private static ActionObject Action(WPAntiSpy.Feature feature)
        {
            return new WPAntiSpy().ActionObjects.Single(a => a.Feature == feature);
        }

        [Fact]
        public void PickingTheOtherStateAppliesItAndPickingTheHeldStateDoesNothing()
        {
            ActionObject telemetry = Action(WPAntiSpy.Feature.TELEMETRY);
            var item = new CategoryItem(telemetry);
            int changes = 0;
            item.StateChangedEvent += (s, e) => changes++;

            item.SelectedItem = item.StateItems[1];

            Assert.Equal(WPState.StatusType.Set, telemetry.IsSet().status);
            Assert.Equal(1, changes);
            Assert.True(item.NeedsRestart);

            item.SelectedItem = item.StateItems[1];

            Assert.Equal(1, changes);
        }

        [Fact]
        public void PickingTheFormerStateAfterAPresetChangedItAppliesIt()
        {
            ActionObject telemetry = Action(WPAntiSpy.Feature.TELEMETRY);
            var item = new CategoryItem(telemetry);
            // Changes the action directly, so the item's selection no longer matches the action's
            // current state.
            telemetry.SetOn();

            item.SelectedItem = item.StateItems[0];

            Assert.Equal(ActionObject.States.On, telemetry.CurrentState);
        }

        [Fact]
        public void LeftAlignedUserTileShowsLeft()
        {
            ActionObject userTile = Action(WPAntiSpy.Feature.USERTILE);
            userTile.SetOn();

            Assert.Equal(ActionObject.States.Left, new CategoryItem(userTile).SelectedItem.state);
        }
    }
}
