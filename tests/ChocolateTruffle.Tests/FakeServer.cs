/*
 * Finds a free loopback port, listens on it with HttpListener and serves requests one after
 * another on a background task until Dispose closes the listener. Each request is stored in
 * Requests before the handler is asked for the answer, so a test can read the request once its
 * call has returned.
 */
using System.Net;
using System.Net.Sockets;

namespace ChocolateTruffle.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 that stands in for a remote API inside a test: it records
    /// each request and answers with what the test's handler returns.
    /// </summary>
    public sealed class FakeServer : IDisposable
    {
        public record Request(string Method, string PathAndQuery, WebHeaderCollection Headers, string Body);

        private readonly HttpListener listener = new HttpListener();
        private readonly Func<Request, (int Status, string Body)> handler;

        public List<Request> Requests { get; } = new();

        public string Url { get; }

        public FakeServer(Func<Request, (int Status, string Body)> handler)
        {
            this.handler = handler;
            // Port 0 lets the system choose a free port; the probe is stopped so HttpListener can
            // take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            _ = Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch
                {
                    // Closing the listener makes GetContextAsync throw, which ends the loop.
                    return;
                }
                string body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                var request = new Request(context.Request.HttpMethod, context.Request.Url!.PathAndQuery, (WebHeaderCollection)context.Request.Headers, body);
                // Locked because the test thread reads Requests while this task adds to it.
                lock (Requests)
                {
                    Requests.Add(request);
                }
                var (status, reply) = handler(request);
                context.Response.StatusCode = status;
                // The content type is guessed from the reply's first characters: "<html" gives
                // HTML, any other "<" gives XML, and anything else JSON, an empty reply included.
                context.Response.ContentType = reply.StartsWith("<html") ? "text/html" : reply.StartsWith("<") ? "text/xml" : "application/json";
                var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
                // HEAD answers carry the status and headers but no body.
                if (request.Method != "HEAD")
                {
                    await context.Response.OutputStream.WriteAsync(bytes);
                }
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
