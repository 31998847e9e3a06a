// Stand-in for Unity's WWW: a real HTTP request with HttpClient, sent through the http_proxy
// setting when there is one; the coroutine that yields it resumes once it is done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task<HttpResponseMessage> request;
		bool done;
		string errorText;
		string body;
		Dictionary<string, string> headers = new Dictionary<string, string> ();

		public WWW (string url) : this (url, null, null)
		{
		}

		public WWW (string url, byte[] postData, Dictionary<string, string> postHeaders)
		{
			string proxy = Environment.GetEnvironmentVariable ("http_proxy");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty (proxy) };
			if (handler.UseProxy) {
				handler.Proxy = new WebProxy (proxy);
			}
			// A 10-second timeout, which Unity's WWW does not have.
			HttpClient client = new HttpClient (handler) { Timeout = TimeSpan.FromSeconds (10) };
			HttpRequestMessage message = new HttpRequestMessage (postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) {
				message.Content = new ByteArrayContent (postData);
				foreach (KeyValuePair<string, string> h in postHeaders ?? new Dictionary<string, string> ()) {
					if (h.Key == "Content-Type") {
						message.Content.Headers.TryAddWithoutValidation (h.Key, h.Value);
					} else if (h.Key != "Content-Length") {
						message.Headers.TryAddWithoutValidation (h.Key, h.Value);
					}
				}
			}
			request = client.SendAsync (message);
		}

		internal void Finish ()
		{
			if (done) {
				return;
			}
			done = true;
			try {
				HttpResponseMessage response = request.GetAwaiter ().GetResult ();
				body = response.Content.ReadAsStringAsync ().GetAwaiter ().GetResult ();
				foreach (var h in response.Headers.Concat (response.Content.Headers)) {
					headers[h.Key.ToUpperInvariant ()] = string.Join (", ", h.Value);
				}
				string status = (int)response.StatusCode + " " + response.ReasonPhrase;
				headers["STATUS"] = "HTTP/" + response.Version + " " + status;
				errorText = response.IsSuccessStatusCode ? null : status;
			} catch (Exception e) {
				errorText = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public string error { get { Finish (); return errorText; } }

		/// <summary>
		/// Blocks until the response is in, unlike Unity, whose text stays empty until the download
		/// is done.
		/// </summary>
		public string text { get { Finish (); return body ?? ""; } }

		public Dictionary<string, string> responseHeaders { get { Finish (); return headers; } }

		public static string EscapeURL (string s)
		{
			return WebUtility.UrlEncode (s);
		}
	}
}
