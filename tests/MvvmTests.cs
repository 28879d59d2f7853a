/*
 * Tests for the event hub and the view-model base; the hub's subscription names are matched
 * without regard to case.
 */
using Groundwork.MVVM;
using System.Collections.Generic;
using Xunit;

namespace Groundwork.Tests
{
    public class MvvmTests
    {
        [Fact]
        public void EventHubNamesAreCaseInsensitive()
        {
            var hub = new EventHub();
            var received = new List<object>();
            hub.Subscribe("Saved", received.Add);
            hub.Subscribe("SAVED", d => received.Add("second"));
            // Both subscriptions share one name despite the different casing, so publishing 1
            // reaches both.
            hub.Publish("saved", 1);
            // Unsubscribe is called on the type and removes the name in any casing, so 2 reaches
            // nobody.
            EventHub.Unsubscribe("sAvEd");
            hub.Publish("Saved", 2);

            hub.Subscribe("Closed", received.Add);
            // UnsubscribeAll removes "Closed" as well, so 3 is dropped.
            EventHub.UnsubscribeAll();
            hub.Publish("Closed", 3);

            Assert.Equal(new object[] { 1, "second" }, received);
        }

        [Fact]
        public void ViewModelsNotifyChanges()
        {
            var model = new ViewModelBase();
            var names = new List<string>();
            model.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            model.DisplayName = "Main";
            // NotifyChange raises PropertyChanged for any name it is given, after the DisplayName
            // setter raised its own.
            model.NotifyChange("IsBusy");
            Assert.Equal(new[] { "DisplayName", "IsBusy" }, names);
            Assert.Equal("Main", model.DisplayName);
        }
    }
}
