using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Static store for progress and options, serialized under persistentDataPath. On the web player
/// nothing is read or written.
/// </summary>
public class SaveManager : ScriptableObject {

	private const string PROG_PATH = "/Qubd.progsav";
	private const string OP_PATH = "/Qubd.opsav";
	private static ProgressSave _progress;
	private static OptionsSave _options;
	private static BinaryFormatter _formatter;
	private static FileStream _stream;

	/// <summary>
	/// Must run before any other call here, since it creates the formatter and both save objects. A
	/// missing or unreadable file is replaced by fresh defaults.
	/// </summary>
	public static void InitializeSaves() {
		_formatter = new BinaryFormatter();
		//reset and save new data if it is new;
		if (!TryLoadProgress ()) {
			_progress = new ProgressSave ();
			SaveProgress ();
		}
		if (!TryLoadOptions()) {
			_options = new OptionsSave ();
			SaveOptions ();
		}
	}

	public static void SaveProgress(uint levelNum, int moves, int stars) {
		//levels start at 1, translate to zero based
		_progress.SaveLevel(levelNum - 1, moves, stars);
		SaveProgress();
	}

	//raw saving using internal state, for unlocking all levels etc
	public static void SaveProgress() {
		if (!Application.isWebPlayer) {
			// File.Create truncates an existing file, so each save fully replaces the last one.
			_stream = File.Create (Application.persistentDataPath + PROG_PATH);
			_formatter.Serialize (_stream, _progress);
			_stream.Close ();
		}
	}

	public static void SaveOptions() {
		if (!Application.isWebPlayer) {
			_stream = File.Create (Application.persistentDataPath + OP_PATH);
			_formatter.Serialize (_stream, _options);
			_stream.Close ();
		}
	}
	
	/// <summary>
	/// Only changes memory; call SaveOptions() to write it to disk.
	/// </summary>
	public static void SaveOptions(bool music, bool sfx, float musicLevel, float sfxLevel) {
		_options.Music = music;
		_options.Sfx = sfx;
		_options.MusicLevel = musicLevel;
		_options.SfxLevel = sfxLevel;
	}

	//returns true if the progress save was loaded, false if not (also when it can't be read)
	private static bool TryLoadProgress() {
		if (!Application.isWebPlayer) {
			if (File.Exists (Application.persistentDataPath + PROG_PATH)) {
				// The 'as' cast gives null if the file holds another type, which counts as a
				// failed load.
				_progress = ReadSave (Application.persistentDataPath + PROG_PATH) as ProgressSave;
				return _progress != null;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	private static bool TryLoadOptions() {
		if (!Application.isWebPlayer) {
			if (File.Exists (Application.persistentDataPath + OP_PATH)) {
				_options = ReadSave (Application.persistentDataPath + OP_PATH) as OptionsSave;
				return _options != null;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	//returns what the file holds, or null when it can't be read
	private static object ReadSave(string path) {
		_stream = File.OpenRead (path);
		try {
			return _formatter.Deserialize (_stream);
		} catch (SerializationException) {
			return null;
		} finally {
			_stream.Close ();
		}
	}

	/// <summary>
	/// Level numbers are 1-based here, as in SaveProgress.
	/// </summary>
	public static bool IsLevelUnlocked(uint levelNum) {
		//remember to translate to zero terminator
		return _progress.IsLevelUnlocked(levelNum - 1);
	}

	public static int GetLevelStars(uint levelNum) {
		//remember to translate to zero terminator
		return _progress.GetBestStars(levelNum - 1);
	}

	public static int GetLevelMoves(uint levelNum) {
		//remember to translate to zero terminator
		return _progress.GetBestMoves(levelNum - 1);	
	}

	public static bool IsMusicOn() {
		return _options.Music;
	}

	public static bool IsSfxOn() {
		return _options.Sfx;
	}

	public static float GetMusicVolume() {
		return _options.MusicLevel;
	}
	
	public static float GetSfxVolume() {
		return _options.SfxLevel;
	}

	public static void UnlockAll() {
		_progress.UnlockAll();
		SaveProgress();
	}

	public static void ResetSave() {
		_progress = new ProgressSave();
		SaveProgress();
		_options = new OptionsSave();
		SaveOptions();
	}

	public static bool SavesExist() {
		// Both objects are set once InitializeSaves has run.
		if (_progress == null || _options == null) {
			return false;
		}
		return true;
	}
}
