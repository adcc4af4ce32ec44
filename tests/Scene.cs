using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Plugin;
using StandIn;
using UnityEngine;
using Xunit;

// The engine stand-in is one global scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, a fresh device and ad networks, and reads the plugin's log.
/// </summary>
public abstract class Scene : IDisposable
{
	private readonly TextWriter m_out = Console.Out;
	private readonly StringWriter m_log = new StringWriter();

	protected Scene()
	{
		Host.Clear();
		PlayerPrefs.DeleteAll();
		Device.Reset();
		Ads.Reset();
		Screen.width = 854;
		Screen.height = 480;
		Advertising.OnNetworkConnected = null;
		Advertising.OnNetworkDisconnected = null;
		ShowBanner.config = false;
		ShowBanner.isGamePlay = false;
		bannerScale.show = false;
		// Heyzap's adapter keeps its listeners and its two-minute clock in statics.
		foreach (FieldInfo field in typeof(AdvertisingHeyzap).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			field.SetValue(null, field.FieldType == typeof(DateTime) ? DateTime.Now.AddMinutes(-2) : (object)null);
		Console.SetOut(m_log);
	}

	public void Dispose()
	{
		Console.SetOut(m_out);
		Host.Clear();
	}

	protected string Log { get { return m_log.ToString(); } }

	/// <summary>
	/// An inactive GameObject "Advertising" with Advertising, the web service off, and the given
	/// networks active with their interstitials and videos on.
	/// </summary>
	protected GameObject Build(out Advertising advertising, params int[] networks)
	{
		GameObject go = new GameObject("Advertising");
		go.SetActive(false);
		advertising = go.AddComponent<Advertising>();
		advertising.useWebService = false;
		advertising.frequencyInterstitial = 1;
		foreach (int id in networks) AddNetwork(go, id);
		return go;
	}

	protected static void AddNetwork(GameObject go, int id)
	{
		if (id == Advertising.HEYZAP) { AdvertisingHeyzap a = go.AddComponent<AdvertisingHeyzap>(); a.actived = a.enabledInterstitial = a.enabledVideo = true; }
		if (id == Advertising.ADMOBILE) { AdvertisingAdMobile a = go.AddComponent<AdvertisingAdMobile>(); a.actived = a.enabledInterstitial = a.enabledBanner = true; }
		if (id == Advertising.APPLOVIN) { AdvertisingAppLovin a = go.AddComponent<AdvertisingAppLovin>(); a.actived = a.enabledInterstitial = a.enabledVideo = true; }
		if (id == Advertising.UNITYADS) go.AddComponent<AdvertisingUnityAds>().actived = true;
		if (id == Advertising.STARTAPP) go.AddComponent<AdvertisingStartApp>().actived = true;
		if (id == Advertising.VUNGLE) go.AddComponent<AdvertisingVungle>().actived = true;
		if (id == Advertising.FACEBOOK) go.AddComponent<AdvertisingAudienceNetwork>().actived = true;
		if (id == Advertising.CHARTBOOST) go.AddComponent<AdvertisingChartboost>();
		if (id == Advertising.SUPERSONIC) go.AddComponent<AdvertisingSupersonic>();
	}

	/// <summary>
	/// Activates the scene and runs its first frame: Start, the first connection check and the
	/// networks' first loads.
	/// </summary>
	protected static void Start(GameObject go)
	{
		go.SetActive(true);
		Host.Frame();
	}

	protected static AdvertisingEvent Listener(List<EventTypes> heard)
	{
		return new AdvertisingEvent { CallbackResult = e => heard.Add(e.EventType) };
	}

	protected static string Events(List<EventTypes> heard) { return string.Join(",", heard); }

	/// <summary>
	/// The publisher's web service, answered on 127.0.0.1 by this test.
	/// </summary>
	protected sealed class WebServer : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		private readonly List<string> m_requests = new List<string>();
		private readonly string m_answer;
		public readonly string Url;

		public WebServer(string answer)
		{
			m_answer = answer;
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
			free.Stop();
			m_listener.Prefixes.Add(Url);
			m_listener.Start();
			Task.Run(Answer);
		}

		public List<string> Requests { get { lock (m_requests) return new List<string>(m_requests); } }

		private async Task Answer()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await m_listener.GetContextAsync(); }
				catch (Exception) { return; }
				lock (m_requests) m_requests.Add(context.Request.RawUrl);
				byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/priority" ? m_answer : "");
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// Points the scene's web service at this server.
		/// </summary>
		public void Serve(GameObject go, Advertising advertising)
		{
			advertising.useWebService = true;
			go.AddComponent<WebService>().url = Url;
		}

		public void Dispose() { m_listener.Close(); }
	}
}
