// Stand-in for the game's HTTP server: the event poll and the gift codes, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public static class Program
    {
        /// <summary>
        /// Arguments: port, event (noel, halloween, veteran or None), and optionally the codes file.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string eventName = args.Length > 1 ? args[1] : "None";
            string codesFile = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "codes.txt");
            Server server = new Server(port, eventName, codesFile);
            server.Start();
            Console.WriteLine("Game server on " + server.Address + ", event " + eventName + ", codes " + codesFile + ". Ctrl+C stops.");
            Task.Delay(-1).Wait();
        }
    }

    /// <summary>
    /// GET /giftcode/event?platform=... answers the event as plain text.
    /// GET /giftcode/?code=...&amp;deviceID=... answers {"diamond":d,"relic":r}: the code's amounts, -1 for
    /// an unknown code, 0 for a code this device has used, -2 when the device already used a code today.
    /// </summary>
    public class Server
    {
        private readonly HttpListener mListener = new HttpListener();
        private readonly string mEvent;
        private readonly Dictionary<string, int[]> mCodes = new Dictionary<string, int[]>();
        private readonly Dictionary<string, HashSet<string>> mUsedCodes = new Dictionary<string, HashSet<string>>();
        private readonly Dictionary<string, DateTime> mLastUseDay = new Dictionary<string, DateTime>();

        public string Address { get; private set; }

        /// <summary>
        /// The codes file has one code a line: CODE, diamonds, relics, tab-separated.
        /// </summary>
        public Server(int port, string eventName, string codesFile)
        {
            mEvent = eventName;
            foreach (string line in File.ReadAllLines(codesFile))
            {
                string[] cols = line.Split('\t');
                if (cols.Length >= 3)
                {
                    mCodes[cols[0].Trim()] = new int[] { int.Parse(cols[1]), int.Parse(cols[2]) };
                }
            }
            Address = "http://127.0.0.1:" + port;
            mListener.Prefixes.Add(Address + "/");
        }

        public void Start()
        {
            mListener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            mListener.Close();
        }

        private async Task Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await mListener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(ctx);
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string reply;
            if (path == "/giftcode/event")
            {
                reply = mEvent;
            }
            else if (path == "/giftcode/")
            {
                int[] amounts = Redeem(ctx.Request.QueryString["code"] ?? string.Empty, ctx.Request.QueryString["deviceID"] ?? string.Empty);
                reply = "{\"diamond\":" + amounts[0] + ",\"relic\":" + amounts[1] + "}";
            }
            else
            {
                ctx.Response.StatusCode = 404;
                reply = "Not found";
            }
            byte[] body = Encoding.UTF8.GetBytes(reply);
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        private int[] Redeem(string code, string deviceID)
        {
            lock (mCodes)
            {
                int[] amounts;
                if (!mCodes.TryGetValue(code, out amounts))
                {
                    return new int[] { -1, -1 };
                }
                HashSet<string> used;
                if (!mUsedCodes.TryGetValue(deviceID, out used))
                {
                    used = new HashSet<string>();
                    mUsedCodes[deviceID] = used;
                }
                if (used.Contains(code))
                {
                    return new int[] { 0, 0 };
                }
                DateTime day;
                if (mLastUseDay.TryGetValue(deviceID, out day) && day == DateTime.Today)
                {
                    return new int[] { -2, -2 };
                }
                used.Add(code);
                mLastUseDay[deviceID] = DateTime.Today;
                return amounts;
            }
        }
    }
}
