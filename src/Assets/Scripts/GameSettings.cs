/*
 * Keeps one GameData record as XML in the app's persistent data folder and exposes it through
 * properties on a singleton object that survives scene loads. Awake loads the file once; a missing
 * file yields fresh defaults with endlessmode on, and an unreadable one is replaced by defaults.
 * Most setters write only when the value changes, and each write rewrites the whole file.
 * Assigning highscore records a finished game: it raises the play count and total, offers the
 * score to today's best, then to the all-time record.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class GameData
{
    public bool sound;
    public bool music;
    public bool endlessmode;
    public int level;
    public uint highscore;
    public uint playcount;
    public uint todayshigh;
    public uint totalscore;

    /// <summary>
    /// Uses integer division and gives 0 before any game, e.g. totalscore 250 over playcount 3
    /// gives 83.
    /// </summary>
    public uint average {
        get {
            return playcount == 0 ? 0 : totalscore / playcount;
        }
    }

    public uint currscore;
    public int currxp;
    public bool video;
    public DateTime lastPlayedDate;

    public GameData() {
        lastPlayedDate = System.DateTime.Now;
        sound = true;
        music = true;
        endlessmode = false;
        video = false;
        level = 0;
        highscore = 0;
        playcount = 0;
        todayshigh = 0;
        totalscore = 0;
        currxp = 0;
    }

    /// <summary>
    /// Compares calendar dates only, so any time earlier today still counts as today.
    /// </summary>
    public bool IsStillToday() {
        return lastPlayedDate.Date == System.DateTime.Today;
    }
}

public class GameSettings : MonoBehaviour
{
    public static GameSettings settings;
    public GameData data;
    public uint currscore;

    /// <summary>
    /// Only grows through its setter and is not saved; Default puts it back to 2.
    /// </summary>
    private int _maxNumber = 2;

    /// <summary>
    /// The first instance becomes the shared one and loads data; any later copy, such as one from a
    /// reloaded scene, destroys itself.
    /// </summary>
    private void Awake() {
        if (settings == null) {
            DontDestroyOnLoad(gameObject);
            settings = this;
            Load();
        } else if (settings != this) {
            Destroy(gameObject);
        }
    }

    public bool music {
        get { return data.music; }
        set {
            if (data.music != value) {
                data.music = value;
                Save();
            }
        }
    }

    public bool sound {
        get { return data.sound; }
        set {
            if (data.sound != value) {
                data.sound = value;
                Save();
            }
        }
    }

    public uint highscore {
        get {
            return data.highscore;
        }
        // Every assignment counts as one played game, even a low score, and its value is passed
        // through todayshigh before the record check.
        set {
            data.playcount += 1;
            data.totalscore += value;
            todayshigh = value;
            if (data.highscore < value) {
                data.highscore = value;
                Save();
            }
        }
    }

    public uint todayshigh {
        get { return data.todayshigh; }
        set {
            // On a new day the stored value is replaced even if lower and the date is stamped,
            // e.g. yesterday's 900 gives way to today's 300.
            if (data.IsStillToday()) {
                if (data.todayshigh >= value) {
                    return;
                }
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
            if (data.playcount != value) {
                data.playcount = value;
                Save();

            }
        }
    }

    public bool endlessmode {
        get { return data.endlessmode; }
        set {
            if (data.endlessmode != value) {
                data.endlessmode = value;
                Save();
            }
        }
    }

    /// <summary>
    /// A new level starts with zero experience.
    /// </summary>
    public int level {
        get { return data.level; }
        set {
            if (data.level != value) {
                data.level = value;
                data.currxp = 0;
                Save();
            }
        }
    }

    public int currxp {
        get { return data.currxp; }
        set {
            if (data.currxp != value) {
                data.currxp = value;
                Save();
            }
        }
    }

    /// <summary>
    /// Example: at level 1 the target is 700, so currxp 350 gives 0.5.
    /// </summary>
    public float currxpnormalized {
        get {
            return (float)data.currxp / xpForLevel;
        }
    }

    /// <summary>
    /// Example: level 3 gives 10 + 6 = 16 laps.
    /// </summary>
    public int laps {
        get {
            return 10 + data.level * 2;
        }
    }

    /// <summary>
    /// Example: level 0 needs 200, level 2 needs 1200.
    /// </summary>
    public int xpForLevel {
        get {
            return 200 + data.level * 500;
        }
    }

    public bool video {
        get { return data.video; }
        set {
            if (data.video != value) {
                data.video = value;
                Save();
            }
        }
    }

    public int maxNumber {
        get { return _maxNumber; }
        set {
            // Smaller or equal values are ignored.
            if (value > _maxNumber) {
                _maxNumber = value;
            }
        }
    }

    private string FilePath() {
        return Path.Combine(Application.persistentDataPath, "settings.dat");
    }

    /// <summary>
    /// The stream opens without truncating, so SetLength(0) keeps shorter XML from leaving old
    /// bytes after it.
    /// </summary>
    public void Save() {
        XmlSerializer serializer = new XmlSerializer(typeof(GameData));
        FileStream stream = GetFileStream();
        stream.SetLength(0);
        serializer.Serialize(stream, data);
        stream.Close();
    }

    public void Load() {
        if (!File.Exists(FilePath())) {
            Reset();
            // Runs after Reset, so a first launch saves a second time with endless mode on.
            endlessmode = true;
            return;
        }
        XmlSerializer serializer = new XmlSerializer(typeof(GameData));
        FileStream stream = GetFileStream();
        try {
            data = serializer.Deserialize(stream) as GameData;
        } catch (InvalidOperationException) {
            data = null;
        } finally {
            stream.Close();
        }
        // Covers a failed parse and a document that read back as null.
        if (data == null) {
            Reset();
        }
    }

    /// <summary>
    /// Deletes the file, then writes a new default record, so data is never null afterwards.
    /// </summary>
    public void Reset() {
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

    /// <summary>
    /// Creates an empty file if none exists.
    /// </summary>
    private FileStream GetFileStream() {
        return File.Open(FilePath(), FileMode.OpenOrCreate);
    }

    public void Default() {
        _maxNumber = 2;
    }
}
