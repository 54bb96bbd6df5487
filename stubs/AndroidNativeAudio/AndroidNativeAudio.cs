// Stand-in for AndroidNativeAudio of the Android Native Audio plugin (the device's effect pool); it keeps loaded files and streams and plays nothing.
using System;
using System.Collections.Generic;

public static class AndroidNativeAudio
{
    class Stream
    {
        public int fileID;
        public bool playing;
        public float leftVolume;
        public float rightVolume;
    }

    static bool sPool;
    static readonly Dictionary<int, string> sFiles = new Dictionary<int, string>();
    static readonly Dictionary<int, Stream> sStreams = new Dictionary<int, Stream>();
    static int sNextFileID = 1;
    static int sNextStreamID = 1;

    public static int loadCount { get; private set; }
    public static int playCount { get; private set; }

    /// <summary>
    /// maxStreams is ignored here, so any number of streams can play at once; the plugin's pool
    /// limits concurrent streams to maxStreams.
    /// </summary>
    public static void makePool(int maxStreams = 16)
    {
        sPool = true;
    }

    public static void releasePool()
    {
        sPool = false;
        sStreams.Clear();
    }

    public static int load(string audioFile, bool usePersistentDataPath = false, Action<int> loadedCallback = null)
    {
        if (!sPool)
            throw new InvalidOperationException("makePool must come before load");
        int fileID = sNextFileID++;
        sFiles[fileID] = audioFile;
        loadCount++;
        if (loadedCallback != null)
            loadedCallback(fileID);
        return fileID;
    }

    public static int play(int fileID, float leftVolume = 1.0f, float rightVolume = -1.0f, int priority = 1, int loop = 0, float rate = 1.0f)
    {
        if (!sPool || !sFiles.ContainsKey(fileID))
            return -1;
        int streamID = sNextStreamID++;
        sStreams[streamID] = new Stream { fileID = fileID, playing = true, leftVolume = leftVolume, rightVolume = rightVolume < 0.0f ? leftVolume : rightVolume };
        playCount++;
        return streamID;
    }

    public static void setVolume(int streamID, float leftVolume, float rightVolume = -1.0f)
    {
        Stream stream;
        if (sStreams.TryGetValue(streamID, out stream))
        {
            stream.leftVolume = leftVolume;
            stream.rightVolume = rightVolume < 0.0f ? leftVolume : rightVolume;
        }
    }

    public static void pauseAll()
    {
        foreach (Stream stream in sStreams.Values)
            stream.playing = false;
    }

    public static void unload(int fileID)
    {
        sFiles.Remove(fileID);
    }
}
