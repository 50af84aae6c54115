// Stand-in for UnityEngine.WWW, WWWForm and WaitForSeconds. WWW makes a real HTTP request through
// HttpClient, through the proxy that the standard http_proxy variable names. A coroutine that yields it
// resumes once the answer is in.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WaitForSeconds
	{
		internal float seconds;
		internal float until;

		public WaitForSeconds(float aSeconds) { seconds = aSeconds; }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string aName, string aValue) { fields.Add(new KeyValuePair<string, string>(aName, aValue ?? "")); }

		public void AddField(string aName, int aValue) { AddField(aName, aValue.ToString()); }
	}

	public class WWW
	{
		private static Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		private Task<HttpResponseMessage> request;
		private byte[] body;
		private string failure;
		private bool finished;

		public string url;

		public WWW(string aUrl) : this(aUrl, (WWWForm)null) { }

		public WWW(string aUrl, WWWForm aForm)
		{
			url = aUrl;
			try
			{
				HttpClient client = clientFor(Environment.GetEnvironmentVariable("http_proxy") ?? "");
				request = aForm == null ? client.GetAsync(aUrl) : client.PostAsync(aUrl, new FormUrlEncodedContent(aForm.fields));
			}
			catch (Exception e)
			{
				failure = e.Message;
				finished = true;
			}
		}

		private static HttpClient clientFor(string aProxy)
		{
			HttpClient client;
			if (!clients.TryGetValue(aProxy, out client))
			{
				HttpClientHandler handler = new HttpClientHandler();
				if (aProxy.Length > 0)
				{
					handler.Proxy = new WebProxy(aProxy);
					handler.UseProxy = true;
				}
				client = new HttpClient(handler);
				client.Timeout = TimeSpan.FromSeconds(15);
				clients[aProxy] = client;
			}
			return client;
		}

		// waits for the answer (the coroutine that yields this WWW resumes after it)
		internal void wait()
		{
			if (finished)
				return;
			finished = true;
			try
			{
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode)
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public bool isDone { get { if (request != null && request.IsCompleted) wait(); return finished; } }
		/// <summary>
		/// Only 0 or 1 here. Unity reports partial download progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// Reading error, bytes, text or texture blocks the thread until the answer or the
		/// 15-second timeout. Unity's getters do not wait for the download.
		/// </summary>
		public string error { get { wait(); return failure; } }
		public byte[] bytes { get { wait(); return body ?? new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D image = new Texture2D(2, 2); image.LoadImage(bytes); return image; } }

		public static string EscapeURL(string aText) { return Uri.EscapeDataString(aText); }
	}
}
