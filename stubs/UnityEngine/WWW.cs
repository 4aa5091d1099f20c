// Stand-in for the Unity engine's API: WWW. file:// and loopback http(s) addresses (127.0.0.1, localhost) are read
// for real; any other host answers at once with error "no network: <host>" (there is no network here).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> task;
		string error_;
		byte[] bytes_;

		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { error_ = "bad url: " + url; return; }
			if (uri.IsFile) task = Task.Run(() => File.ReadAllBytes(uri.LocalPath));
			else if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.IsLoopback || uri.Host == "localhost")) task = client.GetByteArrayAsync(uri);
			else error_ = "no network: " + uri.Host;
		}

		public string url { get; private set; }

		public bool isDone { get { return task == null || task.IsCompleted; } }

		void Finish()
		{
			if (task == null || bytes_ != null || error_ != null) return;
			try { bytes_ = task.GetAwaiter().GetResult(); }
			catch (Exception ex) { error_ = ex.Message; }
		}

		/// null when the request succeeded.
		public string error { get { Finish(); return error_; } }
		public byte[] bytes { get { Finish(); return bytes_; } }
		public string text { get { Finish(); return bytes_ == null ? "" : System.Text.Encoding.UTF8.GetString(bytes_); } }

		/// The image the response holds, or a small blank texture when it holds none.
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (bytes != null) t.LoadImage(bytes_);
				return t;
			}
		}
	}
}
