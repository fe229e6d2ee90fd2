// Stand-in for the store platform's API (namespace Steam, as SteamManager calls it). The store's
// launch and licence check refuses: RestartAppIfNecessary always asks for a restart through the
// store client and Init always fails. Achievements are kept per user in a local file, remote
// storage in real files in a local folder; the overlay and web tickets need the client and are off.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Steam
{
	public static class API
	{
		public static bool RestartAppIfNecessary(uint appId)
		{
			Debug.Log("The store client is not running: the game must be started from the store, so it quits.");
			return true;
		}

		public static bool Init()
		{
			return false;
		}

		public static void Shutdown()
		{
		}

		public static void RunCallbacks()
		{
		}
	}

	public static class Apps
	{
		public enum Language
		{
			English,
			Japanese,
			French,
			German,
		}

		public static Language GetCurrentGameLanguage()
		{
			switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "ja":
					return Language.Japanese;
				case "fr":
					return Language.French;
				case "de":
					return Language.German;
				default:
					return Language.English;
			}
		}
	}

	public static class UserStats
	{
		private static string filePath
		{
			get { return Path.Combine(Application.persistentDataPath, "UserStats_" + Environment.UserName + ".txt"); }
		}

		// Stats are fetched through the store client, which is not running.
		public static bool Init()
		{
			return false;
		}

		public static bool GetAchievement(string name)
		{
			return File.Exists(filePath) && Array.IndexOf(File.ReadAllLines(filePath), name) >= 0;
		}

		public static void UnlockAchievement(string name)
		{
			if (!GetAchievement(name))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(filePath));
				File.AppendAllLines(filePath, new[] { name });
			}
		}
	}

	public static class RemoteStorage
	{
		private static string folder
		{
			get { return Path.Combine(Application.persistentDataPath, "RemoteStorage"); }
		}

		public static bool FileWrite(string name, byte[] data, int dataSize)
		{
			Directory.CreateDirectory(folder);
			using (FileStream stream = File.Create(Path.Combine(folder, name)))
			{
				stream.Write(data, 0, dataSize);
			}
			return true;
		}

		public static byte[] FileRead(string name)
		{
			return FileExists(name) ? File.ReadAllBytes(Path.Combine(folder, name)) : null;
		}

		public static bool FileDelete(string name)
		{
			if (!FileExists(name))
			{
				return false;
			}
			File.Delete(Path.Combine(folder, name));
			return true;
		}

		public static bool FileExists(string name)
		{
			return File.Exists(Path.Combine(folder, name));
		}

		public static int GetFileCount()
		{
			return GetFileNameList().Count;
		}

		public static List<string> GetFileNameList()
		{
			List<int> fileSizeList;
			return GetFileNameList(out fileSizeList);
		}

		public static List<string> GetFileNameList(out List<int> fileSizeList)
		{
			List<string> names = new List<string>();
			fileSizeList = new List<int>();
			if (Directory.Exists(folder))
			{
				foreach (FileInfo file in new DirectoryInfo(folder).GetFiles())
				{
					names.Add(file.Name);
					fileSizeList.Add((int)file.Length);
				}
			}
			return names;
		}
	}

	public static class Overlay
	{
		public static bool IsOpened()
		{
			return false;
		}

		public static bool IsEnabled()
		{
			return false;
		}

		public static void OpenToWebPage(string url)
		{
		}
	}

	public static class WebApi
	{
		public static void RequestTicket()
		{
		}

		public static bool IsWaitAuth()
		{
			return false;
		}

		public static uint GetAuthTicket()
		{
			return 0;
		}

		public static byte[] GetTokenData()
		{
			return new byte[0];
		}
	}
}
