/*
 * Tracks a set of IDs and reports them to an online-users SOAP service, tagging each call with the
 * credentials and a guid created per instance. Adding an ID starts or restarts a repeating timer,
 * or triggers a single immediate round, that sends a connect request for every tracked ID.
 * Removing IDs restarts that cycle for those left and sends disconnect requests on a background
 * task whose errors are dropped. Each service call starts the generated async method, then blocks
 * on a ManualResetEvent that its completed handler sets, and rethrows any exception the handler
 * captured. Credentials must be assigned before any connect, disconnect or CanConnect call, since
 * those read its Email and Token.
 */
using PrinoZa.OnlineUsersServiceReference;
using PrinoZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using static PrinoZa.Drive365Consumer;

namespace PrinoZa
{
    /// <summary>
    /// Stores a single guid for the current machine. Using the same guid, a user can be logged on from multiple locations, depending on the operation.
    /// </summary>
    public class Drive365OnlineUsersClient
    {
        /// <summary>
        /// Read on every connect, disconnect and CanConnect call, so it must be non-null before the
        /// first of them runs.
        /// </summary>
        public Drive365Credentials Credentials { get; set; }
        /// <summary>
        /// Sent with every connect, disconnect and CanConnect call, so all requests from one
        /// instance share the same guid.
        /// </summary>
        private readonly string _guid;

        /// <summary>
        /// Static, so it applies to every instance, and it is read each time a client is created
        /// rather than once.
        /// </summary>
        public static bool UseBetaService = true;

        private AsyncTimer _timer;
        private readonly bool _useTimer;

