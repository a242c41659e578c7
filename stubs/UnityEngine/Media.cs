// Stand-in for the Unity engine's textures, device camera and networking (not Unity): a camera's
// frames are the PNG named by WEBCAM_IMAGE, else plain grey; requests go through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BigGustave;

namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	/// <summary>Pixels run from the bottom row up, as in Unity.</summary>
	public class Texture2D : Texture {
		private Color32[] pixels;

		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		public Color32[] GetPixels32 () {
			return (Color32[])pixels.Clone ();
		}

		public void SetPixels32 (Color32[] colors) {
			pixels = (Color32[])colors.Clone ();
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which uploads the pixels to the GPU;
		/// EncodeToPNG already reads what SetPixels32 stored.
		/// </summary>
		public void Apply () {
		}

		public byte[] EncodeToPNG () {
			PngBuilder png = PngBuilder.Create (width, height, true);
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					Color32 c = pixels [(height - 1 - y) * width + x];
					png.SetPixel (new Pixel (c.r, c.g, c.b, c.a, false), x, y);
				}
			}
			return png.Save ();
		}
	}

	public struct WebCamDevice {
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	public class WebCamTexture : Texture {
		private Color32[] frame;

		/// <summary>
		/// A fixed pair of devices in this stub, unlike Unity, which lists the cameras actually
		/// attached.
		/// </summary>
		public static WebCamDevice[] devices {
			get {
				return new[] {
					new WebCamDevice { name = "Front Camera", isFrontFacing = true },
					new WebCamDevice { name = "Back Camera", isFrontFacing = false }
				};
			}
		}

		/// <summary>
		/// The device name is only stored in this stub, and every camera gives the same frame,
		/// unlike Unity, which opens the named device.
		/// </summary>
		public WebCamTexture (string deviceName) {
			this.deviceName = deviceName;
			string image = Environment.GetEnvironmentVariable ("WEBCAM_IMAGE");
			if (!string.IsNullOrEmpty (image)) {
				Png png = Png.Open (image);
				width = png.Width;
				height = png.Height;
				frame = new Color32[width * height];
				for (int y = 0; y < height; y++) {
					for (int x = 0; x < width; x++) {
						Pixel p = png.GetPixel (x, y);
						frame [(height - 1 - y) * width + x] = new Color32 (p.R, p.G, p.B, p.A);
					}
				}
			} else {
				width = 640;
				height = 480;
				frame = Enumerable.Repeat (new Color32 (128, 128, 128, 255), width * height).ToArray ();
			}
		}

		public string deviceName { get; private set; }
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Pause () {
			isPlaying = false;
		}

		public void Stop () {
			isPlaying = false;
		}

		public Color32[] GetPixels32 () {
			return (Color32[])frame.Clone ();
		}
	}

	public sealed class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();

		public void AddField (string fieldName, string value) {
			fields.Add (new KeyValuePair<string, string> (fieldName, value));
		}
	}

	public sealed class WWW {
		/// <summary>Form URL encoding: a space becomes '+', other reserved characters %XX.</summary>
		public static string EscapeURL (string s) {
			return System.Net.WebUtility.UrlEncode (s);
		}
	}
}

namespace UnityEngine.Networking {
	public sealed class DownloadHandler {
		public string text { get; internal set; }
	}

	/// <summary>Real HTTP through HttpClient, which honours the http_proxy setting.</summary>
	public sealed class UnityWebRequest {
		private readonly HttpRequestMessage request;

		private UnityWebRequest (HttpMethod method, string url) {
			request = new HttpRequestMessage (method, url);
		}

		public bool isError { get; private set; }
		public string error { get; private set; }
		public long responseCode { get; private set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler ();

		public static UnityWebRequest Get (string uri) {
			return new UnityWebRequest (HttpMethod.Get, uri);
		}

		public static UnityWebRequest Post (string uri, WWWForm formData) {
			UnityWebRequest web = new UnityWebRequest (HttpMethod.Post, uri);
			web.request.Content = new FormUrlEncodedContent (formData.fields);
			return web;
		}

		public void SetRequestHeader (string name, string value) {
			request.Headers.TryAddWithoutValidation (name, value);
		}

		public AsyncOperation Send () {
			AsyncOperation operation = new AsyncOperation ();
			Task.Run (async () => {
				try {
					using (HttpClient client = new HttpClient ()) {
						HttpResponseMessage response = await client.SendAsync (request);
						downloadHandler.text = await response.Content.ReadAsStringAsync ();
						responseCode = (long)response.StatusCode;
						// An HTTP error status is no network error: isError stays false, and error
						// gives the status line.
						if (responseCode >= 400)
							error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
					}
				} catch (Exception e) {
					isError = true;
					error = e.Message;
				}
				operation.isDone = true;
			});
			return operation;
		}
	}
}
