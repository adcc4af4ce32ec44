// Stand-in for the publisher's web service: answers the plugin's priority request with
// priority.json beside it and the install tracking request with 200, on 127.0.0.1 at the port
// given as its argument, printing each request it gets.
using System;
using System.IO;
using System.Net;

public static class Program
{
	public static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : "8080";
		string answer = Path.Combine(AppContext.BaseDirectory, "priority.json");
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("WebService listening on http://127.0.0.1:" + port + "/");
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			Console.WriteLine("WebService > " + context.Request.HttpMethod + " " + context.Request.RawUrl);
			string path = context.Request.Url.AbsolutePath;
			byte[] body = new byte[0];
			if (path == "/priority") body = File.ReadAllBytes(answer);
			else if (path != "/tracking") context.Response.StatusCode = 404;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
