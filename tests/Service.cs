/*
 * The server takes a free loopback port by binding a TcpListener to port 0, releasing it and
 * registering that address with HttpListener. A background task then serves requests one at a time
 * until Dispose closes the listener. Test parallelization is switched off for the whole assembly,
 * so tests do not run side by side.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClientApps.Tests
{
    /// <summary>
    /// A web service on this machine that answers each request with what the test gives for its
    /// path and query, and keeps the requests it got.
    /// </summary>
    sealed class Service : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Filled from the background task under a lock on the list, so readers should take the
        /// same lock.
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        public string Address { get; }

        public Service(Func<string, (int Status, string Body)> answer)
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            Address = "127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            listener.Prefixes.Add($"http://{Address}/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // RawUrl holds the path and the query; decoding it lets tests match plain
                    // text.
                    string request = WebUtility.UrlDecode(context.Request.RawUrl);
                    lock (Requests)
                        Requests.Add(request);
                    var (status, body) = answer(request);
                    context.Response.StatusCode = status;
                    // An empty body writes zero bytes, as the 404 answers in the tests do.
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    await context.Response.OutputStream.WriteAsync(bytes);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => listener.Close();
    }
}
