// Stand-in for the Unity engine's UnityWebRequest: real HTTP through HttpClient, sent in the
// background; isDone turns true when the answer (or an error) has come.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
		public const string kHttpVerbPOST = "POST";
		static readonly HttpClient s_client = new HttpClient();
		readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
		readonly CancellationTokenSource m_abort = new CancellationTokenSource();
		volatile bool m_isDone;
		volatile bool m_isSent;

		public string url { get; set; }

		public string method { get; set; } = "GET";

		public DownloadHandler downloadHandler { get; set; }

		public UploadHandler uploadHandler { get; set; }

		public long responseCode { get; private set; }

		public bool isError { get; private set; }

		public bool isDone
		{
			get { return m_isDone; }
		}

		/// <summary>
		/// Progress only jumps from 0 to 1, for upload when the response headers have come and for
		/// download when the body is read or the request has failed; Unity reports the values in
		/// between.
		/// </summary>
		public float uploadProgress
		{
			get { return m_isSent ? 1f : 0f; }
		}

		public float downloadProgress
		{
			get { return m_isDone ? 1f : 0f; }
		}

		public void SetRequestHeader(string name, string value)
		{
			m_headers[name] = value;
		}

		public void Send()
		{
			var request = new HttpRequestMessage(new HttpMethod(method), url);
			if (uploadHandler != null)
			{
				request.Content = new ByteArrayContent(uploadHandler.data);
			}
			foreach (KeyValuePair<string, string> header in m_headers)
			{
				if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
				{
					request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await s_client.SendAsync(request, m_abort.Token))
					{
						m_isSent = true;
						responseCode = (long)response.StatusCode;
						byte[] data = await response.Content.ReadAsByteArrayAsync(m_abort.Token);
						if (downloadHandler != null)
						{
							downloadHandler.data = data;
						}
					}
				}
				catch (Exception)
				{
					isError = true;
				}
				m_isDone = true;
			});
		}

		public void Abort()
		{
			m_abort.Cancel();
		}
	}
}
