/*
 * Talks to a remote save-data server over HTTP POST from a Unity coroutine. Each Send builds a
 * request for one ProcessType and encodes a string dictionary as a length-prefixed byte body. It
 * signs file operations with MD5 digests that include the secret key, waits up to timeOutCount
 * seconds, and decodes the reply into public properties. Calls depend on earlier ones: Register
 * yields friendCode, GetNonce fetches a nonce for that friend code, Login turns the nonce into
 * loginToken, and every file operation sends that token and friend code. One request runs at a
 * time, and callers read processResult, errorMessage and the result properties after the coroutine
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Garveto
{
	/// <summary>
	/// Holds the state of a single request in its fields: m_webRequest is replaced on every Send,
	/// and result properties keep their last values until a later reply overwrites them.
	/// </summary>
	[DisallowMultipleComponent]
	public sealed class SilManager : SingletonMonoBehaviour<SilManager>
	{
		#region Constant

		/// <summary>
		/// Measured against Time.realtimeSinceStartup, so a scaled or zero Time.timeScale does not
		/// stretch the timeout.
		/// </summary>
		public const float DEFAULT_TIME_OUT_COUNT = 30f;	// タイムアウト秒数

		/* Server */
		private const string SKI_TITLE_CODE = "YOUR_TITLE_CODE";
		/// <summary>
		/// Never sent directly; CreateDigest appends it to each string before hashing, so it
		/// affects every digest this class produces.
		/// </summary>
		private const string SKI_SECRET_KEY = "xxxxxxxxxxxxxxxx";
		/// <summary>
		/// Base address used when the SIL_SERVER_URL environment variable is unset; it needs a
		/// trailing slash, because serverUrl appends the title code right after it.
		/// </summary>
		private const string SERVER_URL = "https://203.0.113.55/";
		private const string SIL_VERSION = "1";
		private const string CLIENT_NAME = "Windows";

		/* Response */
		public const string RESULT_OK = "OK";
		public const string RESULT_UNSUPPORTED_VERSION = "UNSUPPORTED_VERSION";
		public const string RESULT_UNSUPPORTED_CLIENT = "UNSUPPORTED_CLIENT";
		public const string RESULT_INVALID_TITLE = "INVALID_TITLE";
		public const string RESULT_INVALID_DATA = "INVALID_DATA";
		/// <summary>
		/// With RESULT_OK, this and RESULT_USER_NOT_EXIST are the only result codes SendPostProcess
		/// counts as Success; any other code is copied into errorMessage with Failed.
		/// </summary>
		public const string RESULT_USER_EXISTS = "USER_EXISTS";
		public const string RESULT_USER_NOT_EXIST = "USER_NOT_EXIST";
		public const string RESULT_FILE_NOT_EXIST = "FILE_NOT_EXIST";
		public const string RESULT_INTERNAL_ERROR = "INTERNAL_ERROR";
		public const string RESULT_OTEHR_CLIENT = "OTEHR_CLIENT";

		public const string SILEXCEPTION_MESSAGE_FILE_NOT_EXIST = "FILE_NOT_EXIST";
		public const string SILEXCEPTION_MESSAGE_OTHER_REASON = "OTHER_REASON";
		public const string SILEXCEPTION_MESSAGE_NO_SITE = "NO_SITE";
		public const string SILEXCEPTION_MESSAGE_NO_VERSION = "NO_VERSION"; 
		public const string SILEXCEPTION_MESSAGE_NO_CLIENT = "NO_CLIENT";
		public const string SILEXCEPTION_MESSAGE_NO_TITLECODE = "NO_TITLECODE";
		public const string SILEXCEPTION_MESSAGE_NO_SECRETKEY = "NO_SECRETKEY";
		public const string SILEXCEPTION_MESSAGE_INVALID_TOKEN = "INVALID_TOKEN";

		/* URL */
		public const string URL_REGISTER = "user/register";
		public const string URL_GETNONCE = "user/getnonce";
		public const string URL_LOGIN = "user/login";
		
		public const string URL_CIS_REGISTER = "cuser/register";//CIS
		public const string URL_CIS_GETNONCE = "cuser/getnonce";
		public const string URL_CIS_LOGIN = "cuser/login";
		/// <summary>
		/// Upload, download, delete and get-properties paths are shared by the Common and Persona
		/// process types, which differ only in the body they send.
		/// </summary>
		public const string URL_UPLOAD = "file/upload";
		public const string URL_DOWNLOAD = "file/download";
		public const string URL_GETPROPERTIES = "file/getproperties";
		public const string URL_DELETE = "file/delete";
		public const string URL_GETAUTHURL = "cis/getauthurl";

		/* Header */
		public const string REQUEST_HEAD_VERSION = "X-Sil-Version";
		public const string REQUEST_HEAD_CLIENT = "X-Sil-Client";
		public const string REQUEST_HEAD_TITLECODE = "X-Sil-Title-Code";
		public const string REQUEST_HEAD_TOKEN = "X-Sil-Token";
		/// <summary>
		/// Carries the hex MD5 digest, which SetHeaderDigest adds only for file operations.
		/// </summary>
		public const string REQUEST_HEAD_DIGEST = "X-Sil-Digest";
		public const string REQUEST_HEAD_FRIENDCODE = "X-Sil-Friend-Code";
		public const string REQUEST_HEAD_CONTENTTYPE = "Content-Type";

		/* Body */
		public const string REQUEST_BODY_DIGEST = "Digest";
		public const string REQUEST_BODY_REQUESTCODE = "Request-Code";
		public const string REQUEST_BODY_FILENAME = "File-Name";
		public const string REQUEST_BODY_FRIENDCODE = "Friend-Code";
		public const string REQUEST_BODY_DATA = "Data";
		public const string REQUEST_BODY_CONTENTCODE = "Content-Code";
		public const string REQUEST_BODY_AUTHENTICATION_TOKEN = "Authentication-Token";

		/* Response Header */
		public const string RESPONSE_HEAD_CONTROLLERSTATUS = "X-Sil-Controller-Status";
		public const string RESPONSE_HEAD_TOKEN = "X-Sil-Token";

		/* Response Body */
		public const string RESPONSE_BODY_RESULT = "Result";
		public const string RESPONSE_BODY_FRIENDCODE = "Friend-Code";
		public const string RESPONSE_BODY_NONCE = "Nonce";
		public const string RESPONSE_BODY_TOKEN = "Token";
		public const string RESPONSE_BODY_CONTENTCODE = "Content-Code";
		public const string RESPONSE_BODY_DATA = "Data";
		public const string RESPONSE_BODY_FILESIZE = "File-Size";
		public const string RESPONSE_BODY_DOWNLOADCOUNT = "Download-Count";
		public const string RESPONSE_BODY_URL = "Url";

		/// <summary>
		/// Every request declares this type, since the body is the raw binary dictionary encoding
		/// rather than form data.
		/// </summary>
		public const string DATA_CONTENTTYPE = "application/octet-stream";
		public const string SIL_CHARSET = "8859_1";

		#endregion


		#region Enum

		/// <summary>
		/// リクエスト結果
		/// </summary>
		public enum ProcessResult
		{
			/// <summary>
			/// Reset to None by SendPreProcessing at the start of every Send, so it reads None
			/// while a request is in flight.
			/// </summary>
			None = 0,
			Success,
			Failed,
		}

		/// <summary>
		/// 処理の状態
		/// </summary>
		public enum ProcessState
		{
			/// <summary>
			/// Busy from SendPreProcessing until SendPostProcess returns; Send does nothing while
			/// Busy.
			/// </summary>
			Wait = 0,
			Busy,
		}

		/// <summary>
		/// 処理の種類
		/// </summary>
		public enum ProcessType
		{
			/// <summary>
			/// Set back to None after a timeout, an HTTP error or an unreadable reply; after a
			/// parsed reply the last type is kept.
			/// </summary>
			None = 0,
			Register,
			GetNonce,
			Login,
			CommonUpload,
			CommonDownload,
			CommonDelete,
			CommonGetProperties,
			PersonalUpload,
			PersonaDownload,
			PersonaDelete,
			PersonaGetProperties,
		}

		#endregion


		#region Property

		/// <summary>
		/// 処理の種類プロパティ
		/// </summary>
		public ProcessType processType
		{
			get { return m_processType; }
			private set { m_processType = value; }
		}

		/// <summary>
		/// 処理の状態プロパティ
		/// </summary>
		public ProcessState processState
		{
			get { return m_processState; }
			private set { m_processState = value; }
		}

		/// <summary>
		/// 処理結果プロパティ
		/// </summary>
		public ProcessResult processResult
		{
			get { return m_processResult; }
			private set { m_processResult = value; }
		}

		/// <summary>
		/// タイムアウト時間
		/// </summary>
		public float timeOutCount
		{
			// The wait in Send reads this every frame, so a change affects a running request; at
			// zero or below the wait ends on its first check and an unfinished request is aborted
			// as a timeout.
			get { return m_timeOutCount; }
			set { m_timeOutCount = value; }
		}

		/// <summary>
		/// タイムアウトフラグ
		/// </summary>
		public bool isTimeOut
		{
			get { return m_isTimeOut; }
			private set { m_isTimeOut = value; }
		}

		/// <summary>
		/// エラーメッセージ
		/// </summary>
		public string errorMessage
		{
			get { return m_errorMessage; }
			private set { m_errorMessage = value; }
		}

		/// <summary>
		/// リクエストしたファイル名
		/// </summary>
		public string requestFileName
		{
			get { return m_requestFileName; }
			set { m_requestFileName = value; }
		}

		/// <summary>
		/// サーバにあるファイルのID ?
		/// </summary>
		public string contentCode
		{
			get { return m_contentCode; }
			private set { m_contentCode = value; }
		}

		/// <summary>
		/// DLした時のデータ
		/// </summary>
		public byte[] downloadData
		{
			// Set only by a download reply containing a Data entry; otherwise the previous
			// download stays.
			get { return m_downloadData; }
			private set { m_downloadData = value; }
		}

		/// <summary>
		/// サーバにあるファイルのサイズ
		/// </summary>
		public int serverFileSize
		{
			get { return m_serverFileSize; }
			private set { m_serverFileSize = value; }
		}

		/// <summary>
		/// サーバにあるファイルのDL回数
		/// </summary>
		public int serverFileDownloadCount
		{
			get { return m_serverFileDownloadCount; }
			private set { m_serverFileDownloadCount = value; }
		}

		/// <summary>
		/// フレンドコードプロパティ
		/// </summary>
		public string friendCode
		{
			get { return m_friendCode; }
			private set { m_friendCode = value; }
		}

		/// <summary>
		/// ログイントークンプロパティ
		/// </summary>
		public string loginToken
		{
			// Filled by a Login reply; file operations send it as a header and also append it to
			// the body string that is digested.
			get { return m_loginToken; }
			private set { m_loginToken = value; }
		}

		/// <summary>
		/// ナンスプロパティ
		/// </summary>
		public string nonce
		{
			get { return m_nonce; }
			private set { m_nonce = value; }
		}

		/// <summary>
		/// タイトルコード
		/// </summary>
		private string titleCode
		{
			// Sent as the X-Sil-Title-Code header and also inserted into every URL between the
			// base address and the endpoint path.
			get { return SKI_TITLE_CODE; }
		}

		/// <summary>
		/// シークレットキー
		/// </summary>
		private string secretKey
		{
			get { return SKI_SECRET_KEY; }
		}

		/// <summary>
		/// サーバーURL
		/// </summary>
		private string serverUrl
		{
			// Recomputed on each access: base B and title code T give B + T + "/", to which
			// GetServerUrl adds the endpoint path.
			get { return CombineString( 128, Environment.GetEnvironmentVariable( "SIL_SERVER_URL" ) ?? SERVER_URL, titleCode, "/" ); }
		}

		#endregion


		#region Static Function

		/// <summary>
		/// 複数文字結合
		/// </summary>
		/// <param name="bufferSize">バッファサイズ</param>
		/// <param name="strs">文字列配列</param>
		/// <returns>結合された文字列</returns>
		public static string CombineString( int bufferSize, params string[] strs )
		{
			// bufferSize is only the starting capacity; StringBuilder grows past it, so longer
			// results are not cut. Null entries append nothing.
			var stringBuilder = new StringBuilder( bufferSize );

			for ( var i = 0; i < strs.Length; i++ )
			{
				stringBuilder.Append( strs[i] );
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// 辞書型をバイト値に変換
		/// </summary>
		/// <param name="dictionary">辞書型</param>
		/// <returns>変換されたバイト値</returns>
		public static byte[] DictionaryToByteArray( Dictionary<string, string> dictionary )
		{
			if ( dictionary == null )
			{
				return null;
			}

			// Sizes the buffer per entry as key chars, one length byte, value chars and four
			// length bytes; {"A":"hi"} gives 1 + 1 + 2 + 4 = 8 bytes. Counting chars works because
			// StringToByteArray writes one byte per char.
			var keyByteCount = 0;

			/* キーと値のバイト数計算 */
			foreach ( var e in dictionary )
			{
				keyByteCount += e.Key.Length;
				keyByteCount += 1;

				keyByteCount += e.Value.Length;
				keyByteCount += 4;
			}

			var index = 0;

			var bytes = new byte[keyByteCount];

			/* バイトにキーと値を格納 */
			foreach ( var e in dictionary )
			{
				// The key length is read back as a single byte by ByteArrayToDictionary, so index
				// advances by one and the key bytes follow directly.
				BitConverter.GetBytes( ( short )( sbyte )e.Key.Length ).CopyTo( bytes, index );
				index += 1;

				StringToByteArray( e.Key ).CopyTo( bytes, index );
				index += e.Key.Length;

				// Value length is a four-byte int in the platform's byte order, matching the
				// BitConverter.ToInt32 read in ByteArrayToDictionary.
				BitConverter.GetBytes( e.Value.Length ).CopyTo( bytes, index );
				index += 4;

				StringToByteArray( e.Value ).CopyTo( bytes, index );
				index += e.Value.Length;
			}

			return bytes;
		}

		/// <summary>
		/// バイト値を辞書型に変換
		/// </summary>
		/// <param name="bytes">バイト値</param>
		/// <returns>変換された辞書型</returns>
		public static Dictionary<string, string> ByteArrayToDictionary( byte[] bytes )
		{
			// Null input gives null, while an empty array skips the loop and gives an empty
			// dictionary.
			if ( bytes == null )
			{
				return null;
			}

			var dictionary = new Dictionary<string, string>();
			var keyCount = 0;
			var key = string.Empty;
			var value = string.Empty;
			var tmpBytes = default( byte[]);
			var i = 0;

			// Each pass reads one entry: a one-byte key length (0 to 255), the key, a four-byte
			// value length and the value. On a little-endian machine, bytes 1,'A',2,0,0,0,'h','i'
			// decode to {"A":"hi"}.
			while ( i < bytes.Length )
			{
				keyCount = bytes[i];
				i += 1;

				// Each length is checked against the bytes left before copying, so truncated input
				// returns null instead of throwing.
				if ( keyCount > bytes.Length - i ) { return null; }

				tmpBytes = new byte[keyCount];
				Array.Copy( bytes, i, tmpBytes, 0, keyCount );
				key = ByteArrayToString( tmpBytes );

				i += keyCount;

				if ( 4 > bytes.Length - i ) { return null; }

				tmpBytes = new byte[4];
				Array.Copy( bytes, i, tmpBytes, 0, 4 );
				keyCount = BitConverter.ToInt32( tmpBytes, 0 );

				i += 4;

				// A negative length can only come from corrupt data and is rejected like an
				// overrun.
				if ( keyCount < 0 || keyCount > bytes.Length - i ) { return null; }

				tmpBytes = new byte[keyCount];
				Array.Copy( bytes, i, tmpBytes, 0, keyCount );
				value = ByteArrayToString( tmpBytes );

				i += keyCount;

				// Indexer assignment means a repeated key keeps its last value instead of
				// throwing.
				dictionary[key] = value;
			}

			return dictionary;
		}

		/// <summary>
		/// バイト値を文字列に変換
		/// </summary>
		/// <param name="bytes">バイト値</param>
		/// <returns>変換された文字列</returns>
		public static string ByteArrayToString( byte[] bytes )
		{
			var result = string.Empty;

			// Each byte becomes the char with the same code (0 to 255), so any byte array
			// round-trips through StringToByteArray; bytes must not be null.
			for ( var i = 0; i < bytes.Length; i++ )
			{
				result += ( char )bytes[i];
			}

			return result;
		}

		/// <summary>
		/// 文字列をバイト値に変換
		/// </summary>
		/// <param name="str">文字列</param>
		/// <returns>変換されたバイト値</returns>
		public static byte[] StringToByteArray( string str )
		{
			var bytes = new byte[str.Length];

			for ( var i = 0; i < str.Length; i++ )
			{
				// Keeps only the low eight bits of each char, so chars above 255 lose information;
				// output length always equals input length.
				bytes[i] = ( byte )str[i];
			}

			return bytes;
		}

		#endregion


		#region Function

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize() { }

		/// <summary>
		/// リクエスト送信
		/// </summary>
		/// <param name="type">リクエストの種類</param>
		/// <param name="accessFileFriendCode">アクセスするファイルの所有フレンドコード</param>
		/// <param name="uploadData">アップロード時格納データ</param>
		/// <returns>コルーチン</returns>
		public IEnumerator Send( ProcessType type, string accessFileFriendCode = "", byte[] uploadData = null )
		{
			// 処理中なら処理しない
			if ( processState == ProcessState.Busy ) { yield break; }

			// CreateRequest must run first: SetBodyData in SendPreProcessing writes to the new
			// m_webRequest and switches on the processType set there.
			CreateRequest( type );
			SendPreProcessing( uploadData, accessFileFriendCode );

			var startTime = Time.realtimeSinceStartup;

			m_webRequest.Send();
			
			// Resumes once the request is done or timeOutCount seconds have passed; with the
			// 30-second default, a stalled request is given up after about 30 s.
			yield return new WaitWhile( () => !m_webRequest.isDone && Time.realtimeSinceStartup - startTime < timeOutCount );
			
			// A request still running here means the wait ended on time, so it is aborted and
			// SendPostProcess reports a timeout without reading any reply.
			if ( !m_webRequest.isDone )
			{
				isTimeOut = true;
				m_webRequest.Abort();
			}
			
			// Every branch of SendPostProcess sets processState back to Wait, so a sent request
			// never leaves the manager Busy.
			SendPostProcess();
		}
		
		/// <summary>
		/// プログレスバー用のプログレス取得
		/// </summary>
		/// <returns>プログレス</returns>
		public float GetProgress()
		{
			// m_webRequest exists whenever the state is Busy, because CreateRequest runs before
			// Busy is set; only upload and download types report progress, and all others return
			// 0.
			if ( processState == ProcessState.Wait ) { return 0; }

			switch ( processType )
			{
				case ProcessType.CommonUpload:
				case ProcessType.PersonalUpload:
				{
					return m_webRequest.uploadProgress;
				}
				case ProcessType.CommonDownload:
				case ProcessType.PersonaDownload:
				{
					return m_webRequest.downloadProgress;
				}
			}

			return 0;
		}

		#endregion

		#region Request Create
		
		/// <summary>
		/// リクエスト生成
		/// </summary>
		/// <param name="type">リクエストタイプ</param>
		private void CreateRequest( ProcessType type )
		{
			// DownloadHandlerBuffer keeps the whole reply in memory so SendPostProcess can read
			// downloadHandler.data.
			m_webRequest = new UnityWebRequest();
			m_webRequest.downloadHandler = new DownloadHandlerBuffer();
			// Must come before the URL and headers, because GetServerUrl and SetHeaderParam both
			// switch on processType.
			processType = type;
			m_webRequest.url = GetServerUrl();
			m_webRequest.method = UnityWebRequest.kHttpVerbPOST;
			SetHeaderParam();
		}

		/// <summary>
		/// 現在のリクエスト送信先URL
		/// </summary>
		/// <returns>リクエストタイプに合致するサーバーURL</returns>
		private string GetServerUrl()
		{
			switch ( processType )
			{
				case ProcessType.Register:
				{
					return CombineString( 128, serverUrl, URL_REGISTER );
				}
				case ProcessType.GetNonce:
				{
					return CombineString( 128, serverUrl, URL_GETNONCE );
				}
				case ProcessType.Login:
				{
					return CombineString( 128, serverUrl, URL_LOGIN );
				}
				case ProcessType.CommonUpload:
				case ProcessType.PersonalUpload:
				{
					return CombineString( 128, serverUrl, URL_UPLOAD );
				}
				case ProcessType.CommonDownload:
				case ProcessType.PersonaDownload:
				{
					return CombineString( 128, serverUrl, URL_DOWNLOAD );
				}
				case ProcessType.CommonDelete:
				case ProcessType.PersonaDelete:
				{
					return CombineString( 128, serverUrl, URL_DELETE );
				}
				case ProcessType.CommonGetProperties:
				case ProcessType.PersonaGetProperties:
				{
					return CombineString( 128, serverUrl, URL_GETPROPERTIES );
				}
			}

			// Reached only for None, which leaves the request with an empty URL.
			return string.Empty;
		}

		/// <summary>
		/// リクエストのヘッダ設定
		/// </summary>
		private void SetHeaderParam()
		{
			m_webRequest.SetRequestHeader( REQUEST_HEAD_VERSION, SIL_VERSION );
			m_webRequest.SetRequestHeader( REQUEST_HEAD_CLIENT, CLIENT_NAME );
			m_webRequest.SetRequestHeader( REQUEST_HEAD_TITLECODE, titleCode );
			m_webRequest.SetRequestHeader( REQUEST_HEAD_CONTENTTYPE, DATA_CONTENTTYPE );

			// Register sends no identity, GetNonce and Login add friendCode from Register, and
			// file operations also add loginToken from Login; skipped steps leave those headers as
			// empty strings.
			switch ( processType )
			{
				/* 通信種類に応じてヘッダを追加 */
				case ProcessType.Register:
				{
					break;
				}
				case ProcessType.GetNonce:
				case ProcessType.Login:
				{
					m_webRequest.SetRequestHeader( REQUEST_HEAD_FRIENDCODE, friendCode );
					break;
				}
				case ProcessType.CommonUpload:
				case ProcessType.CommonDownload:
				case ProcessType.CommonDelete:
				case ProcessType.CommonGetProperties:
				case ProcessType.PersonalUpload:
				case ProcessType.PersonaDownload:
				case ProcessType.PersonaDelete:
				case ProcessType.PersonaGetProperties:
				{
					m_webRequest.SetRequestHeader( REQUEST_HEAD_TOKEN, loginToken );
					m_webRequest.SetRequestHeader( REQUEST_HEAD_FRIENDCODE, friendCode );
					break;
				}
			}
		}

		/// <summary>
		/// ヘッダのダイジェスト設定
		/// </summary>
		/// <param name="bodyData">ボディ部</param>
		private void SetHeaderDigest( Dictionary<string, string> bodyData )
		{
			switch ( processType )
			{
				/* 通信種類に応じて追加 */
				case ProcessType.CommonUpload:
				case ProcessType.CommonDownload:
				case ProcessType.CommonDelete:
				case ProcessType.CommonGetProperties:
				case ProcessType.PersonalUpload:
				case ProcessType.PersonaDownload:
				case ProcessType.PersonaDelete:
				case ProcessType.PersonaGetProperties:
				{
					// Digest input is the exact body bytes read back one char per byte, then
					// loginToken, then secretKey inside CreateDigest; both here and in SetBodyData
					// the same dictionary is enumerated, so digest and body share one entry order.
					var str = ByteArrayToString( DictionaryToByteArray( bodyData ) );

					/* ハッシュ化した時の液化 */
					m_webRequest.SetRequestHeader
					( 
						REQUEST_HEAD_DIGEST,
						CreateDigest( CombineString( 128, str, loginToken ) )
					);

					break;
				}
			}
		}

		/// <summary>
		/// リクエストのBodyデータ設定
		/// </summary>
		/// <param name="uploadData">アップロード時格納データ</param>
		/// <param name="accessFileFriendCode">アクセスするファイルの所有フレンドコード</param>
		private void SetBodyData( byte[] uploadData, string accessFileFriendCode )
		{
			// Binary upload data is carried as one char per byte, so DictionaryToByteArray writes
			// the original bytes back unchanged.
			var body = new Dictionary<string, string>();

			/* 通信種類に応じてBody部設定 */
			switch ( processType )
			{
				case ProcessType.Register:
				{
					body[REQUEST_BODY_REQUESTCODE] = GetUniqueID();
					body[REQUEST_BODY_DIGEST] = CreateDigest( GetUniqueID() );

					break;
				}
				// GetNonce has an empty body, so neither an upload handler nor a digest is set.
				case ProcessType.GetNonce: { break; }
				case ProcessType.Login:
				{
					body[REQUEST_BODY_REQUESTCODE] = GetUniqueID();
					// The digest is MD5 of the nonce from the last GetNonce plus secretKey; an
					// empty nonce is hashed as is.
					body[REQUEST_BODY_DIGEST] = CreateDigest( nonce );
					break;
				}
				case ProcessType.CommonUpload:
				{
					body[REQUEST_BODY_DATA] = ByteArrayToString( uploadData );
					body[REQUEST_BODY_FILENAME] = requestFileName;
					break;
				}
				case ProcessType.CommonDownload:
				case ProcessType.CommonDelete:
				case ProcessType.CommonGetProperties:
				{
					body[REQUEST_BODY_FILENAME] = requestFileName;
					break;
				}
				case ProcessType.PersonalUpload:
				{
					body[REQUEST_BODY_DATA] = ByteArrayToString( uploadData );
					body[REQUEST_BODY_FRIENDCODE] = friendCode;
					body[REQUEST_BODY_FILENAME] = requestFileName;
					break;
				}
				case ProcessType.PersonaDownload:
				case ProcessType.PersonaDelete:
				case ProcessType.PersonaGetProperties:
				{
					// An empty accessFileFriendCode targets the caller's own files; any other
					// value addresses files stored under that friend code.
					if ( accessFileFriendCode == string.Empty )
					{
						body[REQUEST_BODY_FRIENDCODE] = friendCode;
					}
					else
					{
						body[REQUEST_BODY_FRIENDCODE] = accessFileFriendCode;
					}

					body[REQUEST_BODY_FILENAME] = requestFileName;
					break;
				}
			}

			// Headers must be set before sending, so the digest is computed here from the same
			// dictionary that becomes the body.
			if ( body.Count > 0 )
			{
				SetHeaderDigest( body );
				m_webRequest.uploadHandler = new UploadHandlerRaw( DictionaryToByteArray( body ) );
			}
		}

		/// <summary>
		/// 送信前処理
		/// </summary>
		/// <param name="uploadData">アップロード時格納データ</param>
		/// <param name="accessFileFriendCode">アクセスするファイルの所有フレンドコード</param>
		private void SendPreProcessing( byte[] uploadData, string accessFileFriendCode )
		{
			SetBodyData( uploadData, accessFileFriendCode );
			// Busy is set only after the body is built; result and timeout flags are cleared so
			// values from the previous call are not read as this one's.
			processState = ProcessState.Busy;
			processResult = ProcessResult.None;
			isTimeOut = false;
		}
		#endregion

		#region Response Create
		/// <summary>
		/// 送信後処理
		/// </summary>
		private void SendPostProcess()
		{
			// タイムアウトしていたら失敗エラーにする
			if ( isTimeOut )
			{
				// A timeout ends the request without touching any result properties.
				processType = ProcessType.None;
				processState = ProcessState.Wait;
				processResult = ProcessResult.Failed;
				errorMessage = "Connection Timeout...";

				return;
			}
			
			// レスポンスコードが200以外か、通信エラーがあるなら失敗エラーにする
			if ( m_webRequest.isError || m_webRequest.responseCode != 200 )
			{
				// HTTP errors skip body parsing, so all result properties keep their previous
				// values.
				processType = ProcessType.None;
				processState = ProcessState.Wait;
				processResult = ProcessResult.Failed;
				errorMessage = CombineString( 512, "Code: ", m_webRequest.responseCode.ToString(), " Failed: ", m_webRequest.responseCode.ToString() );

				return;
			}
			
			// Replies use the same length-prefixed dictionary format as requests; a malformed body
			// decodes to null.
			var result = ByteArrayToDictionary( m_webRequest.downloadHandler.data );

			// 応答データが解析できないなら失敗エラーにする
			if ( result == null || !result.ContainsKey( RESPONSE_BODY_RESULT ) )
			{
				processType = ProcessType.None;
				processState = ProcessState.Wait;
				processResult = ProcessResult.Failed;
				errorMessage = RESULT_INVALID_DATA;

				return;
			}

			var resultCode = result[RESPONSE_BODY_RESULT];

			/* これらは正常にはいる */
			var isResultOk = resultCode == RESULT_OK;
			// USER_EXISTS and USER_NOT_EXIST are treated as Success with an empty errorMessage,
			// the same as OK.
			var isResultExists = resultCode == RESULT_USER_EXISTS;
			var isResultNotExist = resultCode == RESULT_USER_NOT_EXIST;

			/* 正常終了してます */
			if ( isResultOk || isResultExists || isResultNotExist )
			{
				processResult = ProcessResult.Success;
				errorMessage = string.Empty;
			}
			/* 何らかのエラー */
			else
			{
				processResult = ProcessResult.Failed;
				errorMessage = resultCode;
			}

			/* 通信種類に応じて受信データ設定 */
			switch ( processType )
			{
				// Fields are copied even after a failure result code, but only for keys present in
				// the reply; missing keys leave previous values.
				case ProcessType.Register:
				{
					if ( result.ContainsKey( RESPONSE_BODY_FRIENDCODE ) )
					{
						friendCode = result[RESPONSE_BODY_FRIENDCODE];
					}
					
					break;
				}
				case ProcessType.GetNonce:
				{
					if ( result.ContainsKey( RESPONSE_BODY_NONCE ) )
					{
						nonce = result[RESPONSE_BODY_NONCE];
					}
					
					break;
				}
				case ProcessType.Login:
				{
					if ( result.ContainsKey( RESPONSE_BODY_TOKEN ) )
					{
						loginToken = result[RESPONSE_BODY_TOKEN];
					}
					
					break;
				}
				case ProcessType.CommonUpload:
				case ProcessType.PersonalUpload:
				{
					if ( result.ContainsKey( RESPONSE_BODY_CONTENTCODE ) )
					{
						contentCode = result[RESPONSE_BODY_CONTENTCODE];
					}
					
					break;
				}
				case ProcessType.CommonDownload:
				case ProcessType.PersonaDownload:
				{
					if ( result.ContainsKey( RESPONSE_BODY_DATA ) )
					{
						downloadData = StringToByteArray( result[RESPONSE_BODY_DATA] );
					}
					
					break;
				}
				case ProcessType.CommonDelete:
				case ProcessType.PersonaDelete:
				{
					break;
				}
				case ProcessType.CommonGetProperties:
				case ProcessType.PersonaGetProperties:
				{
					if ( result.ContainsKey( RESPONSE_BODY_CONTENTCODE ) )
					{
						m_contentCode = result[RESPONSE_BODY_CONTENTCODE];
					}
					
					if ( result.ContainsKey( RESPONSE_BODY_FILESIZE ) )
					{
						var str = result[RESPONSE_BODY_FILESIZE];

						// File-Size arrives as raw bytes, and the first four are read as an int in
						// the platform's byte order; fewer than four chars leave serverFileSize
						// unchanged.
						if ( str.Length >= 4 )
						{
							serverFileSize = System.BitConverter.ToInt32( StringToByteArray( str ), 0 );
						}
					}
					
					if ( result.ContainsKey( RESPONSE_BODY_DOWNLOADCOUNT ) )
					{
						var str = result[RESPONSE_BODY_DOWNLOADCOUNT];

						if ( str.Length >= 4 )
						{
							serverFileDownloadCount = System.BitConverter.ToInt32( StringToByteArray( str ), 0 );
						}
					}
					break;
				}
			}

			// Success and server-reported failures both end here, and processType keeps this
			// request's type, unlike the early exits.
			processState = ProcessState.Wait;
		}
		#endregion

		#region Utility

		/// <summary>
		/// ユニークID生成
		/// </summary>
		/// <returns>ユニークID</returns>
		private string GetUniqueID()
		{
			// Produces a new 36-char hyphenated GUID on each call, so Register and Login never
			// reuse a request code.
			return Guid.NewGuid().ToString();
		}

		/// <summary>
		/// ダイジェスト生成
		/// </summary>
		/// <param name="str">対象文字列</param>
		/// <returns>ダイジェスト文字列</returns>
		private string CreateDigest( string str )
		{
			var md5 = new MD5CryptoServiceProvider();
			// secretKey is appended to the input before hashing, and the 16-byte MD5 hash is
			// returned as 32 lowercase hex digits without dashes.
			var hash = md5.ComputeHash( StringToByteArray( CombineString( 128, str, secretKey ) ) );
			md5.Clear();

			return BitConverter.ToString( hash ).ToLower().Replace( "-", string.Empty );
		}

		#endregion

		#region Field

		private ProcessType m_processType;
		private ProcessState m_processState;
		private ProcessResult m_processResult;
		private bool m_isTimeOut;
		private byte[] m_downloadData;
		private int m_serverFileSize;
		private int m_serverFileDownloadCount;
		private UnityWebRequest m_webRequest;
		/// <summary>
		/// Starts at the 30-second default and can be changed through timeOutCount between or
		/// during requests.
		/// </summary>
		private float m_timeOutCount = DEFAULT_TIME_OUT_COUNT;
		private string m_errorMessage = string.Empty;
		private string m_requestFileName = string.Empty;
		private string m_contentCode = string.Empty;
		private string m_friendCode = string.Empty;
		private string m_loginToken = string.Empty;
		private string m_nonce = string.Empty;

		#endregion
	}
}
