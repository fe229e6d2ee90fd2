// Stand-in for SilManager's online-save server (a game server, not rebuilt): answers register,
// getnonce, login, upload, download, getproperties and delete over HTTP on 127.0.0.1, in the
// message format, digests and result codes that SilManager reads, keeping users and files in
// memory. Compiled into the test project only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Garveto;

public sealed class SilServer : IDisposable
{
	private class User
	{
		public string nonce = string.Empty;
		public string token = string.Empty;
	}

	private class SavedFile
	{
		public string data;
		public string contentCode;
		public int downloadCount;
	}

	private readonly HttpListener m_listener = new HttpListener();
	private readonly string m_titleCode;
	private readonly string m_secretKey;
	private readonly Dictionary<string, User> m_users = new Dictionary<string, User>();
	private readonly Dictionary<string, SavedFile> m_files = new Dictionary<string, SavedFile>();

	// The address to give SilManager through its SIL_SERVER_URL setting.
	public string url { get; private set; }

	public SilServer(string titleCode, string secretKey)
	{
		m_titleCode = titleCode;
		m_secretKey = secretKey;
		TcpListener portFinder = new TcpListener(IPAddress.Loopback, 0);
		portFinder.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)portFinder.LocalEndpoint).Port + "/";
		portFinder.Stop();
		m_listener.Prefixes.Add(url);
		m_listener.Start();
		Task.Run(Serve);
	}

	public void Dispose()
	{
		m_listener.Close();
	}

	private async Task Serve()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await m_listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			MemoryStream body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			byte[] answer = SilManager.DictionaryToByteArray(Answer(context.Request, SilManager.ByteArrayToString(body.ToArray())));
			context.Response.ContentType = SilManager.DATA_CONTENTTYPE;
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	private Dictionary<string, string> Answer(HttpListenerRequest request, string bodyText)
	{
		Dictionary<string, string> body = SilManager.ByteArrayToDictionary(SilManager.StringToByteArray(bodyText));
		string friendCode = request.Headers[SilManager.REQUEST_HEAD_FRIENDCODE] ?? string.Empty;
		string path = request.Url.AbsolutePath;
		if (body == null)
		{
			return Result(SilManager.RESULT_INVALID_DATA);
		}
		if (request.Headers[SilManager.REQUEST_HEAD_TITLECODE] != m_titleCode || !path.StartsWith("/" + m_titleCode + "/"))
		{
			return Result(SilManager.RESULT_INVALID_TITLE);
		}
		string call = path.Substring(m_titleCode.Length + 2);
		if (call == SilManager.URL_REGISTER)
		{
			friendCode = Guid.NewGuid().ToString("N").Substring(0, 12);
			m_users[friendCode] = new User();
			return Result(SilManager.RESULT_OK, SilManager.RESPONSE_BODY_FRIENDCODE, friendCode);
		}
		User user;
		if (!m_users.TryGetValue(friendCode, out user))
		{
			return Result(SilManager.RESULT_USER_NOT_EXIST);
		}
		if (call == SilManager.URL_GETNONCE)
		{
			user.nonce = Guid.NewGuid().ToString("N");
			return Result(SilManager.RESULT_OK, SilManager.RESPONSE_BODY_NONCE, user.nonce);
		}
		if (call == SilManager.URL_LOGIN)
		{
			if (user.nonce.Length == 0 || !body.ContainsKey(SilManager.REQUEST_BODY_DIGEST) || body[SilManager.REQUEST_BODY_DIGEST] != Digest(user.nonce))
			{
				return Result(SilManager.RESULT_INVALID_DATA);
			}
			user.nonce = string.Empty;
			user.token = Guid.NewGuid().ToString("N");
			return Result(SilManager.RESULT_OK, SilManager.RESPONSE_BODY_TOKEN, user.token);
		}
		if (user.token.Length == 0 || request.Headers[SilManager.REQUEST_HEAD_TOKEN] != user.token
			|| request.Headers[SilManager.REQUEST_HEAD_DIGEST] != Digest(bodyText + user.token) || !body.ContainsKey(SilManager.REQUEST_BODY_FILENAME))
		{
			return Result(SilManager.RESULT_INVALID_DATA);
		}
		// Personal files are kept under their owner's friend code, common files under none.
		string owner;
		body.TryGetValue(SilManager.REQUEST_BODY_FRIENDCODE, out owner);
		string key = owner + "/" + body[SilManager.REQUEST_BODY_FILENAME];
		SavedFile file;
		m_files.TryGetValue(key, out file);
		if (call == SilManager.URL_UPLOAD && body.ContainsKey(SilManager.REQUEST_BODY_DATA))
		{
			file = new SavedFile { data = body[SilManager.REQUEST_BODY_DATA], contentCode = Guid.NewGuid().ToString("N") };
			m_files[key] = file;
			return Result(SilManager.RESULT_OK, SilManager.RESPONSE_BODY_CONTENTCODE, file.contentCode);
		}
		if (file == null)
		{
			return Result(SilManager.RESULT_FILE_NOT_EXIST);
		}
		if (call == SilManager.URL_DOWNLOAD)
		{
			file.downloadCount++;
			return Result(SilManager.RESULT_OK, SilManager.RESPONSE_BODY_DATA, file.data);
		}
		if (call == SilManager.URL_GETPROPERTIES)
		{
			Dictionary<string, string> properties = Result(SilManager.RESULT_OK, SilManager.RESPONSE_BODY_CONTENTCODE, file.contentCode);
			properties[SilManager.RESPONSE_BODY_FILESIZE] = SilManager.ByteArrayToString(BitConverter.GetBytes(file.data.Length));
			properties[SilManager.RESPONSE_BODY_DOWNLOADCOUNT] = SilManager.ByteArrayToString(BitConverter.GetBytes(file.downloadCount));
			return properties;
		}
		if (call == SilManager.URL_DELETE)
		{
			m_files.Remove(key);
			return Result(SilManager.RESULT_OK);
		}
		return Result(SilManager.RESULT_INVALID_DATA);
	}

	private static Dictionary<string, string> Result(string result, string key = null, string value = null)
	{
		Dictionary<string, string> answer = new Dictionary<string, string> { { SilManager.RESPONSE_BODY_RESULT, result } };
		if (key != null)
		{
			answer[key] = value;
		}
		return answer;
	}

	// The same digest as the client's: MD5 of the text followed by the title's secret key, in
	// lower-case hex.
	private string Digest(string text)
	{
		byte[] hash = MD5.HashData(SilManager.StringToByteArray(text + m_secretKey));
		return BitConverter.ToString(hash).ToLower().Replace("-", string.Empty);
	}
}
