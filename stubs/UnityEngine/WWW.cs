// Stand-in for UnityEngine.WWW: a real HTTP GET (HttpClient) sent to Engine.ServerAddress in place of the URL's host; offline when unset.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task<(byte[] body, string error)> request;
		readonly string offlineError;

		public string url { get; }

		public WWW(string url)
		{
			this.url = url;
			string server = Engine.ServerAddress;
			if (server == null)
			{
				offlineError = "Cannot resolve destination host";
				return;
			}
			request = Get(Rewrite(url, server));
		}

		/// <summary>Replaces scheme://host[:port] of the URL with the server address.</summary>
		static string Rewrite(string url, string server)
		{
			int start = url.IndexOf("://", StringComparison.Ordinal);
			start = start < 0 ? 0 : start + 3;
			int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
			return server.TrimEnd('/') + (end < 0 ? "" : url.Substring(end));
		}

		static async Task<(byte[], string)> Get(string address)
		{
			try
			{
				using HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false);
				byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
			}
			catch (Exception e)
			{
				return (new byte[0], e is TaskCanceledException ? "Request timeout" : e.Message);
			}
		}

		/// <summary>Waits (in real time, up to the client timeout) for the answer, so a scripted run sees it within one frame.</summary>
		public bool isDone
		{
			get
			{
				if (request == null) return true;
				try { request.Wait(client.Timeout); } catch (AggregateException) { }
				return request.IsCompleted;
			}
		}

		public override bool keepWaiting => !isDone;

		public string error => request == null ? offlineError : isDone ? request.Result.error : null;

		public byte[] bytes => request != null && isDone ? request.Result.body : new byte[0];

		public string text => Encoding.UTF8.GetString(bytes);


		public void Dispose() { }

		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);

	}
}
