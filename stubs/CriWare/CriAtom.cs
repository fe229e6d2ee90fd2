// Stand-in for the CRI ADX2 audio middleware (CriAtom, CriAtomEx, CriFsBinder, CriWare): cue
// sheets are registered by name and kept, no audio data is read.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;
}

public static class CriAtom
{
	private static readonly Dictionary<string, CriAtomCueSheet> s_cueSheets = new Dictionary<string, CriAtomCueSheet>();

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder)
	{
		CriAtomCueSheet cueSheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		s_cueSheets[name] = cueSheet;
		return cueSheet;
	}

	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet cueSheet;
		s_cueSheets.TryGetValue(name, out cueSheet);
		return cueSheet;
	}

	public static void RemoveCueSheet(string name)
	{
		s_cueSheets.Remove(name);
	}
}

public static class CriAtomEx
{
	public static string acfPath { get; private set; }

	public static void RegisterAcf(CriFsBinder binder, string path)
	{
		acfPath = path;
	}
}

public class CriFsBinder
{
}

public static class CriWare
{
	public static string streamingAssetsPath
	{
		get { return Application.streamingAssetsPath; }
	}
}
