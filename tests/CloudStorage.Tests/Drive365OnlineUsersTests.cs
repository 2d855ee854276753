/*
 * Tests Drive365OnlineUsersClient against the server at StandIns.Url: a client keeps sending
 * connect requests for its file ids, other clients see the holder through GetConnectedUser and
 * CanConnect, and stopping releases an id so the next client can take it. Server state changes
 * asynchronously, so checks that depend on it go through WaitFor. Each test uses fresh Guid ids
 * and its own emails, so holders left by other tests can't interfere.
 */
using PrinoZa;
using Xunit;

namespace CloudStorage.Tests
{
    public class Drive365OnlineUsersTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the static address is set before every
        /// test; being static, it applies to every client in the process.
        /// </summary>
        public Drive365OnlineUsersTests()
        {
            Drive365Consumer.ServiceBaseAddress = StandIns.Url + "/";
        }

        private static Drive365OnlineUsersClient Client(string email, bool useTimer)
        {
            return new Drive365OnlineUsersClient(useTimer) { Credentials = new Drive365Consumer.Drive365Credentials { Email = email, Token = "token" } };
        }

        /// <summary>
        /// Polls every 20 ms for up to five seconds, then asserts once more, so a timeout fails the
        /// test instead of hanging.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Runs with and without the client's timer, expecting the same hand-over in both.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FilePassesToTheSecondUserAfterTheFirstStops(bool useTimer)
        {
            var mppId = Guid.NewGuid().ToString();
            var first = Client("first@example.com", useTimer);
            var second = Client("second@example.com", useTimer);
            Assert.False(first.HasMppIds());
            first.SendConnectingRequests(mppId);
            Assert.True(first.HasMppIds());
            WaitFor(() => first.GetConnectedUser(mppId) == "first@example.com");
            Assert.True(first.CanConnect(mppId));
            second.SendConnectingRequests(mppId);
            // No wait is needed here, because the first user already holds the id, so the answer
            // can't change yet.
            Assert.False(second.CanConnect(mppId));
            Assert.Equal("first@example.com", second.GetConnectedUser(mppId));
            first.StopSendingRequests(new HashSet<string> { mppId });
            Assert.False(first.HasMppIds());
            WaitFor(() => second.CanConnect(mppId));
            // Once the id is free, the holder is reported as an empty string, not null.
            Assert.Equal("", second.GetConnectedUser(mppId));
            // Sends at once, so the second user claims the id without waiting for a timer tick.
            second.SendConnectRequestsNow();
            WaitFor(() => second.GetConnectedUser(mppId) == "second@example.com");
            Assert.False(first.CanConnect(mppId));
            second.StopSendingRequestsAndDisconnect();
        }

        /// <summary>
        /// Stopping one id must release only that id, while the first user keeps holding the other;
        /// disconnecting then releases the rest.
        /// </summary>
        [Fact]
        public void StopSendingKeepsTheOtherFilesAndDisconnectLetsThemGo()
        {
            var held = Guid.NewGuid().ToString();
            var kept = Guid.NewGuid().ToString();
            var first = Client("one@example.com", false);
            var second = Client("two@example.com", false);
            first.SendConnectingRequests(held);
            first.SendConnectingRequests(kept);
            WaitFor(() => !second.CanConnect(held) && !second.CanConnect(kept));
            first.StopSendingRequests(new HashSet<string> { held });
            Assert.True(first.HasMppIds());
            WaitFor(() => second.CanConnect(held));
            Assert.Equal("one@example.com", second.GetConnectedUser(kept));
            first.StopSendingRequestsAndDisconnect();
            WaitFor(() => !first.HasMppIds() && second.CanConnect(kept));
        }

        /// <summary>
        /// A connect sent right after disconnecting everything must survive: the old id is freed
        /// while the new one stays held.
        /// </summary>
        [Fact]
        public void ConnectingRightAfterDisconnectingAllKeepsTheNewFile()
        {
            var old = Guid.NewGuid().ToString();
            var next = Guid.NewGuid().ToString();
            var first = Client("three@example.com", false);
            var second = Client("four@example.com", false);
            first.SendConnectingRequests(old);
            WaitFor(() => !second.CanConnect(old));
            first.StopSendingRequestsAndDisconnect();
            first.SendConnectingRequests(next);
            WaitFor(() => second.CanConnect(old) && !second.CanConnect(next));
            Assert.True(first.HasMppIds());
            first.StopSendingRequestsAndDisconnect();
        }
    }
}
