// Stand-in for the Unity engine's WWW: a real HTTP GET. Yielded, it holds the frame until the answer
// has come, so that a run is the same from one time to the next.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly Task m_request;

		public string text { get; private set; }
		/// <summary>
		/// Null on success; otherwise the HTTP status line or the reason nothing answered.
		/// </summary>
		public string error { get; private set; }
		/// <summary>
		/// Holds "STATUS" ("HTTP/1.1 200 OK") once a server has answered.
		/// </summary>
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string url)
		{
			responseHeaders = new Dictionary<string, string>();
			m_request = Send(url);
		}

		private async Task Send(string url)
		{
			try
			{
				using (HttpResponseMessage response = await s_client.GetAsync(url).ConfigureAwait(false))
				{
					responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone { get { return m_request.IsCompleted; } }

		public override bool keepWaiting
		{
			get
			{
				m_request.Wait();
				return false;
			}
		}
	}
}
