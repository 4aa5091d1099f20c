// Stand-in for the Unity engine's API: WWW. file:// addresses are read for real; any other host answers at once
// with error "no network: <host>" (there is no network here).
using System;
using System.IO;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task<byte[]> task;
		string error_;
		byte[] bytes_;

		public WWW(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { error_ = "bad url: " + url; return; }
			if (uri.IsFile) task = Task.Run(() => File.ReadAllBytes(uri.LocalPath));
			else error_ = "no network: " + uri.Host;
		}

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
