// Stand-in for ANAMusic of the Android Native Audio plugin (the device's music players); it keeps each player's state and plays nothing.
using System;
using System.Collections.Generic;

public static class ANAMusic
{
    class Track
    {
        public string file;
        public bool playing;
        public bool looping;
        public int position;
        public float leftVolume = 1.0f;
        public float rightVolume = 1.0f;
    }

    static readonly Dictionary<int, Track> sTracks = new Dictionary<int, Track>();
    static int sNextID = 1;

    public static int loadCount { get; private set; }

    public static int load(string audioFile, bool usePersistentDataPath = false, bool loadAsync = false, Action<int> loadedCallback = null, bool playInBackground = false)
    {
        int musicID = sNextID++;
        sTracks[musicID] = new Track { file = audioFile };
        loadCount++;
        if (loadedCallback != null)
            loadedCallback(musicID);
        return musicID;
    }

    static Track Get(int musicID)
    {
        Track track;
        if (!sTracks.TryGetValue(musicID, out track))
            throw new ArgumentException("no music player " + musicID);
        return track;
    }

    /// <summary>
    /// completionCallback is never called here; the plugin calls it once the track finishes
    /// playing.
    /// </summary>
    public static void play(int musicID, Action<int> completionCallback = null) { Get(musicID).playing = true; }

    public static void pause(int musicID) { Get(musicID).playing = false; }

    public static void seekTo(int musicID, int milliseconds) { Get(musicID).position = milliseconds; }

    public static void setLooping(int musicID, bool looping) { Get(musicID).looping = looping; }

    public static void setVolume(int musicID, float leftVolume, float rightVolume = -1.0f)
    {
        Track track = Get(musicID);
        track.leftVolume = leftVolume;
        track.rightVolume = rightVolume < 0.0f ? leftVolume : rightVolume;
    }

    public static bool isPlaying(int musicID) { return Get(musicID).playing; }

    public static void release(int musicID) { sTracks.Remove(musicID); }
}