        public Drive365OnlineUsersClient(bool useTimer = true)
        {
            _useTimer = useTimer;
            _guid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Guarded by locking on the set itself. Being a set, adding an ID that is already tracked
        /// changes nothing.
        /// </summary>
        private readonly HashSet<string> _mppIds = new HashSet<string>();

        public bool HasMppIds()
        {
            lock (_mppIds)
            {
                return _mppIds.Any();
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so a request round can iterate it while other
        /// threads add or remove IDs.
        /// </summary>
        private List<string> MppIdsList()
        {
            lock (_mppIds)
            {
                return _mppIds.ToList();
            }
        }

        private OnlineUsersServiceSoapClient CreateClient()
        {
            var client = new OnlineUsersServiceSoapClient();
            if (!UseBetaService)
            {
                // Example: an address containing "drive365beta" gets "drive365service" in that
                // place. An address without that text is left unchanged.
                client.Endpoint.Address = new System.ServiceModel.EndpointAddress(client.Endpoint.Address.ToString().Replace("drive365beta", "drive365service"));
            }
            return client;
        }

        public void SendConnectingRequests(string mppId)
        {
            if (_useTimer)
            {
                // The old timer is disposed before the new one is assigned, so only one repeating
                // round runs per instance.
                _timer?.Dispose();
            }

            lock (_mppIds)
            {
                _mppIds.Add(mppId);
            }
            if (_useTimer)
            {
                // Each tick re-reads the current IDs, so IDs added later are included. The first
                // numeric argument here is 0, while the restart after a removal passes 30000.
                _timer = new AsyncTimer
                    (() => Task.Run(() => { ConnectRequest(MppIdsList()); })
                        , 0, 30000);
            }
            else
            {
                SendConnectRequestsNow();
            }
        }

        public void SendConnectRequestsNow()
        {
            Task.Run(() => { ConnectRequest(MppIdsList()); });
        }

        public void StopSendingRequests(HashSet<string> mppIds)
        {
            if (_useTimer)
            {
                _timer?.Dispose();
            }

            // Copied from the caller's set before removal. Every ID passed in is disconnected,
            // even one that was never tracked.
            var cloneList = mppIds.Select(item => item).ToList();

            lock (_mppIds)
            {
                _mppIds.ExceptWith(mppIds);
            }

            // Runs after the lock is released, so it sees the set as it is after the removal. If
            // nothing remains, no timer is restarted.
            if (HasMppIds())
            {
                if (_useTimer)
                {
                    _timer = new AsyncTimer
                                    (() => Task.Run(() => { ConnectRequest(MppIdsList()); })
                                        , 30000, 30000);
                }
                else
                {
                    SendConnectRequestsNow();
                }
            }

            // Runs in the background without being awaited. Any timeout or service failure from
            // Disconnect is swallowed here.
            Task.Run(() =>
            {
                try
                {
                    Disconnect(cloneList);
                }
                catch (Exception)
                { }
            });
        }

        public void StopSendingRequestsAndDisconnect()
        {
            if (_useTimer)
            {
                _timer?.Dispose();
            }

            List<string> cloneList;
            // Snapshot and clear happen under one lock, so the IDs that get disconnected are
            // exactly the ones removed. The timer is not restarted.
            lock (_mppIds)
            {
                cloneList = _mppIds.Select(item => item).ToList();
                _mppIds.Clear();
            }

            Task.Run(() =>
            {
                try
                {
                    Disconnect(cloneList);
                }
                catch (Exception)
                { }
            });
        }

        /// <summary>
        /// Blocks the caller until the service replies. Unlike the other calls, it sends neither
        /// credentials nor the guid.
        /// </summary>
        public string GetConnectedUser(string mppId)
        {
            var client = CreateClient();
            var evt = new ManualResetEvent(false);
            string result = "";
            Exception innerException = null;

            client.GetConnectedUserCompleted += (sender, args) =>
            {
                // Reading args.Result rethrows any error from the async call, so the error is
                // captured instead of escaping the handler. The event is set in every case so the
                // waiting thread is released.
                innerException = TryGetExceptionAndSetResetEvent(() => { result = args.Result; }, evt, ref innerException);
            };

            // Starts the call on a worker thread. The reply arrives through the completed handler
            // above.
            Task.Run(() => client.GetConnectedUserAsync(mppId));

            WaitThenClose(evt, client);

            if (innerException != null)
            {
                throw innerException;
            }

            return result;
        }

        public bool CanConnect(string mppId)
        {
            var client = CreateClient();
            var evt = new ManualResetEvent(false);
            bool result = false;
            Exception innerException = null;

            client.CanConnectCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() => { result = args.Result; }, evt, ref innerException);
            };

            Task.Run(() => client.CanConnectAsync(Credentials.Email, Credentials.Token, mppId, _guid));

            WaitThenClose(evt, client);

            if (innerException != null)
            {
                throw innerException;
            }

            return result;
        }

        /// <summary>
        /// Processes IDs one at a time. Each ID's failure is swallowed so the rest are still sent,
        /// and the boolean reply is never used.
        /// </summary>
        private void ConnectRequest(List<string> mppIds)
        {
            foreach (var mppId in mppIds)
            {
                try
                {
                    var client = CreateClient();
                    var evt = new ManualResetEvent(false);
                    bool result = false;
                    Exception innerException = null;

                    client.ConnectRequestCompleted += (sender, args) =>
                                {
                                    innerException = TryGetExceptionAndSetResetEvent(() => { result = args.Result; }, evt, ref innerException);
                                };

                    Task.Run(() => client.ConnectRequestAsync(Credentials.Email, Credentials.Token, mppId, _guid));

                    WaitThenClose(evt, client);
                    // The event is disposed only when WaitThenClose returns. If it throws, the
                    // catch below is reached with the event still undisposed.
                    evt.Dispose();

                    if (innerException != null)
                    {
                        throw innerException;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Tries every ID even when some fail, and keeps only the last failure. Example: if A times
        /// out and C faults, C's exception is thrown after all three calls.
        /// </summary>
        private void Disconnect(List<string> mppIds)
        {
            Exception failure = null;
            foreach (var mppId in mppIds)
            {
                var client = CreateClient();
                var evt = new ManualResetEvent(false);
                Exception innerException = null;

                client.DisconnectCompleted += (sender, args) =>
                {
                    innerException = TryGetExceptionAndSetResetEvent(() => { }, evt, ref innerException);
                };

                Task.Run(() => client.DisconnectAsync(Credentials.Email, Credentials.Token, mppId, _guid));

                try
                {
                    WaitThenClose(evt, client);
                }
                catch (TimeoutException ex)
                {
                    failure = ex;
                }

                if (innerException != null)
                {
                    failure = innerException;
                }
            }

            if (failure != null)
            {
                throw failure;
            }
        }

        /// <summary>
        /// Writes the caught exception through the ref parameter and also returns it. If the action
        /// succeeds, the incoming value is returned unchanged, so callers that assign the result
        /// back keep what they had.
        /// </summary>
        private Exception TryGetExceptionAndSetResetEvent(Action action, ManualResetEvent evt, ref Exception exception)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            finally
            {
                evt.Set();
            }

            return exception;
        }
    }
}
