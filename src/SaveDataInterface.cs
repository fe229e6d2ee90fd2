/*
 * Saves, loads and deletes numbered game slots, one quick-save slot and a separate system config
 * file, and reports progress through shared process state. The outer class's public members
 * forward to one BaseInterface instance, here a SteamInterface. Its base classes supply
 * slot-number checks, MD5-hashed slot names and the busy/result bookkeeping. Each stored slot is a
 * 1296-byte SaveDataListParameter header followed by the caller's bytes, and loads hand back only
 * the part after the header. Save, Load, Delete and header reads refuse to start while Busy and
 * return to Wait with a processResult; the stream path finishes in async callbacks, so callers
 * poll state and call Run afterwards.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ゲームデータ保存・読込を行うインターフェイス
	/// </summary>
	public class SaveDataInterface
	{
		#region Enums

		/// <summary>
		/// 実行結果メッセージ種別
		/// </summary>
		public enum ProcessMessage
		{
			None,					//!< 設定されていません
			SaveSuccess,			//!< セーブ成功
			LoadSuccess,			//!< ロード成功
			DeleteSuccess,			//!< 削除成功
			Cancel,					//!< 処理がキャンセルされました
			SaveErrorNoSpace,		//!< セーブ容量が足りない場合の命令失敗です
			SaveErrorNotMounted,	//!< マウントに失敗した場合の命令失敗です
			SaveErrorGenericError,	//!< 一般的な記録エラーです。
			LoadErrorCorrupted,		//!< データは記録されているが破損
			LoadErrorNoData,		//!< データなし
			LoadErrorGenericError,	//!< 一般的な読み込みエラー
			DeleteErrorNoData,		//!< 削除するデータがない。
			SaveErrorCorrupted,		//!< データが破損(書込みとかで) 
		}

		/// <summary>
		/// 実行結果種別
		/// </summary>
		public enum ProcessResult
		{
			None,		//!< 設定されていません
			Success,	//!< 成功
			Error,		//!< 失敗
		}

		/// <summary>
		/// 処理状態種別
		/// </summary>
		public enum ProcessState
		{
			/// <summary>
			/// Busy makes Save, Load, Delete and GetHeaderData return false before they touch any
			/// file, until the state goes back to Wait.
			/// </summary>
			Wait, //!< 待ち状態
			Busy, //!< 実行中
		}

		/// <summary>
		/// 実行処理種別
		/// </summary>
		public enum ProcessType
		{
			None,			//!< 設定されていません
			NormalSave,		//!< 通常セーブ保存
			NormalLoad,		//!< 通常セーブ読込
			NormalDelete,	//!< 通常セーブ削除
			QuickSave,		//!< クイックセーブ保存
			QuickLoad,		//!< クイックセーブ読込
			QuickDelete,	//!< クイックセーブ削除
		}

		/// <summary>
		/// ディレクトリ存在種別取得戻り値列挙
		/// </summary>
		public enum DirectoryState
		{
			/// <summary>
			/// Error is returned for a slot number that CheckSlotNumber rejects; otherwise the
			/// existence checks give only Exists or NotExists.
			/// </summary>
			Exists = 0,
			NotExists,
			Error,
		}

		#endregion		// Enums

		#region Class

		/// <summary>
		/// セーブダイアログ用 リストパラメータ
		/// </summary>
		public class SaveDataListParameter
		{
			/// <summary>
			/// Header size in bytes, written in front of every slot's data: 8 for the save time, 8
			/// for userParam, then 128, 128 and 1024 string bytes, 1296 in all. Readers skip
			/// exactly this many bytes to reach the body, so changing any length makes existing
			/// files parse wrong.
			/// </summary>
			public const int WRITE_SIZE =
				sizeof(long) +				// セーブデータ保存時間
				sizeof(long) +				// UserParam
				LIST_PARAMETER_TITLE_LENGTH +		// Title文字列
				LIST_PARAMETER_SUBTITLE_LENGTH +		// SubTitle文字列
				LIST_PARAMETER_DETAIL_LENGTH;		// Detail文字列

			// 固定値
			static readonly DateTime UNIX_EPOCH = new DateTime( 1970, 1, 1, 0, 0, 0, 0 );

			/// <summary>
			/// セーブデータ保存日時
			/// </summary>
			public DateTime saveDate { get; set; }

			/// <summary>
			/// スロット番号
			/// </summary>
			public int slotNumber { get { return (int) userParam; } }

			/// <summary>
			/// ユーザーパラメーター
			/// </summary>
			public long userParam { get; set; }

			/// <summary>
			/// セーブデータのタイトル
			/// </summary>
			public string titleStr {
				// Decodes the whole fixed buffer, so a short title comes back with its trailing
				// zero bytes as NUL characters; ToByteArray relies on this to get enough bytes to
				// copy. Reading before any set throws, since the buffer starts null.
				get { return Encoding.UTF8.GetString( m_titleStr ); }
				// Encodes the value as UTF-8 into the fixed buffer through StringToByte, cut at
				// LIST_PARAMETER_TITLE_LENGTH bytes.
				set { StringToByte( ref m_titleStr, ref value, LIST_PARAMETER_TITLE_LENGTH ); } }
			[MarshalAs( UnmanagedType.BStr )]
			private byte[] m_titleStr = null;

			/// <summary>
			/// セーブデータのサブタイトル
			/// </summary>
			public string subTitleStr {
				get { return Encoding.UTF8.GetString( m_subTitleStr ); }
				// Same fixed-buffer rule as the title, with LIST_PARAMETER_SUBTITLE_LENGTH bytes.
				set { StringToByte( ref m_subTitleStr, ref value, LIST_PARAMETER_SUBTITLE_LENGTH ); } }
			[MarshalAs( UnmanagedType.BStr )]
			private byte[] m_subTitleStr = null;

			/// <summary>
			/// セーブデータの詳細
			/// </summary>
			public string detailStr {
				get { return Encoding.UTF8.GetString( m_detailStr ); }
				// Same fixed-buffer rule as the title, with LIST_PARAMETER_DETAIL_LENGTH bytes.
				set { StringToByte( ref m_detailStr, ref value, LIST_PARAMETER_DETAIL_LENGTH ); } }
			[MarshalAs( UnmanagedType.BStr )]
			private byte[] m_detailStr = null;

			/// <summary>
			/// Adds a count of seconds to UNIX_EPOCH and gives a DateTime of unspecified kind;
			/// SetFromByteArray treats it as UTC. Example: 86400 gives UNIX_EPOCH plus one day.
			/// </summary>
			public static DateTime ConvertSecondValueToDateTime( long time )
			{
				return UNIX_EPOCH.AddSeconds( time );
			}

			/// <summary>
			/// Allocates the fixed buffer on first use, then copies the value's UTF-8 bytes into
			/// its start, at most length bytes, so a longer value is cut at that byte count. Bytes
			/// past a shorter value are left as the buffer held them.
			/// </summary>
			private static void StringToByte( ref byte[] bytes , ref string str , int length )
			{
				if( bytes == null ) { bytes = new byte[length]; }

				byte[] buff = Encoding.UTF8.GetBytes( str );
				if( buff.Length > length ) { Array.Copy( buff , 0 , bytes , 0 , length ); }
				else { buff.CopyTo( bytes , 0 ); }
			}

			/// <summary>
			/// Packs the header as saveDate, userParam, title, subtitle and detail at offsets 0, 8,
			/// 16, 144 and 272, the same offsets SetFromByteArray reads. All three strings must
			/// have been set first, because their getters decode the backing buffers.
			/// </summary>
			public byte[] ToByteArray()
			{
				int offset = 0;

				var bytes = new byte[WRITE_SIZE];

				// String型のBoolは、最初の4bytesを文字列の長さとして読み込んでしまうので、文字列の場合は必ず先頭に長さデータが入るように、並び順に注意してください。

				// セーブデータ保存時間
				var time = ( saveDate.ToUniversalTime() - UNIX_EPOCH ).TotalSeconds;
				// The time is stored as whole UTC seconds since UNIX_EPOCH; the cast drops the
				// fraction, so 12.9 seconds is saved as 12. BitConverter writes in the machine's
				// byte order.
				Array.Copy( BitConverter.GetBytes( ( long )time ) , 0 , bytes , offset , sizeof( long ) ); offset += sizeof( long );
				// UserParam
				Array.Copy( BitConverter.GetBytes( userParam ) , 0 , bytes , offset , sizeof( long ) ); offset += sizeof( long );
				// Title文字列
				Array.Copy( Encoding.UTF8.GetBytes( titleStr ) , 0 , bytes , offset , LIST_PARAMETER_TITLE_LENGTH ); offset += LIST_PARAMETER_TITLE_LENGTH;
				// SubTitle文字列
				Array.Copy( Encoding.UTF8.GetBytes( subTitleStr ) , 0 , bytes , offset , LIST_PARAMETER_SUBTITLE_LENGTH ); offset += LIST_PARAMETER_SUBTITLE_LENGTH;
				// Detail文字列
				Array.Copy( Encoding.UTF8.GetBytes( detailStr ) , 0 , bytes , offset , LIST_PARAMETER_DETAIL_LENGTH );

				return bytes;
			}

			/// <summary>
			/// Reads the layout ToByteArray writes; bytes must hold at least WRITE_SIZE bytes. Each
			/// string field is decoded over its full length, so padding zeros come back as NUL
			/// characters and the setters store them again.
			/// </summary>
			public void SetFromByteArray( ref byte[] bytes )
			{
				int offset = 0;

				// セーブデータ保存時間
				saveDate = ConvertSecondValueToDateTime( BitConverter.ToInt64( bytes , offset ) ).ToLocalTime();
				// The stored seconds are UTC, so ToLocalTime treats the unspecified-kind value as
				// UTC and gives local time for display and for the newest-first sorts.
				offset += sizeof( long );

				// UserParam
				userParam = BitConverter.ToInt64( bytes , offset ); offset += sizeof( long );
				// Title文字列
				titleStr = Encoding.UTF8.GetString( bytes , offset , LIST_PARAMETER_TITLE_LENGTH );
				offset += LIST_PARAMETER_TITLE_LENGTH;
				// SubTitle文字列
				subTitleStr = Encoding.UTF8.GetString( bytes , offset , LIST_PARAMETER_SUBTITLE_LENGTH );
				offset += LIST_PARAMETER_SUBTITLE_LENGTH;
				// Detail文字列
				detailStr = Encoding.UTF8.GetString( bytes , offset , LIST_PARAMETER_DETAIL_LENGTH );
			}
		}

		/// <summary>
		/// 基底クラス
		/// </summary>
		private abstract class BaseInterface
		{
			#region Constants

			/// <summary>
			/// The slot number is formatted with at least two digits, so 3 gives "DATANUMBER03" and
			/// 9999 gives "DATANUMBER9999", before GetHashString turns the name into the directory
			/// name.
			/// </summary>
			protected const string DIR_NAME_TEMPLATE				= "DATANUMBER{0,2:00}";
			/// <summary>
			/// Same two-digit rule for the file name: 5 gives "SAVEDATA05" before hashing.
			/// </summary>
			protected const string FILE_NAME_TEMPLATE				= "SAVEDATA{0,2:00}";
			protected const string QUICK_SAVE_FILE_NAME				= "QUICKSAVE";

			protected const string ICON_FILE_PATH					= "Media/StreamingAssets/x86_64/SaveIcon.png";
			/// <summary>
			/// configSaveFilePath ends with this name, and the config methods cut it out of that
			/// path to get the folder.
			/// </summary>
			protected const string CONFIG_SAVE_FILE_NAME			= "CONFIG.dat";

			#endregion		// Constants

			#region Methodss

			/// <summary>
			/// Joins the parts in order with no separator; bufferSize is only the StringBuilder's
			/// starting capacity, so longer results still work.
			/// </summary>
			protected static string CombineString( int bufferSize , params string[] strs )
			{
				var buf = new StringBuilder( bufferSize );
				for( var i = 0 ; i < strs.Length ; i++ )
				{
					buf.Append( strs[i] );
				}
				return buf.ToString();
			}

			/// <summary>
			/// Returns the MD5 digest of the UTF-8 bytes as 32 lowercase hex characters, with the
			/// dashes from BitConverter.ToString removed. Directory and file names on disk use this
			/// rather than the readable names.
			/// </summary>
			protected static string GetHashString( string str )
			{
				var md5 = new MD5CryptoServiceProvider();

				var data = md5.ComputeHash( Encoding.UTF8.GetBytes( str ) );

				md5.Clear();

				return BitConverter.ToString( data ).ToLower().Replace( "-" , string.Empty );
			}

			/// <summary>
			/// On the Windows editor and player every '/' becomes '\'; other platforms get the path
			/// back unchanged. Paths joined with GetFilePathDelimiter pass through this before file
			/// system calls.
			/// </summary>
			protected static string ReplaceFilePathDelimiter( string path )
			{
				switch( Application.platform )
				{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.WindowsPlayer: { return path.Replace( "/" , @"\" ); }
				default:
				{ return path; }
				}
			}

			/// <summary>
			/// Gives the same separator ReplaceFilePathDelimiter produces, so joined paths use one
			/// style per platform.
			/// </summary>
			protected static string GetFilePathDelimiter()
			{
				switch( Application.platform )
				{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.WindowsPlayer: { return @"\"; }
				default:
				{ return "/"; }
				}
			}

			/// <summary>
			/// Accepts normal slots 1 to 100 (below SAVE_DATA_MAX, 101), the quick slot 0 and the
			/// system slot 9999 by returning the number itself. Anything else gives int.MinValue,
			/// which callers test with != int.MinValue or &lt; 0; both 101 and -1 give
			/// int.MinValue.
			/// </summary>
			protected static int CheckSlotNumber( int number )
			{
				var isNormalSave = ( 1 <= number ) && ( number < SAVE_DATA_MAX );
				var isQuickSave = number == QUICK_SAVE_DATA_NUMBER;
				var isSystemSave = number == SYSTEM_SAVE_DATA_NUMBER;
				if( isNormalSave || isQuickSave || isSystemSave ) { return number; }
				else { return int.MinValue; }
			}

			protected static bool IsValidSlotNumber( int number )
			{
				return CheckSlotNumber( number ) != int.MinValue;
			}

			/// <summary>
			/// Turns the header's stored ids into display text in place. m_scenarioProgress becomes
			/// the save title from MasterDataManager, and m_floorId becomes a floor or area name,
			/// so after this call both fields hold text in the given language.
			/// </summary>
			protected static void UpdateHeaderDataText( ref SaveDataManager.SaveDataHeader header , Language language )
			{
				// scenarioProgress更新
				var scenarioProgress = SingletonMonoBehaviour<MasterDataManager>.instance
					.GetSaveTitleText( header.m_scenarioProgress.ToInt() , language );

				// When the master data has no title for this progress value, the stored value is
				// kept as it was.
				if( scenarioProgress.IsNullOrEmpty() )
				{ scenarioProgress = header.m_scenarioProgress; }

				header.m_scenarioProgress = scenarioProgress;

				// floorId更新
				var floorName = string.Empty;
				// For this one id the area id, not the floor id, picks the displayed name.
				if( header.m_floorId == "mw_0001_01" )
				{
					// NOTE: mw_0001_01はiO時に生成された謎パラメーターだったので、遡って対応
					floorName = SingletonMonoBehaviour<MasterDataManager>.instance
						.GetAreaName( header.m_areaId , language );
				}
				else
				{
					// Other floor ids are mapped to a placement scene name, and that scene's
					// unique text name becomes the floor name.
					var placementSceneName = GameManager.GetPlacementSceneName( header.m_floorId );
					floorName = SingletonMonoBehaviour<MasterDataManager>.instance
						.GetUniqueTextName( placementSceneName , language , isUseLanguageFont : true );
				}

				header.m_floorId = floorName;
			}

			#endregion		// Methodss

			#region Properties
			
			/// <summary>
			/// 保存先ルートパス
			/// </summary>
			public string rootPath { get; protected set; }

			/// <summary>
			/// 実行処理種別
			/// </summary>
			public ProcessType processType { get; protected set; }

			/// <summary>
			/// 処理状態種別
			/// </summary>
			public ProcessState processState { get; protected set; }

			/// <summary>
			/// 処理結果種別
			/// </summary>
			public ProcessResult processResult { get; protected set; }

			/// <summary>
			/// 処理結果メッセージ
			/// </summary>
			public ProcessMessage processMessage { get; protected set; }
			/// <summary>
			/// Body bytes from the last Load, without the header; GetLoadedData hands out this
			/// array.
			/// </summary>
			protected byte[] loadData { get; set; }

			#endregion 		// Properties

			#region Properties:Overrides

			/// <summary>
			/// 処理の進捗度合いを返します。
			/// </summary>
			public virtual float nowProgress
			{
				// Returns 0 when no size is recorded. While Busy it returns bytes done over the
				// expected size, so 648 of 1296 gives 0.5. Otherwise it returns 1. ioDataSize
				// reads 0 unless processType names a normal or quick operation.
				get
				{
					if( ioDataSize == 0 ) { return 0.0f; }

					if( processState == ProcessState.Busy )
					{ return ( float )ioCompleteDataSize / ioDataSize; }
					else
					{ return 1.0f; }
				}
			}

			/// <summary>
			/// The base class reports neither running nor stopped; DotNetInterface compares the
			/// stream length with ioDataSize.
			/// </summary>
			public virtual bool isIoProcessRunning { get { return false; } }
			public virtual bool isIoProcessStopped { get { return false; } }

			/// <summary>
			/// 処理対象のファイルデータサイズ
			/// </summary>
			protected virtual int ioDataSize
			{
				// The stored size counts only while processType names a save, load or delete, so
				// it reads 0 once ResetState sets processType to None.
				get { return ( isProcessStateNormal || isProcessStateQuick ) ? m_ioDataSize : 0; }
				set { m_ioDataSize = value; }
			}
			private int m_ioDataSize = 0;


			/// <summary>
			/// 処理済みファイルデータサイズ
			/// </summary>
			protected virtual int ioCompleteDataSize { get { return 0; } }

			protected virtual bool isProcessStateNormal
			{
				get
				{
					return
						( processType == ProcessType.NormalSave ) ||
						( processType == ProcessType.NormalLoad ) ||
						( processType == ProcessType.NormalDelete );
				}
			}

			protected virtual bool isProcessStateQuick
			{
				get
				{
					return
						( processType == ProcessType.QuickSave ) ||
						( processType == ProcessType.QuickLoad ) ||
						( processType == ProcessType.QuickDelete );
				}
			}
			/// <summary>
			/// The config file sits in a fixed folder under the user's Documents, apart from the
			/// hashed save root; DoNotVerify returns the Documents path without checking that it
			/// exists.
			/// </summary>
			protected string configSaveFilePath
			{
				get { return System.Environment.GetFolderPath( Environment.SpecialFolder.MyDocuments , Environment.SpecialFolderOption.DoNotVerify ) + "/My Games/LOST SPHEAR/" + CONFIG_SAVE_FILE_NAME; }
			}

			protected virtual string iconPath { get { return string.Empty; } }

			#endregion		// Properties:Overrides

			#region Methods:Overrides

			/// <summary>
			/// Default setup and per-tick hooks do nothing, and StartProcess returns true.
			/// </summary>
			public virtual void Initialize() { }
			public virtual void Update() { }
			public virtual bool StartProcess() { return true; }
			public virtual void EndProcess() { }
			/// <summary>
			/// Slot 5 becomes "SAVEDATA05" and then its MD5 hex, so the stored name depends only on
			/// the slot number.
			/// </summary>
			protected virtual string GetFileName( int slotNumber )
			{
				var name = string.Format( FILE_NAME_TEMPLATE , slotNumber );
				return GetHashString( name );
			}

			protected virtual string GetDirectoryName( int slotNumber )
			{
				var name = string.Format( DIR_NAME_TEMPLATE , slotNumber );
				return GetHashString( name );
			}

			/// <summary>
			/// Returns to Wait and clears processType but keeps processResult and processMessage,
			/// so the outcome stays readable after the operation ends; the handlers set those after
			/// calling this.
			/// </summary>
			public virtual void ResetState()
			{
				processState = ProcessState.Wait;
				processType = ProcessType.None;
			}

			/// <summary>
			/// Marks Busy and clears the previous message and result, so a result of None while
			/// Busy means the operation has not reported yet.
			/// </summary>
			protected virtual void SetWorkingState()
			{
				processState = ProcessState.Busy;
				processMessage = ProcessMessage.None;
				processResult = ProcessResult.None;
			}

			public virtual DirectoryState Exists( int slotNumber )
			{
				if( !IsValidSlotNumber( slotNumber ) ) { return DirectoryState.Error; }
				return Exists( GetFileName( slotNumber ) );
			}

			/// <summary>
			/// Builds a default header: current local time, the slot number as userParam (read back
			/// as slotNumber), the hashed directory name as title, and empty subtitle and detail.
			/// </summary>
			public virtual bool Save( int slotNumber , ref byte[] data )
			{
				var param = new SaveDataListParameter();
				param.saveDate = DateTime.Now;
				param.userParam = slotNumber;
				param.titleStr = GetDirectoryName( slotNumber );
				param.subTitleStr = string.Empty;
				param.detailStr = string.Empty;
				return Save( slotNumber , ref data , ref param );
			}

			public virtual bool Save( int slotNumber , ref byte[] data , ref SaveDataListParameter slotParam )
			{
				if( !IsValidSlotNumber( slotNumber ) ) { return false; }

				processType = ProcessType.NormalSave;
				return Save( GetFileName( slotNumber ) , ref data , ref slotParam );
			}

			public virtual bool Load( int slotNumber )
			{
				if( !IsValidSlotNumber( slotNumber ) ) { return false; }

				processType = ProcessType.NormalLoad;
				return Load( GetFileName( slotNumber ) );
			}

			public virtual bool Delete( int slotNumber )
			{
				if( !IsValidSlotNumber( slotNumber ) ) { return false; }

				processType = ProcessType.NormalDelete;
				return Delete( GetFileName( slotNumber ) );
			}

			protected virtual bool GetListParameter( int slotNumber , out SaveDataListParameter param )
			{
				return GetListParameter( GetFileName( slotNumber ) , out param);
			}

			public virtual int GetSaveDataCount() { return 0; }

			/// <summary>
			/// Counts stored normal slots plus the quick slot, reads each one's header, and returns
			/// the slot number of the newest, or -1 when nothing is stored.
			/// </summary>
			public virtual int GetLastSaveSlotNumber()
			{
				int fileCount = GetSaveDataCount();
				if( QuickSaveExist() ) { fileCount++; }
				if( fileCount == 0 ) { return -1; }

				var lists = new SaveDataListParameter[fileCount];

				// i runs over 0 to 100, the quick slot and every normal slot, while fileCnt
				// advances only for slots that exist; the two counts must agree for fileCnt to
				// stay inside lists.
				for( int i = 0 , fileCnt = 0 ; i < SAVE_DATA_MAX ; i++ )
				{
					if( Exists( i ) != DirectoryState.Exists )
					{ continue; }

					// 取得失敗箇所は中途半端な値のまま比較に使われるけど、新設の挙動なのでok
					if( !GetListParameter( i , out lists[fileCnt] ) )
					{ }

					fileCnt++;
				}

				// The comparison is reversed, so lists[0] holds the latest saveDate.
				System.Array.Sort( lists , ( obj1 , obj2 ) =>
					{
						return obj2.saveDate.CompareTo( obj1.saveDate );
					} );

				return lists[0].slotNumber;
			}

			/// <summary>
			/// Hands out loadData itself, not a copy; the result is true when IsNullOrEmpty reports
			/// that it holds data.
			/// </summary>
			public virtual bool GetLoadedData( out byte[] data )
			{
				data = loadData;
				return !data.IsNullOrEmpty();
			}

			/// <summary>
			/// Base defaults report no stored data: an empty list, a blank header or parameter, and
			/// false.
			/// </summary>
			public virtual bool GetSaveDataList( out SaveDataListParameter[] lists )
			{
				lists = new SaveDataListParameter[0];
				return false;
			}

			public virtual bool GetHeaderData( int slotNumber , out SaveDataManager.SaveDataHeader header )
			{
				header = new SaveDataManager.SaveDataHeader();
				return false;
			}

			protected virtual bool GetListParameter( string filePath , out SaveDataListParameter param )
			{
				param = new SaveDataListParameter();
				return false;
			}

			/// <summary>
			/// Uses slot 0 with the same default header as Save, then goes through Save(int, ...).
			/// </summary>
			public virtual bool QuickSave( ref byte[] data )
			{
				var param = new SaveDataListParameter();
				param.saveDate = DateTime.Now;
				param.userParam = QUICK_SAVE_DATA_NUMBER;
				param.titleStr = GetDirectoryName( QUICK_SAVE_DATA_NUMBER );
				param.subTitleStr = string.Empty;
				param.detailStr = string.Empty;
				processType = ProcessType.QuickSave;
				return Save( QUICK_SAVE_DATA_NUMBER , ref data , ref param );
			}

			public virtual bool QuickLoad()
			{
				processType = ProcessType.QuickLoad;
				return Load( QUICK_SAVE_DATA_NUMBER );
			}

			public virtual bool QuickDelete()
			{
				processType = ProcessType.QuickDelete;
				return Delete( QUICK_SAVE_DATA_NUMBER );
			}

			public virtual bool QuickSaveExist()
			{
				return Exists( QUICK_SAVE_DATA_NUMBER ) == DirectoryState.Exists;
			}

			/// <summary>
			/// True only when a quick save exists and GetLastSaveSlotNumber reports slot 0 as the
			/// newest.
			/// </summary>
			public virtual bool QuickSaveThisNew()
			{
				if( !QuickSaveExist() ) { return false; }
				return GetLastSaveSlotNumber() == QUICK_SAVE_DATA_NUMBER;
			}

			/// <summary>
			/// Transfer data and system config are not handled at this level: the checks give false
			/// and the loads give null.
			/// </summary>
			public virtual bool IsExistTransferringData()
			{
				return false;
			}

			public virtual bool IsTransferringDataBroken()
			{
				return false;
			}

			public virtual byte[] LoadTransferringData()
			{
				return null;
			}

			public virtual bool IsTransferringDataGameClear()
			{
				return false;
			}
			
			public virtual bool SystemConfigSave( ref byte[] data )
			{
				return false;
			}

			public virtual byte[] SystemConfigLoad()
			{
				return null;
			}

			public virtual bool SystemConfigSaveExist()
			{
				return false;
			}

			/// <summary>
			/// Base existence check for a path reports NotExists; subclasses look at real files.
			/// </summary>
			public virtual DirectoryState Exists( string dirPath )
			{
				return DirectoryState.NotExists;
			}

			#endregion		// Methods:Overrides

			#region Methods:Protected
			
			/// <summary>
			/// These name-keyed operations do the work behind the slot-number overloads; the base
			/// versions do nothing and return false.
			/// </summary>
			protected virtual bool Save( string filePath , ref byte[] data , ref SaveDataListParameter slotParam )
			{ return false; }

			protected virtual bool Load( string filePath )
			{ return false; }

			protected virtual bool Delete( string filePath )
			{ return false; }

			#endregion 		// Methods:Protected
		}
		#endregion		// Class

		/// <summary>
		/// DotNET系汎用クラス
		/// </summary>
		private abstract class DotNetInterface : BaseInterface
		{
			#region Variable

			/// <summary>
			/// Stream of the pending async save or load; it stays open until ReleaseFileStream runs
			/// while the state is Wait.
			/// </summary>
			protected FileStream m_fileStream;

			protected DotNetInterface()
			{}

			#endregion		// Variable

			#region Properties:Overrides

			/// <summary>
			/// During a normal or quick operation with no stream open this is false. Otherwise it
			/// is true while the stream holds fewer bytes than ioDataSize. With processType None
			/// both sizes read 0, so it is false.
			/// </summary>
			public override bool isIoProcessRunning
			{
				get
				{
					if( isProcessStateNormal || isProcessStateQuick )
					{ if( m_fileStream == null ) { return false; } }

					return ioCompleteDataSize < ioDataSize;
				}
			}

			/// <summary>
			/// Mirror of isIoProcessRunning: true with no stream during a normal or quick
			/// operation, otherwise true when the stream length equals ioDataSize. With processType
			/// None both sizes are 0 and this is true.
			/// </summary>
			public override bool isIoProcessStopped
			{
				get
				{
					if( isProcessStateNormal || isProcessStateQuick )
					{ if( m_fileStream == null ) { return true; } }

					return ioCompleteDataSize == ioDataSize;
				}
			}

			/// <summary>
			/// 処理済みファイルデータサイズ
			/// </summary>
			protected override int ioCompleteDataSize
			{
				get
				{
					// Measures progress by the current stream length in bytes, without moving the
					// stream position.
					if( isProcessStateNormal || isProcessStateQuick )
					{
						return ( m_fileStream != null ) ? ( int )m_fileStream.Length : 0;
					}
					else
					{ return 0; }
				}
			}

			protected override string iconPath { get { return ReplaceFilePathDelimiter( BaseInterface.ICON_FILE_PATH ); } }

			#endregion		// Properties:Overrides

			#region Methods:Protected

			/// <summary>
			/// Full path of a slot's data file: rootPath, the hashed directory name, the hashed
			/// file name and ".dat", with separators fixed for the platform. The stream Save and
			/// Load build the same path from the same pieces.
			/// </summary>
			protected string GetSaveDataPath( int slotNumber )
			{
				var saveDirPath = CombineString( 512 ,
					rootPath , GetFilePathDelimiter() ,
					GetDirectoryName( slotNumber ) );

				var basePath = CombineString( 512 ,
					saveDirPath , GetFilePathDelimiter() ,
					GetFileName( slotNumber ) , ".dat" );

				return ReplaceFilePathDelimiter( basePath );
			}

			#endregion 		// Methods:Protected

			#region Methods:Overrides

			/// <summary>
			/// The save root is a folder named by the MD5 of "TEMP" under Unity's
			/// persistentDataPath, created if missing. Save, Load and Delete build paths from
			/// rootPath, so this must run first.
			/// </summary>
			public override void Initialize()
			{
				rootPath = CombineString( 256 ,
						Application.persistentDataPath , GetFilePathDelimiter() ,
						GetHashString( "TEMP" ) );

				if( !Directory.Exists( rootPath ) )
				{ Directory.CreateDirectory( rootPath ); }
			}

			/// <summary>
			/// Run calls this each tick; the stream is closed only once a callback has set the
			/// state back to Wait.
			/// </summary>
			public override void Update() { ReleaseFileStream(); }

			public override DirectoryState Exists( int slotNumber )
			{
				if( !IsValidSlotNumber( slotNumber ) ) { return DirectoryState.Error; }
				return Exists( GetSaveDataPath( slotNumber ) );
			}

			public override bool Save( int slotNumber , ref byte[] data )
			{
				var param = new SaveDataListParameter();
				param.saveDate = DateTime.Now;
				param.userParam = slotNumber;
				param.titleStr = GetDirectoryName( slotNumber );
				param.subTitleStr = string.Empty;
				param.detailStr = string.Empty;
				return Save( slotNumber , ref data , ref param );
			}

			/// <summary>
			/// Passes the directory and file names separately so the slot's directory can be
			/// created before the file is opened.
			/// </summary>
			public override bool Save( int slotNumber , ref byte[] data , ref SaveDataListParameter slotParam )
			{
				if( !IsValidSlotNumber( slotNumber ) ) { return false; }

				processType = ProcessType.NormalSave;
				return Save( GetDirectoryName( slotNumber ) , GetFileName( slotNumber ) , ref data , ref slotParam );
			}

			public override bool Load( int slotNumber )
			{
				if( !IsValidSlotNumber( slotNumber ) ) { return false; }

				processType = ProcessType.NormalLoad;
				return Load( GetDirectoryName( slotNumber ) , GetFileName( slotNumber ) );
			}

			public override bool Delete( int slotNumber )
			{
				if( !IsValidSlotNumber( slotNumber ) ) { return false; }

				processType = ProcessType.NormalDelete;
				// Passes the directory name, so the whole slot directory is removed, not only the
				// .dat file.
				return Delete( GetDirectoryName( slotNumber ) );
			}

			protected override bool GetListParameter( int slotNumber , out SaveDataListParameter param )
			{
				return GetListParameter( GetSaveDataPath( slotNumber ) , out param );
			}

			/// <summary>
			/// Counts only normal slots 1 to 100 whose data file exists; the quick slot is not
			/// counted.
			/// </summary>
			public override int GetSaveDataCount()
			{
				var fullPath = ReplaceFilePathDelimiter( rootPath );
				if( !Directory.Exists( fullPath ) ) { return 0; }

				var count = 0;
				for( int i = 1 ; i <= NORMAL_SAVE_DATA_COUNT ; i++ ) { if( Exists( i ) == DirectoryState.Exists ) { count++; } }

				return count;
			}

			/// <summary>
			/// Reads the header of the file found in each save directory except the quick slot's,
			/// newest first. A header that fails to read stays a fresh SaveDataListParameter with
			/// DateTime.MinValue, so it sorts to the end.
			/// </summary>
			public override bool GetSaveDataList( out SaveDataListParameter[] lists )
			{
				string[] pathList = GetDataFilePathList();
				int cnt = pathList.Length;
				if( cnt == 0 )
				{
					lists = new SaveDataListParameter[0];
					return false;
				}

				lists = new SaveDataListParameter[cnt];
				for( int i = 0 ; i < cnt ; i++ )
				{
					if( !GetListParameter( pathList[i] , out lists[i] ) )
					{ }
				}

				System.Array.Sort( lists , ( obj1 , obj2 ) =>
					{
						return obj2.saveDate.CompareTo( obj1.saveDate );
					} );

				return true;
			}

			/// <summary>
			/// Reads a slot's header data from the file body after the list header and turns it
			/// into display text. Returns false while Busy, or when the file is missing, with
			/// LoadErrorNoData in that case.
			/// </summary>
			public override bool GetHeaderData( int slotNumber , out SaveDataManager.SaveDataHeader header )
			{
				header = new SaveDataManager.SaveDataHeader();
				if( processState == ProcessState.Busy ) { return false; }

				var filePath = GetSaveDataPath( slotNumber );

				SetWorkingState();
				var fileInfo = new FileInfo( filePath );
				if( !fileInfo.Exists )
				{
					ResetState();
					processResult = ProcessResult.Error;
					processMessage = ProcessMessage.LoadErrorNoData;
					return false;
				}

				// bodySize is the file length minus 1296; a file shorter than WRITE_SIZE makes it
				// negative, so allocating buff throws and the finally block still sets the state
				// back to Wait.
				var size = ( int )fileInfo.Length;
				var param = new SaveDataListParameter();
				var headerSize = SaveDataListParameter.WRITE_SIZE;
				var bodySize = size - headerSize;
				// The stream is closed and the state is set back to Wait even if anything below
				// throws.
				FileStream fileStream = null;
				try
				{
					fileStream = new FileStream( filePath , FileMode.Open , FileAccess.Read , FileShare.Read , size , true );
					var buff = new byte[bodySize];

					// ヘッダーをスルーして読込む
					fileStream.Seek( headerSize , SeekOrigin.Begin );
					fileStream.Read( buff , 0 , bodySize );
					fileStream.Close();

					var language = Language.Invalid;
					// LoadHeader parses the body and reports its language, which picks the text
					// used by UpdateHeaderDataText.
					header = SingletonMonoBehaviour<SaveDataManager>.instance.LoadHeader( ref buff , out language );
					UpdateHeaderDataText( ref header , language );
				}
				finally
				{
					if( fileStream != null ) { fileStream.Close(); }
					processState = ProcessState.Wait;
				}
				return true;
			}
			
			/// <summary>
			/// Reads only the first WRITE_SIZE bytes of the file into a SaveDataListParameter; a
			/// missing file gives false with a fresh parameter.
			/// </summary>
			protected override bool GetListParameter( string filePath , out SaveDataListParameter param )
			{
				param = new SaveDataListParameter();
				if( Exists( filePath ) != DirectoryState.Exists )
				{ return false; }

				filePath = ReplaceFilePathDelimiter( filePath );

				var size = SaveDataListParameter.WRITE_SIZE;
				var fileStream = new FileStream( filePath , FileMode.Open , FileAccess.Read , FileShare.Read , size , true );
				var buff = new byte[size];
				// The header is read before the stream is closed and parsed.
				fileStream.Read( buff , 0 , size );

				fileStream.Close();

				param.SetFromByteArray( ref buff );

				return true;
			}

			#endregion		// Methods:Overrides

			#region Methods:Virtual

			/// <summary>
			/// For the stream-based classes this looks for a file, so a directory path reports
			/// NotExists.
			/// </summary>
			public override DirectoryState Exists( string filePath )
			{
				if( File.Exists( ReplaceFilePathDelimiter( filePath ) ) ) { return DirectoryState.Exists; }
				return DirectoryState.NotExists;
			}

			/// <summary>
			/// Takes the hashed directory name, not a file path, and deletes that directory with
			/// everything in it. It runs synchronously, so Busy lasts only during the call. A
			/// missing directory sets DeleteErrorNoData.
			/// </summary>
			protected override bool Delete( string dataDirName )
			{
				if( processState == ProcessState.Busy ) { return false; }

				SetWorkingState();
				string fullPath = CombineString( 256 , rootPath , GetFilePathDelimiter() , dataDirName );
				if( Directory.Exists( fullPath ) )
				{
					Directory.Delete( fullPath , true );

					ResetState();
					processResult = ProcessResult.Success;

					return true;
				}

				ResetState();
				processResult = ProcessResult.Error;
				processMessage = ProcessMessage.DeleteErrorNoData;

				return false;
			}

			/// <summary>
			/// Directory and file checks, with separators fixed for the platform before the lookup.
			/// </summary>
			public virtual DirectoryState DirExists( string dirPath )
			{
				if( Directory.Exists( ReplaceFilePathDelimiter( dirPath ) ) ) { return DirectoryState.Exists; }
				return DirectoryState.NotExists;
			}

			public virtual DirectoryState FileExists( string filePath )
			{
				if( File.Exists( ReplaceFilePathDelimiter( filePath ) ) ) { return DirectoryState.Exists; }
				return DirectoryState.NotExists;
			}

			/// <summary>
			/// Starts an asynchronous save and returns true at once; the outcome arrives later
			/// through SaveCallback. FileMode.Create replaces any earlier file for the slot.
			/// </summary>
			protected virtual bool Save( string dirName , string fileName ,
				ref byte[] data , ref SaveDataListParameter slotParam )
			{
				if( processState == ProcessState.Busy ) { return false; }

				SetWorkingState();
				string dirPath = CombineString( 256 , rootPath , GetFilePathDelimiter() , dirName );
				string filePath = CombineString( 256 , dirPath , GetFilePathDelimiter() , fileName , ".dat" );
				filePath = ReplaceFilePathDelimiter( filePath );

				// 保存対象ディレクトリがなければ作成
				if( Exists( dirPath ) == DirectoryState.NotExists )
				{
					Directory.CreateDirectory( dirPath );
				}

				// Expected final length, header plus body: a 500-byte body gives 1796, which
				// SaveCallback compares with the stream length.
				ioDataSize = SaveDataListParameter.WRITE_SIZE + data.Length;

				m_fileStream = new FileStream( filePath , FileMode.Create , FileAccess.ReadWrite , FileShare.ReadWrite , data.Length , true );
				// The header write is queued before the body write on the same stream, so the
				// header lands at offset 0; only the body write reports completion through
				// SaveCallback.
				m_fileStream.BeginWrite( slotParam.ToByteArray() , 0 , SaveDataListParameter.WRITE_SIZE , null , m_fileStream );
				m_fileStream.BeginWrite( data , 0 , data.Length , SaveCallback , m_fileStream );

				return true;
			}

			/// <summary>
			/// Starts an asynchronous read of everything after the header into loadData and returns
			/// true at once; LoadCallback reports the outcome. A missing file fails at once with
			/// LoadErrorNoData.
			/// </summary>
			protected virtual bool Load( string dirName , string fileName )
			{
				if( processState == ProcessState.Busy ) { return false; }

				SetWorkingState();
				string dirPath = CombineString( 256 , rootPath , GetFilePathDelimiter() , dirName );
				string filePath = CombineString( 256 , dirPath , GetFilePathDelimiter() , fileName , ".dat" );
				filePath = ReplaceFilePathDelimiter( filePath );

				// 指定ディレクトリ、もしくはファイルが無ければエラー
				var fileInfo = new FileInfo( filePath );

				if( !fileInfo.Exists )
				{
					ResetState();
					processResult = ProcessResult.Error;
					processMessage = ProcessMessage.LoadErrorNoData;
					return false;
				}

				int headerSize = SaveDataListParameter.WRITE_SIZE;

				var fileSize = ( int )fileInfo.Length;
				// ioDataSize is the whole file length, header included, which LoadCallback checks
				// against the stream length.
				ioDataSize = fileSize;

				fileSize = ( int )fileInfo.Length;
				m_fileStream = new FileStream( filePath , FileMode.Open , FileAccess.Read , FileShare.Read , fileSize , true );
				// loadData holds the body only: a 1796-byte file gives 500 bytes.
				loadData = new byte[fileSize - headerSize];

				// SaveDataHeaderを飛ばして開く
				m_fileStream.Seek( headerSize , SeekOrigin.Begin );
				m_fileStream.BeginRead( loadData , 0 , ( fileSize - headerSize ) , LoadCallback , m_fileStream );

				return true;
			}

			/// <summary>
			/// Lists every directory under the root at any depth and drops the quick slot's hashed
			/// directory, so only normal slots remain.
			/// </summary>
			protected virtual string[] GetDataDirectoryList()
			{
				List<string> list = new List<string>( Directory.GetDirectories( ReplaceFilePathDelimiter( rootPath ) , "*" , SearchOption.AllDirectories ) );
				// Save datanumber 0 is quick save slot number (not—normal save slot number)
				list.Remove( CombineString( 256 , ReplaceFilePathDelimiter( rootPath ) , GetFilePathDelimiter() , GetDirectoryName( QUICK_SAVE_DATA_NUMBER ) ) );
				return list.ToArray();

			}

			/// <summary>
			/// Gives one path per save directory; when Directory.GetFiles reports several files
			/// there, the last one is kept.
			/// </summary>
			protected virtual string[] GetDataFilePathList()
			{
				string[] dirPathList = GetDataDirectoryList();
				string[] paths = new string[dirPathList.Length];
				for( int i = 0 ; i < dirPathList.Length ; i++ )
				{
					var filePathList = Directory.GetFiles( ReplaceFilePathDelimiter( dirPathList[i] ) );
					for( int j = 0 ; j < filePathList.Length ; j++ )
					{
						paths[i] = ReplaceFilePathDelimiter( filePathList[j] );
					}
				}
				return paths;
			}

			/// <summary>
			/// Runs when the body write finishes. The result is Success unless the stream length
			/// differs from ioDataSize, which gives SaveErrorNoSpace, or the result is not
			/// completed, which gives SaveErrorGenericError. ResetState then returns to Wait so
			/// ReleaseFileStream can close the stream.
			/// </summary>
			protected virtual void SaveCallback( IAsyncResult result )
			{
				var fStream = ( FileStream )result.AsyncState;

				if( result.IsCompleted )
				{
					processResult = ProcessResult.Success;

					if( ioDataSize != fStream.Length )
					{
						processMessage = ProcessMessage.SaveErrorNoSpace;
						processResult = ProcessResult.Error;
					}
				}
				else
				{
					processMessage = ProcessMessage.SaveErrorGenericError;
					processResult = ProcessResult.Error;
				}

				ResetState();
			}

			/// <summary>
			/// Same pattern as SaveCallback: LoadErrorCorrupted when the stream length no longer
			/// equals the size recorded when the load started.
			/// </summary>
			protected virtual void LoadCallback( IAsyncResult result )
			{
				var fStream = ( FileStream )result.AsyncState;

				if( result.IsCompleted )
				{
					processResult = ProcessResult.Success;

					if( ioDataSize != fStream.Length )
					{
						processMessage = ProcessMessage.LoadErrorCorrupted;
						processResult = ProcessResult.Error;
					}
				}
				else
				{
					processMessage = ProcessMessage.LoadErrorGenericError;
					processResult = ProcessResult.Error;
				}

				ResetState();
			}

			/// <summary>
			/// Does nothing while Busy so a pending callback keeps its stream; afterwards the
			/// stream is closed, disposed and cleared.
			/// </summary>
			protected virtual void ReleaseFileStream()
			{
				if( processState == ProcessState.Busy ) { return; }

				if( m_fileStream != null )
				{
					m_fileStream.Close();
					m_fileStream.Dispose();
					m_fileStream = null;
				}
			}

			/// <summary>
			/// Writes the whole config array to the fixed Documents file synchronously, creating
			/// its folder first; the folder is found by cutting the file name out of the path. Any
			/// exception while writing gives false.
			/// </summary>
			public override bool SystemConfigSave( ref byte[] data )
			{
				string systemSaveDirPath = configSaveFilePath.Replace( CONFIG_SAVE_FILE_NAME , string.Empty );

				if( !Directory.Exists( systemSaveDirPath ) )
				{
					Directory.CreateDirectory( systemSaveDirPath );
				}

				try
				{
					using( FileStream fileStream = new FileStream( configSaveFilePath , FileMode.Create , FileAccess.Write ) )
					{
						fileStream.Write( data , 0 , data.Length );
						return true;
					}
				}
				catch( Exception )
				{
					return false;
				}
			}

			/// <summary>
			/// Returns the config file's full contents, or null when the folder is missing or
			/// opening or reading throws.
			/// </summary>
			public override byte[] SystemConfigLoad()
			{
				string systemSaveDirPath = configSaveFilePath.Replace( CONFIG_SAVE_FILE_NAME , string.Empty );

				if( !Directory.Exists( systemSaveDirPath ) )
				{
					return null;
				}

				try
				{
					using( FileStream fileStream = new FileStream( configSaveFilePath , FileMode.Open , FileAccess.Read ) )
					{
						byte[] data = new byte[fileStream.Length];
						fileStream.Read( data , 0 , data.Length );
						return data;
					}
				}
				catch( Exception )
				{
					return null;
				}
			}

			public override bool SystemConfigSaveExist()
			{
				return File.Exists( configSaveFilePath );
			}

			#endregion		// Methods:Virtual
		}

		/// <summary>
		/// Steam用クラス
		/// </summary>
		private class SteamInterface : DotNetInterface
		{
			#region Methods:Overrides

			/// <summary>
			/// No setup: this class keeps files through the SteamManager singleton by hashed file
			/// name, so rootPath is left unset.
			/// </summary>
			public override void Initialize()
			{
			}

			/// <summary>
			/// Checks the slot number, then looks up that slot's hashed file name; an invalid
			/// number gives Error.
			/// </summary>
			public override DirectoryState Exists( int dataNumber )
			{
				if( ( dataNumber = CheckSlotNumber( dataNumber ) ) < 0 ) { return DirectoryState.Error; }
				return Exists( GetFileName( dataNumber ) );
			}

			/// <summary>
			/// A file counts as present only when SteamManager reports it and ReadFile returns
			/// non-null data, so an entry that cannot be read is treated as missing.
			/// </summary>
			public override DirectoryState Exists( string fileName )
			{
				if( SingletonMonoBehaviour<SteamManager>.instance.IsExistFile( fileName ) )
				{
					if( SingletonMonoBehaviour<SteamManager>.instance.ReadFile( fileName ) == null ) { return DirectoryState.NotExists; }
					return DirectoryState.Exists;
				}
				return DirectoryState.NotExists;
			}

			/// <summary>
			/// Counts all listed save files and takes one off for the quick save when it exists.
			/// </summary>
			public override int GetSaveDataCount()
			{
				int i = GetFileNameList().Count;
				if( QuickSaveExist() ) { i--; }
				return i;
			}

			public override bool GetSaveDataList( out SaveDataListParameter[] lists )
			{
				return GetSaveDataList( out lists , true );
			}

			/// <summary>
			/// The public overload passes true so the quick save is left out. l walks the file list
			/// while r counts headers stored: with files A, quick and B and cnt 2, A fills
			/// lists[0], quick is skipped and B fills lists[1]. Any unreadable header makes the
			/// whole call return false.
			/// </summary>
			private bool GetSaveDataList( out SaveDataListParameter[] lists , bool isNormalSaveOnly )
			{
				var list = GetFileNameList();
				if( list == null )
				{
					lists = new SaveDataListParameter[0];
					return false;
				}

				var cnt = list.Count;
				if( isNormalSaveOnly && QuickSaveExist() ) { cnt--; }

				if( cnt <= 0 )
				{
					lists = new SaveDataListParameter[0];
					return false;
				}

				lists = new SaveDataListParameter[cnt];
				for( int l = 0 , r = 0 ; r < cnt ; l++ )
				{
					if( isNormalSaveOnly && ( list[l] == GetFileName( QUICK_SAVE_DATA_NUMBER ) ) ) { continue; }

					if( GetListParameter( list[l] , out lists[r] ) )
					{ r++; }
					else
					{
						return false;
					}
				}

				System.Array.Sort( lists , ( obj1 , obj2 ) =>
					{
						return obj2.saveDate.CompareTo( obj1.saveDate );
					} );

				return true;
			}

			/// <summary>
			/// Includes the quick save in the list, so the result is 0 when the quick save is the
			/// newest, and -1 when nothing can be listed or any header fails to read.
			/// </summary>
			public override int GetLastSaveSlotNumber()
			{
				// クイックセーブ込みでやると必ず失敗して-1を返すので、クイックはカウントしない
				SaveDataListParameter[] lists;
				if( !GetSaveDataList( out lists , false ) ) { return -1; }
				if( lists.Length == 0 ) { return -1; }

				System.Array.Sort( lists , ( obj1 , obj2 ) =>
					{
						return obj2.saveDate.CompareTo( obj1.saveDate );
					} );

				return lists[0].slotNumber;
			}

			/// <summary>
			/// Gives the same result as the stream version, but the whole file comes from
			/// SteamManager in one read and the first WRITE_SIZE bytes are cut off before
			/// LoadHeader.
			/// </summary>
			public override bool GetHeaderData( int dataNumber , out SaveDataManager.SaveDataHeader header )
			{
				if( processState == ProcessState.Busy )
				{
					header = new SaveDataManager.SaveDataHeader();
					return false;
				}

				// Sets Busy directly rather than through SetWorkingState, so processResult and
				// processMessage from an earlier operation stay as they were.
				processState = ProcessState.Busy;

				var fileName = GetFileName( dataNumber );

				if( Exists( fileName ) != DirectoryState.Exists )
				{
					header = new SaveDataManager.SaveDataHeader();
					processState = ProcessState.Wait;
					return false;
				}

				var buff = SingletonMonoBehaviour<SteamManager>.instance.ReadFile( fileName );
				if( buff == null )
				{
					header = new SaveDataManager.SaveDataHeader();
					processState = ProcessState.Wait;
					return false;
				}

				var size = buff.Length - SaveDataListParameter.WRITE_SIZE;
				var buffer = new byte[size];
				Array.Copy( buff , SaveDataListParameter.WRITE_SIZE , buffer , 0 , size );

				var language = Language.Invalid;
				header = SingletonMonoBehaviour<SaveDataManager>.instance.LoadHeader( ref buffer , out language );
				UpdateHeaderDataText( ref header , language );
				processState = ProcessState.Wait;
				return true;
			}

			/// <summary>
			/// Writes through the file-name overload with the hashed quick-save file name as title,
			/// so processType stays QuickSave.
			/// </summary>
			public override bool QuickSave( ref byte[] data )
			{
				var fileName = GetFileName( QUICK_SAVE_DATA_NUMBER );

				var param = new SaveDataListParameter();
				param.saveDate = DateTime.Now;
				param.userParam = QUICK_SAVE_DATA_NUMBER;
				param.titleStr = fileName;
				param.subTitleStr = string.Empty;
				param.detailStr = string.Empty;
				processType = ProcessType.QuickSave;
				return Save( fileName , ref data , ref param );
			}

			public override bool QuickLoad()
			{
				processType = ProcessType.QuickLoad;
				return Load( GetFileName( QUICK_SAVE_DATA_NUMBER ) );
			}

			public override bool QuickDelete()
			{
				processType = ProcessType.QuickDelete;
				return Delete( GetFileName( QUICK_SAVE_DATA_NUMBER ) );
			}

			public override bool QuickSaveExist()
			{
				return Exists( GetFileName( QUICK_SAVE_DATA_NUMBER ) ) == DirectoryState.Exists;
			}

			/// <summary>
			/// The listed files include the quick save, so when only one file exists it is the
			/// quick save and the result is true without reading headers. Otherwise every header is
			/// read, any failure gives false, and the newest decides.
			/// </summary>
			public override bool QuickSaveThisNew()
			{
				if( !QuickSaveExist() ) { return false; }

				int fileCount = GetFileNameList().Count;
				if( fileCount == 0 ) { return false; }
				if( fileCount == 1 ) { return true; }
				var names = GetFileNameList().ToArray();

				var lists = new SaveDataListParameter[fileCount];
				for( int i = 0 ; i < fileCount ; i++ )
				{
					if( !GetListParameter( names[i] , out lists[i] ) )
					{ return false; }
				}

				System.Array.Sort( lists , ( obj1 , obj2 ) =>
					{
						return obj2.saveDate.CompareTo( obj1.saveDate );
					} );

				return lists[0].slotNumber == SaveDataInterface.QUICK_SAVE_DATA_NUMBER;
			}

			/// <summary>
			/// Title here is the hashed file name, where the base classes use the hashed directory
			/// name.
			/// </summary>
			public override bool Save( int dataNumber , ref byte[] data )
			{
				if( ( dataNumber = CheckSlotNumber( dataNumber ) ) < 0 ) { return false; }
				var param = new SaveDataListParameter();
				param.saveDate = DateTime.Now;
				param.userParam = dataNumber;
				param.titleStr = GetFileName( dataNumber );
				param.subTitleStr = string.Empty;
				param.detailStr = string.Empty;
				return Save( dataNumber , ref data , ref param );
			}

			/// <summary>
			/// Reads the whole file and copies its first WRITE_SIZE bytes into a
			/// SaveDataListParameter; a missing or unreadable file gives false with a fresh
			/// parameter.
			/// </summary>
			protected override bool GetListParameter( string fileName , out SaveDataListParameter param )
			{
				param = new SaveDataListParameter();
				if( Exists( fileName ) != DirectoryState.Exists )
				{ return false; }

				var size = SaveDataListParameter.WRITE_SIZE;
				var buff = SingletonMonoBehaviour<SteamManager>.instance.ReadFile( fileName );
				if( buff == null )
				{ return false; }

				var wk = new byte[size];
				Array.Copy( buff , 0 , wk , 0 , size );

				param = new SaveDataListParameter();
				param.SetFromByteArray( ref wk );

				return true;
			}

			/// <summary>
			/// Asks SteamManager for all file names, turning null into an empty list, and drops
			/// those Exists rejects. After a removal, i-- revisits the same index, which now holds
			/// the next name: for A, X and B with X rejected, B is checked at index 1.
			/// </summary>
			protected virtual List<string> GetFileNameList()
			{
				var list = SingletonMonoBehaviour<SteamManager>.instance.GetFileNameList();
				if( list == null ) { return new List<string>(); }

				for( int i = 0 ; i < list.Count ; i++ )
				{
					var filePath = list[i];
					// デバッグのsave_dataに保存された.sfoのファイルが検出されるので、.sfo状態で再度Exists判定を挟む。
					if( Exists( filePath ) != DirectoryState.Exists )
					{
						list.Remove( filePath );
						i--;
					}
				}
				return list;
			}

			public override bool Save( int dataNumber , ref byte[] data , ref SaveDataListParameter slotParam )
			{
				// Slot-number overloads check the number, then address the file by its hashed name
				// alone, since this class has no directories.
				if( ( dataNumber = CheckSlotNumber( dataNumber ) ) < 0 ) { return false; }
				processType = ProcessType.NormalSave;
				return Save( GetFileName( dataNumber ) , ref data , ref slotParam );
			}

			public override bool Load( int dataNumber )
			{
				if( ( dataNumber = CheckSlotNumber( dataNumber ) ) < 0 ) { return false; }
				processType = ProcessType.NormalLoad;
				return Load( GetFileName( dataNumber ) );
			}

			public override bool Delete( int dataNumber )
			{
				if( ( dataNumber = CheckSlotNumber( dataNumber ) ) < 0 ) { return false; }
				processType = ProcessType.NormalDelete;
				return Delete( GetFileName( dataNumber ) );
			}

			/// <summary>
			/// Synchronous save: header and body are joined into one buffer of WRITE_SIZE plus the
			/// data length and written with one WriteFile call. When this returns, the state is
			/// Wait and processResult holds the outcome.
			/// </summary>
			protected override bool Save( string fileName , ref byte[] data , ref SaveDataListParameter slotParam )
			{
				if( processState == ProcessState.Busy ) { return false; }

				SetWorkingState();
				ioDataSize = SaveDataListParameter.WRITE_SIZE + data.Length;
				var buff = new byte[ioDataSize];
				Array.Copy( slotParam.ToByteArray() , 0 , buff , 0 , SaveDataListParameter.WRITE_SIZE );
				Array.Copy( data , 0 , buff , SaveDataListParameter.WRITE_SIZE , data.Length );
				var res = SingletonMonoBehaviour<SteamManager>.instance.WriteFile( fileName , buff , ioDataSize );

				ResetState();
				processResult = res ? ProcessResult.Success : ProcessResult.Error;

				return res;
			}

			/// <summary>
			/// The existence check comes before the Busy check, so a missing file sets
			/// processResult to Error even while another operation runs. loadData receives the file
			/// minus its first WRITE_SIZE bytes.
			/// </summary>
			protected override bool Load( string fileName )
			{
				if( Exists( fileName ) != DirectoryState.Exists )
				{
					processResult = ProcessResult.Error;
					return false;
				}

				if( processState == ProcessState.Busy ) { return false; }

				SetWorkingState();
				var data = SingletonMonoBehaviour<SteamManager>.instance.ReadFile( fileName );
				ResetState();

				if( data != null )
				{
					var size = data.Length - SaveDataListParameter.WRITE_SIZE;
					loadData = new byte[size];
					Array.Copy( data , SaveDataListParameter.WRITE_SIZE , loadData , 0 , size );
					processResult = ProcessResult.Success;
					return true;
				}
				else
				{
					processResult = ProcessResult.Error;
					return false;
				}
			}

			/// <summary>
			/// Same order as Load; the deletion is synchronous and processResult follows
			/// SteamManager's result.
			/// </summary>
			protected override bool Delete( string fileName )
			{
				if( Exists( fileName ) != DirectoryState.Exists )
				{
					processResult = ProcessResult.Error;
					return false;
				}

				if( processState == ProcessState.Busy ) { return false; }

				SetWorkingState();
				var res = SingletonMonoBehaviour<SteamManager>.instance.DeleteFile( fileName );
				ResetState();

				processResult = res ? ProcessResult.Success : ProcessResult.Error;

				return res;
			}

			protected override string[] GetDataDirectoryList()
			{
				List<string> list = new List<string>( Directory.GetDirectories( rootPath , "*" , SearchOption.AllDirectories ) );
				// Save datanumber 9999 is system save slot number (not—normal save slot number) 
				list.Remove( CombineString( 256 , rootPath , GetFilePathDelimiter() , GetDirectoryName( SYSTEM_SAVE_DATA_NUMBER ) ) );
				// Save datanumber 0 is quick save slot number (not—normal save slot number)
				list.Remove( CombineString( 256 , rootPath , GetFilePathDelimiter() , GetDirectoryName( QUICK_SAVE_DATA_NUMBER ) ) );
				return list.ToArray();
			}

			#endregion 		// Methods:Overrides
		}
		#region Constants

		// ゲームで保持するセーブデータの最大数。オートセーブ含む。
		public const int SAVE_DATA_MAX = 101;

		/// <summary>
		///  ゲーム通常保存の最大数
		/// </summary>
		public const int NORMAL_SAVE_DATA_COUNT = 100;

		/// <summary>
		///  クイックセーブ保存の最大数
		/// </summary>
		public const int QUICK_SAVE_DATA_COUNT = 1;

		// oneidasで表記されるスロット番号（1始まり）
		public const int NORMAL_SAVE_DATA_NUMBER = 1;

		// oneidasで表記されるスロット番号（0始まり）
		public const int QUICK_SAVE_DATA_NUMBER = 0;

		// フォルダ検索等を行わない番号。PCの時は0を含むので0にしたら判定が崩れてしまう。
		public const int SYSTEM_SAVE_DATA_NUMBER = 9999;

		private const int SLOT_NUMBER_MIN = 0;
		private const int SLOT_NUMBER_MAX = SAVE_DATA_MAX;

		/// <summary>
		/// With the two 8-byte numbers these lengths add up to WRITE_SIZE: 16 + 128 + 128 + 1024 =
		/// 1296.
		/// </summary>
		private const int		LIST_PARAMETER_TITLE_LENGTH		= 128;		//!< リストパラメータタイトル文字列バッファ長
		private const int		LIST_PARAMETER_SUBTITLE_LENGTH	= 128;		//!< リストパラメータサブタイトル文字列バッファ長
		private const int		LIST_PARAMETER_DETAIL_LENGTH	= 1024;		//!< リストパラメータ説明文字列バッファ長


		/// <summary>
		/// PS4トロフィー転送用セーブデータタイトルID
		/// </summary>
		private const string PS4_TRANSFERRING_DATA_TITILE_ID = "YOUR_PS4_TITLE_ID";
		/// <summary>
		/// PS4トロフィー転送用セーブデータフォルダ名
		/// </summary>
		private const string PS4_TRANSFERRING_DATA_DIR_NAME = "SAVEDATA01";
		/// <summary>
		/// PS4トロフィー転送用セーブデータの本体判定FingerPrint
		/// </summary>
		private const string PS4_TRANSFERRING_DATA_FINGER_PRINT = "YOUR_PS4_FINGER_PRINT";

		/// <summary>
		/// NX(Switch/Nintendo)トロフィー転送用セーブデータのアプリケーションID
		/// </summary>
		private const long NX_TRANSFERRING_APPLICATION_ID = 0x0000000000000000;

		/// <summary>
		/// NX(Switch/Nintendo)トロフィー転送用セーブデータファイル名
		/// </summary>
		private const string NX_TRANSFERRING_DATA_FILE_NAME = "SAVEDATA01";

		#endregion		// Constants

		/// <summary>
		/// インタフェース定義
		/// </summary>
		private BaseInterface	m_interface = new SteamInterface();

		#region constructor

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SaveDataInterface()
		{ }

		#endregion 		// constructor

		#region Methods:Property Wrapper

		/// <summary>
		/// The outer properties read m_interface's state directly, so they change as soon as an
		/// operation or callback updates it.
		/// </summary>
		public ProcessType processType { get { return m_interface.processType; } }

		/// <summary>
		/// 処理状態種別
		/// </summary>
		public ProcessState processState { get { return m_interface.processState; } }

		/// <summary>
		/// 実行結果種別
		/// </summary>
		public ProcessResult processResult { get { return m_interface.processResult; } }

		/// <summary>
		/// 実行結果メッセージ
		/// </summary>
		public ProcessMessage processMessage { get { return m_interface.processMessage; } }

		#endregion 		// Methods:Property Wrapper

		#region Methods:Wrappers

		/// <summary>
		/// Forwards to the platform setup, which does nothing for SteamInterface.
		/// </summary>
		public void Initialize() { m_interface.Initialize(); }

		/// <summary>
		/// Call regularly after an asynchronous save or load; it releases the file stream once the
		/// operation is back in Wait.
		/// </summary>
		public void Run() { m_interface.Update(); }

		public bool StartProcess() { return m_interface.StartProcess(); }

		public void EndProcess() { m_interface.EndProcess(); }

		#endregion		// Methods:Wrappers

		/// <summary>
		/// プロセス状態をリセットする
		/// </summary>
		public void ResetState()
		{
			m_interface.ResetState();
		}

		/// <summary>
		/// 指定したスロットが存在するかどうかを判定する
		/// </summary>
		/// <param name="slotNumber">確認対象のスロット番号</param>
		/// <returns>存在状態</returns>
		public DirectoryState Exists( int slotNumber )
		{
			return m_interface.Exists( slotNumber );
		}

		/// <summary>
		/// 記録されているセーブデータの個数を返す
		/// </summary>
		/// <returns>個数</returns>
		public int GetSaveDataCount()
		{
			return m_interface.GetSaveDataCount();
		}

		/// <summary>
		/// 記録されているセーブデータ一時パラメータ配列を返す
		/// </summary>
		/// <param name="lists">セーブパラメーター配列</param>
		/// <returns>true→取得成功, false→取得失敗・データ無し</returns>
		public bool GetSaveDataList( out SaveDataListParameter[] lists )
		{
			return m_interface.GetSaveDataList( out lists );
		}

		public int GetLastSaveSlotNumber()
		{
			return m_interface.GetLastSaveSlotNumber();
		}

		/// <summary>
		/// A value from 0 to 1; nowProgress decides which value appears when.
		/// </summary>
		public float GetProgress()
		{
			return m_interface.nowProgress;
		}

		/// <summary>
		/// 指定したスロットにデータを保存する。デフォルトの保存設定を利用。
		/// </summary>
		/// <param name="slotNumber">個別に保存する際のスロット番号</param>
		/// <param name="data">保存するデータの実体(バイト配列)</param>
		/// <returns>true→保存に成功, false→保存に失敗</returns>
		public bool Save( int slotNumber , ref byte[] data )
		{
			return m_interface.Save( slotNumber , ref data );
		}

		/// <summary>
		/// 指定したスロットにデータを保存。保存データリスト使用可能。
		/// </summary>
		/// <param name="slotNumber">個別に保存する際のスロット番号</param>
		/// <param name="data">保存するデータの実体(バイト配列)</param>
		/// <param name="slotParam">パラメータ情報</param>
		/// <returns>true→保存に成功, false→保存に失敗</returns>
		public bool Save( int slotNumber , ref byte[] data , ref SaveDataListParameter slotParam )
		{
			return m_interface.Save( slotNumber , ref data , ref slotParam );
		}

		/// <summary>
		/// 指定したスロットからデータを復帰する。
		/// </summary>
		/// <param name="slotNumber">個別に保存する際のスロット番号</param>
		/// <returns>true→復帰に成功, false→復帰に失敗</returns>
		public bool Load( int slotNumber )
		{
			return m_interface.Load( slotNumber );
		}

		/// <summary>
		/// 指定したスロットのデータを削除する
		/// </summary>
		/// <param name="slotNumber">個別に保存する際のスロット番号</param>
		/// <returns>true→削除に成功, false→削除に失敗</returns>
		public bool Delete( int slotNumber )
		{
			return m_interface.Delete( slotNumber );
		}

		/// <summary>
		/// 指定スロットのヘッダーデータを返す。
		/// </summary>
		/// <param name="slotNumber">個別に保存する際のスロット番号</param>
		/// <returns>true→取得成功, false→取得失敗・処理中</returns>
		public bool GetHeaderData( int slotNumber , out SaveDataManager.SaveDataHeader header )
		{
			return m_interface.GetHeaderData( slotNumber , out header );
		}

		/// <summary>
		/// 直前のLoadで読み込んだ内容を返す
		/// </summary>
		public void GetLoadedData( out byte[] data )
		{
			// The interface's success flag is dropped, so callers must look at data itself.
			m_interface.GetLoadedData( out data );
		}

		/// <summary>
		/// クイックセーブのデータ保存を実行
		/// </summary>
		/// <param name="data">保存するデータの実体(バイト配列)</param>
		/// <returns>true→保存に成功, false→保存に失敗</returns>
		public bool QuickSave( ref byte[] data )
		{
			return m_interface.QuickSave( ref data );
		}

		/// <summary>
		/// クイックセーブデータの取得を実行
		/// </summary>
		/// <returns>true→復帰に成功, false→復帰に失敗</returns>
		public bool QuickLoad()
		{
			return m_interface.QuickLoad();
		}

		/// <summary>
		/// クイックセーブのデータ削除を実行
		/// </summary>
		/// <returns>true→削除に成功, false→削除に失敗</returns>
		public bool QuickDelete()
		{
			return m_interface.QuickDelete();
		}

		/// <summary>
		/// クイックセーブのデータが存在するかを返す
		/// </summary>
		/// <returns>true→存在する, false→存在しない</returns>
		public bool QuickSaveExist()
		{
			return m_interface.QuickSaveExist();
		}

		/// <summary>
		/// クイックデータが最新データかどうかを返す
		/// </summary>
		/// <returns></returns>
		public bool QuickSaveThisNew()
		{
			return m_interface.QuickSaveThisNew();
		}

		/// <summary>
		/// 現在処理中かどうかを返す
		/// </summary>
		/// <returns>true→処理中, false→処理待ち</returns>
		public bool IsIoProcessRunning()
		{
			return m_interface.isIoProcessRunning;
		}

		public bool IsIoProcessStopped()
		{
			return m_interface.isIoProcessStopped;
		}

		/// <summary>
		/// 指定したセーブデータが存在するか
		/// </summary>
		/// <param name="dirPath">ディレクトリパス</param>
		/// <returns>存在状態</returns>
		public DirectoryState Exists( string dirPath )
		{
			// For SteamInterface the argument is a file name, not a directory path.
			return m_interface.Exists( dirPath );
		}

		//! システムデータセーブ処理です。
		/**
		 * システムデータセーブデータ作成を実行
		 * @param[in] data データ
		 * @retval true 成功
		 * @retval false 失敗
		 */
		public virtual bool SystemConfigSave( ref byte[] data )
		{
			// The config file lives outside the slot system and its Busy state.
			return m_interface.SystemConfigSave( ref data );
		}

		//! システムデータロード処理です。
		/**
		 * システムデータセーブデータの読込を実行
		 * @return 読み込んだデータ。失敗時はnull
		 */
		public virtual byte[] SystemConfigLoad()
		{
			return m_interface.SystemConfigLoad();
		}

		/// <summary>
		/// システムデータのセーブデータが存在するか
		/// </summary>
		/// <returns></returns>
		public virtual bool SystemConfigSaveExist()
		{
			return m_interface.SystemConfigSaveExist();
		}

		/// <summary>
		/// 現在有効なトロフィー転送などを目的としたセーブデータがあればtrue
		/// </summary>
		/// <returns></returns>
		public bool IsExistTransferringData()
		{
			// SteamInterface keeps the base versions of these transfer checks, which return false
			// or null.
			return m_interface.IsExistTransferringData();
		}

		/// <summary>
		/// トロフィー転送用Headerデータが存在するかつ壊れていないかのチェック
		/// <returns>正常な場合false</returns>
		/// </summary>
		public bool IsTransferringDataBroken()
		{
			return m_interface.IsTransferringDataBroken();
		}

		/// <summary>
		/// 現在有効なトロフィー転送などを目的としたイベント(武器・称号/訓練生の剣・旧謝罪の瓶)を含むセーブデータのロード
		/// </summary>
		/// <returns></returns>
		public byte[] LoadTransferringData()
		{
			return m_interface.LoadTransferringData();
		}

		/// <summary>
		/// イベント(武器・称号/訓練生の剣・旧謝罪の瓶 等)があるセーブデータがゲームクリア後に作成されたかどうか(主にSP環境でのロードに用いる)
		/// </summary>
		/// <returns></returns>
		public bool IsTransferringDataGameClear()
		{
			return m_interface.IsTransferringDataGameClear();
		}
	}
}
