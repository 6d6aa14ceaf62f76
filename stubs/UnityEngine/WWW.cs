// Engine stand-in (not the real engine): a real HTTP GET in the background, through the proxy that http_proxy names at each request.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			request = new HttpClient(new HttpClientHandler { Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) }).GetByteArrayAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.IsCompletedSuccessfully ? Encoding.UTF8.GetString(request.Result) : ""; } }
	}
}
