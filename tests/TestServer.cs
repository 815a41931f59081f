/*
 * Serves each request on its own background thread from an HttpListener accept loop, so several
 * transfers can overlap and MostAtOnce can record how many did. The port comes from briefly
 * binding a TcpListener to port 0 and releasing it. Root, built from that port, is both the
 * listener's prefix and the base of the pages' absolute links. Dispose stops the listener, and the
 * exception GetContext then throws ends the accept loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MP3Downloader.Tests
{
    /// <summary>
    /// The tests' own web site on 127.0.0.1: pages of links (one at the site's root), a form answered only by POST, and .mp3 files
    /// whose bytes are made from their path; missing.mp3 is not found and slow.mp3 takes seconds.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Counts .mp3 transfers in progress; MostAtOnce keeps its peak.
        /// </summary>
        private int running;
        public int MostAtOnce;
        public readonly string Root;

        public TestServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // The trailing "/" is required of an HttpListener prefix, and the relative paths are
            // appended to it.
            Root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Root);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Repeats the path until there are at least 20000 characters: "/one.mp3" (8 characters)
        /// repeats 2500 times for exactly 20000 bytes, and "/music/one.mp3" (14) repeats 1429 times
        /// for 20006. The tests compare downloaded files with this.
        /// </summary>
        public static byte[] Content(string path)
        {
            StringBuilder text = new StringBuilder();
            while (text.Length < 20000)
            {
                text.Append(path);
            }
            return Encoding.ASCII.GetBytes(text.ToString());
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    // A thread per request keeps a slow transfer from holding up the others or the
                    // accept loop.
                    new Thread(() => Answer(context)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            HttpListenerResponse response = context.Response;
            try
            {
                if (path == "/music/index.html")
                {
                    // The links vary the quoting, encoding, absolute and root-relative forms, and
                    // include a duplicate and a non-.mp3 file.
                    Send(response, "<html><body><a href=\"one.mp3\">1</a> <a href='my%20song.mp3'>2</a> <a href=\"/root.mp3\">3</a>"
                        + " <a href=\"" + Root + "music/albums/two.mp3\">4</a> <a href=\"albums/three.mp3\">5</a> <a href=\"one.mp3\">again</a>"
                        + " <a href=\"notes.txt\">notes</a> <a href=\"missing.mp3\">6</a></body></html>");
                }
                else if (path == "/")
                {
                    Send(response, "<a href=\"/music/four.mp3\">4</a> <a href=\"five.mp3\">5</a> <a href=\"" + Root.Replace("http:", "https:") + "music/six.mp3\">6</a>"
                        + " <a href=\"..%5Cescape.mp3\">out</a>");
                }
                else if (path == "/music/slow.html")
                {
                    Send(response, "<a href=\"slow.mp3\">slow</a> <a href=\"one.mp3\">1</a>");
                }
                else if (path == "/search")
                {
                    // The body is read for any method; a GET's is empty, so only a POST of exactly
                    // "name=value" gets the link.
                    string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                    Send(response, context.Request.HttpMethod == "POST" && form == "name=value" ? "<a href=\"found.mp3\">found</a>" : "<p>no form</p>");
                }
                else if (path.EndsWith(".mp3") && !path.EndsWith("missing.mp3"))
                {
                    MostAtOnce = Math.Max(MostAtOnce, Interlocked.Increment(ref running));
                    try
                    {
                        byte[] body = Content(path);
                        response.ContentLength64 = body.Length;
                        // Sends 1000-byte chunks with a pause before each. "/music/slow.mp3" is
                        // 20010 bytes, or 21 chunks × 300 ms ≈ 6.3 s; other files take about 21 ×
                        // 10 ms.
                        for (int sent = 0; sent < body.Length; sent += 1000)
                        {
                            Thread.Sleep(path.EndsWith("slow.mp3") ? 300 : 10);
                            response.OutputStream.Write(body, sent, Math.Min(1000, body.Length - sent));
                        }
                    }
                    finally
                    {
                        Interlocked.Decrement(ref running);
                    }
                }
                else
                {
                    // Everything else, missing.mp3 included, gets a 404 with an empty body.
                    response.StatusCode = 404;
                }
                // Closing ends the response for every branch; an exception here means the client
                // disconnected mid-transfer.
                response.Close();
            }
            catch (Exception)
            {
                // the client went away
            }
        }

        private static void Send(HttpListenerResponse response, string page)
        {
            byte[] body = Encoding.UTF8.GetBytes(page);
            response.ContentType = "text/html";
            // The length is set before writing, since it goes out in the headers; the caller
            // closes the response.
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
