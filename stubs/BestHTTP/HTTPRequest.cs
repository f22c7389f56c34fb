// Stand-in for BestHTTP's HTTPRequest (library not available here): a real HTTP GET/POST sent with HttpClient, answered on the main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Forms;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public class HTTPRequest : IDisposable
    {
        // One client per connect timeout, so connections are pooled.
        private static readonly Dictionary<TimeSpan, HttpClient> _clients = new Dictionary<TimeSpan, HttpClient>();

        private readonly CancellationTokenSource _abort = new CancellationTokenSource();
        private HTTPFormBase _form;
        private volatile bool _aborted;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            State = HTTPRequestStates.Initial;
            Timeout = TimeSpan.FromSeconds(60);
            ConnectTimeout = TimeSpan.FromSeconds(20);
        }

        public Uri Uri { get; private set; }

        public HTTPMethods MethodType { get; set; }

        public OnRequestFinishedDelegate Callback { get; set; }

        public HTTPRequestStates State { get; private set; }

        public TimeSpan Timeout { get; set; }

        public TimeSpan ConnectTimeout { get; set; }

        public void AddField(string fieldName, string value)
        {
            if (_form == null)
            {
                _form = new HTTPFormBase();
            }
            _form.Fields.Add(new HTTPFieldData { Name = fieldName, Text = value });
        }

        // The fields added so far, or null when none were added.
        public HTTPFormBase GetFields()
        {
            return _form;
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            Task.Run(Run);
            return this;
        }

        // Stops a request in flight; its callback then runs with state Aborted and no response.
        public void Abort()
        {
            if (State == HTTPRequestStates.Processing && !_aborted)
            {
                _aborted = true;
                _abort.Cancel();
            }
        }

        public void Dispose()
        {
        }

        private async Task Run()
        {
            HTTPResponse response = null;
            HTTPRequestStates state;
            using (var timeout = new CancellationTokenSource(Timeout))
            using (var linked = CancellationTokenSource.CreateLinkedTokenSource(timeout.Token, _abort.Token))
            {
                try
                {
                    var msg = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()),
                        new Uri(UnityEngine.Network.MapUrl(Uri.AbsoluteUri)));
                    if (_form != null && MethodType != HTTPMethods.Get && MethodType != HTTPMethods.Head)
                    {
                        var pairs = new List<KeyValuePair<string, string>>();
                        foreach (HTTPFieldData f in _form.Fields)
                        {
                            pairs.Add(new KeyValuePair<string, string>(f.Name, f.Text));
                        }
                        msg.Content = new FormUrlEncodedContent(pairs);
                    }
                    using (HttpResponseMessage r = await GetClient(ConnectTimeout).SendAsync(msg, linked.Token))
                    {
                        byte[] data = await r.Content.ReadAsByteArrayAsync(linked.Token);
                        response = new HTTPResponse((int)r.StatusCode, r.ReasonPhrase, data);
                    }
                    state = HTTPRequestStates.Finished;
                }
                catch (Exception e)
                {
                    state = _aborted ? HTTPRequestStates.Aborted
                        : timeout.IsCancellationRequested ? HTTPRequestStates.TimedOut
                        : e is OperationCanceledException || e.InnerException is TimeoutException ? HTTPRequestStates.ConnectionTimedOut
                        : HTTPRequestStates.Error;
                    if (state == HTTPRequestStates.Error)
                    {
                        // The exception is kept only in this log. Unlike BestHTTP, whose request
                        // keeps it in an Exception property, this stub has no such property, so
                        // callbacks in the Error state cannot read it.
                        UnityEngine.Debug.LogWarning("HTTP request to " + Uri + " failed: " + e.Message);
                    }
                }
            }
            UnityEngine.Engine.Post(() =>
            {
                State = state;
                if (Callback != null)
                {
                    Callback(this, response);
                }
            });
        }

        private static HttpClient GetClient(TimeSpan connectTimeout)
        {
            lock (_clients)
            {
                HttpClient c;
                if (!_clients.TryGetValue(connectTimeout, out c))
                {
                    c = new HttpClient(new SocketsHttpHandler { ConnectTimeout = connectTimeout });
                    c.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                    _clients[connectTimeout] = c;
                }
                return c;
            }
        }
    }
}
