/*
 * Keeps a single GameSettings object alive across scenes and stores player preferences and
 * progress in a GameData object. That object is written with BinaryFormatter to settings.dat under
 * the persistent data path. Most property setters write into data and call Save at once, so each
 * change reaches disk, and several setters skip the write when the value is unchanged. Load runs
 * in Awake of the first instance and creates defaults when no file exists. maxNumber and currscore
 * live only in memory and are never saved.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using CalsaRa;


public class GameSettings : MonoBehaviour {
	
	/// <summary>
	/// The first instance to wake sets this field, and any later instance destroys itself, so this
	/// is the shared access point.
	/// </summary>
	public static GameSettings settings;

	public GameData data;

	public uint currscore;

	private int _maxNumber = 2;
	
	#region props
	
	public bool music {
		get { return data.music; }
		set {
			if (data.music == value) return;
			data.music = value;
			Save();
		}
	}

	public bool sound {
		get { return data.sound; }
		set {
			if (data.sound == value) return;
			data.sound = value;
			Save();
		}
	}

	public uint highscore {
		get { return data.highscore; }
		set {
			//set total score 
			if (PlayerPrefs.GetInt("rewarded", 0) == 0) {
				data.playcount++;
				data.totalscore += value;
				todayshigh = value;
			} else {
				data.totalscore += value / 2;
				todayshigh = value;
				PlayerPrefs.SetInt("rewarded", 0);
			}

			// Saves even when there is no new record, because the totals have changed; only a
			// higher score is stored and reported.
			if (data.highscore >= value) {
				Save();
				return;
			}
			data.highscore = value;
			Save();
			ScoreReporter.Instance.ReportScore((int)settings.highscore, "leaderboard_orb_2048__best_score");
		}
	}
	
	public uint todayshigh {
		get { return data.todayshigh; }
		set {
			// Within the same calendar day, only a larger value replaces the stored one. On a new
			// day the date is reset and the value is taken as is, so yesterday's 500 gives way to
			// today's 100.
			if (data.IsStillToday()) {
				if (data.todayshigh >= value) return;
				data.todayshigh = value;
			} else {
				data.lastPlayedDate = DateTime.Now;
				data.todayshigh = value;
			}
			Save();
		}
	}
	
	public uint playcount {
		get { return data.playcount; }
		set {
			data.playcount = value;
			Save();
		}
	}
	
	public bool swap {
		get { return data.swap; }
		set {
			data.swap = value;
			Save();
		}
	}

	public int discard {
		get { return data.discard; }
		set {
			if (data.discard == value) return;
			data.discard = value;
			Save();
		}
	}

	public bool endlessmode {
		get { return data.endlessmode; }
		set {
			if (data.endlessmode == value) return;
			data.endlessmode = value;
			Save();
		}
	}
	
	public int level {
		get { return data.level; }
		set {
			if (data.level == value) return;
			data.level = value;
			// Changing level restarts experience from zero.
			data.currxp = 0;
			Save();
		}
	}
	
	public int currxp {
		get { return data.currxp; }
		set {
			if (data.currxp == value) return;
			data.currxp = value;
			Save();
		}
	}
	
	public float currxpnormalized {
		// Fraction of progress toward the next level; 600 XP at level 1 gives 600/700, about 0.86.
		get { return data.currxp / (float)xpForLevel; }
	}
	
	public int laps {
		// Level 3 gives 10 + 6 = 16.
		get { return 10 + data.level * 2; }
	}
	
	public int xpForLevel {
		// Level 0 needs 200 XP and level 2 needs 1200.
		get { return 200 + data.level * 500; }
	}
	
	public bool video {
		get { return data.video; }
		set {
			if (data.video == value) return;
			data.video = value;
			Save();
		}
	}

	public int maxNumber {
		get { return _maxNumber; }
		set {
			// Only ever grows; Default puts it back to 2.
			if (value <= _maxNumber) return;
			_maxNumber = value;
		}
	}

	#endregion
	
	private void Awake() {
		if (settings == null) {
			DontDestroyOnLoad(gameObject);
			settings = this;
			Load();
		} else if (settings != this) {
			Destroy(gameObject);
		}
	}
	
	
	private string FilePath() {
		return Path.Combine(Application.persistentDataPath, "settings.dat");
	}

	/// <summary>
	/// Writes the whole data object to the file on each call.
	/// </summary>
	public void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream stream = GetFileStream();
		bf.Serialize(stream, data);
		stream.Close();
	}

	public void Load() {
		// A missing file means first run, so defaults are created and written.
		if (!File.Exists(FilePath())) {
            Reset();
        } else {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream stream = GetFileStream();
			// The as-cast yields null if the stream holds some other type.
			data = bf.Deserialize(stream) as GameData;
			stream.Close();		
		}
	}

	public void Reset() {
		// Deleting first means the fresh defaults go into a new file.
		Delete();
		data = new GameData();
		Save();
	}

	public void Delete() {
		string path = FilePath();
		if (File.Exists(path)) {
			File.Delete(path);
		}		
	}

	private FileStream GetFileStream() {
		return File.Open(FilePath(), FileMode.OpenOrCreate);
	}

	public void Default() {
		_maxNumber = 2;
	}
}


[Serializable]
public class GameData {

	public bool sound;
	public bool music;
	public bool endlessmode;

	public int level;

	public uint highscore;
	public uint playcount;
	public uint todayshigh;
	public uint totalscore;
	public uint currscore;
	public int currxp;

	public bool video;
	public bool swap;
	public int discard;

	public DateTime lastPlayedDate;

	public uint average {
		// Integer mean, or zero when no games are counted; a totalscore of 1000 over 3 games gives
		// 333.
		get { return (playcount == 0) ? 0 : totalscore / playcount; }
	}

	public GameData() {
		this.lastPlayedDate = DateTime.Now;
		this.sound = true;
		this.music = true;
		this.endlessmode = false;
		this.video = false;
		this.level = 0;
		this.highscore = 0;
		this.playcount = 0;
		this.todayshigh = 0;
		this.totalscore = 0;
		this.currxp = 0;
		this.swap = false;
		this.discard = 0;
	}

	public bool IsStillToday() {
		// Compares calendar dates only, so any time earlier today still counts as today.
		return this.lastPlayedDate.Date == DateTime.Today;
	}


}
