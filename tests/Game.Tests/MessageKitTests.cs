/*
 * Checks MessageKit's dispatch rules: observers are kept apart by payload signature as well as by
 * id, and the observer list may change while a post runs. Each fact removes what it added, because
 * registrations made through the static calls outlive the test.
 */
using System;
using System.Collections.Generic;
using Prime31.MessageKit;
using Xunit;

namespace Game.Tests
{
    public class MessageKitTests
    {
        [Fact]
        public void PayloadSignaturesWithTheSameIdNeverMeet()
        {
            var heard = new List<string>();
            Action plain = () => heard.Add("none");
            Action<int> number = n => heard.Add("int " + n);
            Action<string> text = s => heard.Add("string " + s);
            Action<int, bool> pair = (n, b) => heard.Add("pair " + n + " " + b);
            MessageKit.addObserver(-77, plain);
            MessageKit<int>.addObserver(-77, number);
            MessageKit<string>.addObserver(-77, text);
            MessageKit<int, bool>.addObserver(-77, pair);

            MessageKit<int>.post(-77, 5);
            MessageKit<int, bool>.post(-77, 1, true);
            // No observer takes a float, so this post must reach nobody, not even the plain or the
            // int observer under the same id.
            MessageKit<float>.post(-77, 2f);

            Assert.Equal(new[] { "int 5", "pair 1 True" }, heard);
            MessageKit.removeObserver(-77, plain);
            MessageKit<int>.removeObserver(-77, number);
            MessageKit<string>.removeObserver(-77, text);
            MessageKit<int, bool>.removeObserver(-77, pair);
        }

        [Fact]
        public void ObserversMayBeRemovedAndAddedWhileAPostRuns()
        {
            var heard = new List<string>();
            Action second = () => heard.Add("second");
            Action late = () => heard.Add("late");
            Action first = null;
            first = () =>
            {
                heard.Add("first");
                MessageKit.removeObserver(-78, first);
                MessageKit.removeObserver(-78, second);
                MessageKit.addObserver(-78, late);
            };
            MessageKit.addObserver(-78, first);
            MessageKit.addObserver(-78, second);

            // During this post, first removes itself and second and adds late. Second, already
            // removed, must not run, and late must wait for the next post.
            MessageKit.post(-78);
            MessageKit.post(-78);

            Assert.Equal(new[] { "first", "late" }, heard);
            MessageKit.removeObserver(-78, late);
            // Removing from an id that never had observers must not throw.
            MessageKit.removeObserver(-99, late);
        }
    }
}
