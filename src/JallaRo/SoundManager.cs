/*
 * Manages the game's background music and sound effects through two native Android audio APIs, one
 * for looping music and one for short effects. Initialize loads every clip once into a two-level
 * map keyed by sound type and then by eSound, and reads the music and sound on/off settings from
 * PlayerPrefs into DataManager. SoundPlay and PlayBGM look up the stored handle and check those
 * DataManager flags before playing. PlayBGM and StopBGM share m_eNowBGM so that only one track is
 * active at a time. OnApplicationQuit releases every handle and then the effect pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DrariVel;
using JallaRo;

namespace JallaRo
{
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// The outer key is BGM or SOUND, and each AndroidSoundObject keeps its native handle at
        /// vSoundIndexs[0]. The map stays null until Initialize runs, so SoundPlay, PlayBGM and
        /// StopBGM throw if they are called before it.
        /// </summary>
        private Dictionary<SoundType, Dictionary<eSound, AndroidSoundObject>> mJallaRoList;

        private static SoundManager _instance = null;
        /// <summary>
        /// Returns the instance already in the scene or, failing that, creates one on a new
        /// GameObject. Only a component created here is marked DontDestroyOnLoad; one found in the
        /// scene keeps its scene's lifetime.
        /// </summary>
        public static SoundManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<SoundManager>();

                    if (_instance == null)
                    {
                        GameObject container = new GameObject("SoundManager");
                        DontDestroyOnLoad(container);
                        _instance = container.AddComponent<SoundManager>();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Makes Initialize run its body once, so clips are not loaded twice. That matters because
        /// Dictionary.Add throws on a key that is already present.
        /// </summary>
        private bool InitFlag = false;
        /// <summary>
        /// Holds the track that is playing, or None. PlayBGM compares against it to skip requests
        /// for the same track, and StopBGM resets it.
        /// </summary>
        private eSound m_eNowBGM = eSound.None;
        private int GunPlayIndex = 0;

        public void Initialize()
        {
            if (InitFlag == false)
            {
                m_eNowBGM = eSound.None;
                mJallaRoList = new Dictionary<SoundType, Dictionary<eSound, AndroidSoundObject>>();
                // The effect pool is created before any AddSound load, and OnApplicationQuit
                // releases it last.
                AndroidNativeAudio.makePool(16);

                // Music goes through ANAMusic and effects through AndroidNativeAudio, each into
                // its own inner map. Every eSound may appear only once, because a repeated key
                // throws inside Add.
                AddBGM(eSound.TitleBGM, "title.mp3");
                AddBGM(eSound.DungeonBGM, "dungeon.mp3");
                AddBGM(eSound.DungeonBGM2, "dungeon2.ogg");
                AddBGM(eSound.SpecialDungeonBGM, "special_dungeon.mp3");
                AddBGM(eSound.VillageBGM, "village.mp3");

                AddSound(eSound.Door, "door.mp3");
                AddSound(eSound.Hit1, "hit1.mp3", 2);
                AddSound(eSound.Hit2, "hit2.mp3", 2);
                AddSound(eSound.Hit3, "hit3.mp3", 2);
                AddSound(eSound.Hit4, "hit4.mp3", 2);
                AddSound(eSound.Hit5, "hit5.mp3", 2);
                AddSound(eSound.Hit6, "hit6.mp3", 2);
                AddSound(eSound.Hit7, "hit7.mp3", 2);
                AddSound(eSound.ButtonClick, "buttonclick.ogg", 2);
                AddSound(eSound.AchievementGet, "achievement_get.ogg", 2);
                AddSound(eSound.ItemGet, "item_get.ogg", 5);
                AddSound(eSound.ReinforceMaterial, "reinforce1.ogg", 2);
                AddSound(eSound.SkillUse, "skilluse.mp3", 2);
                AddSound(eSound.DoubleAttack, "doubleattack.ogg", 2);
                AddSound(eSound.TripleAttack, "tripleattack.ogg", 2);
                AddSound(eSound.BackButtonClick, "backbutton.ogg", 2);
                AddSound(eSound.AbilityReset, "ability_reset.mp3");
                AddSound(eSound.BossStart, "boss_start.mp3");
                AddSound(eSound.ConstructureComplete, "constructure_complete.mp3");
                AddSound(eSound.Disassamble, "disassamble.mp3");
                AddSound(eSound.HeroHouseLevelUp, "herohouse_levelup.mp3");
                AddSound(eSound.JobReinforce, "job_reinforce.mp3");
                AddSound(eSound.LegendItemGet, "legend_item_get.mp3");
                AddSound(eSound.LevelupPopupLevelUp, "leveluppopup_levelup.mp3", 2);
                AddSound(eSound.ReinforceComplete, "reinforce_complete.mp3");
                AddSound(eSound.ReinforceFailed, "reinforce_failed.mp3");
                AddSound(eSound.ReinforceSuccess, "reinforce_success.mp3");
                AddSound(eSound.Repair, "repair.mp3", 2);
                AddSound(eSound.Sell, "sell.mp3", 2);
                AddSound(eSound.SkillUsePossible, "skill_use_possible.mp3", 5);
                AddSound(eSound.SlideButton, "slidebutton.mp3");
                AddSound(eSound.Mix, "mix.mp3");
                AddSound(eSound.Gamble, "gamble.mp3");

                InitFlag = true;


                // 플레이어 프레프에 값이 있으면 불러오고 없으면 설정값 생성
                if (PlayerPrefs.HasKey("BGM"))
                {
                    // Any stored value other than 1 counts as off; for example, 0 sets mBGMFlag to
                    // false.
                    if (PlayerPrefs.GetInt("BGM") == 1)
                        DataManager.instance.mBGMFlag = true;
                    else
                        DataManager.instance.mBGMFlag = false;
                }
                else
                {
                    // On first launch the setting defaults to on and is written out at once, so
                    // the next launch takes the HasKey branch.
                    PlayerPrefs.DeleteKey("BGM");
                    PlayerPrefs.SetInt("BGM", 1);
                    PlayerPrefs.Save();
                    DataManager.instance.mBGMFlag = true;
                }

                if (PlayerPrefs.HasKey("Sound"))
                {
                    if (PlayerPrefs.GetInt("Sound") == 1)
                        DataManager.instance.mSoundFlag = true;
                    else
                        DataManager.instance.mSoundFlag = false;
                }
                else
                {
                    PlayerPrefs.DeleteKey("Sound");
                    PlayerPrefs.SetInt("Sound", 1);
                    PlayerPrefs.Save();
                    DataManager.instance.mSoundFlag = true;
                }
            }
        }

        /// <summary>
        /// Loads one music file, stores its handle and marks it as looping. The first call creates
        /// the BGM inner map: TitleBGM creates it, and every later track is added to it.
        /// </summary>
        void AddBGM(eSound sound, string path, int soundCount = 1, float startTime = 0.0f)
        {
            int index = ANAMusic.load(path, false, true, null, false);
            AndroidSoundObject soundObject = new AndroidSoundObject();
            soundObject.vSoundIndexs.Add(index);

            if (mJallaRoList.ContainsKey(SoundType.BGM))
            {
                mJallaRoList[SoundType.BGM].Add(sound, soundObject);
                ANAMusic.setLooping(index, true);
            }
            else
            {
                // 리스트 생성 및 추가
                Dictionary<eSound, AndroidSoundObject> temp = new Dictionary<eSound, AndroidSoundObject>();
                temp.Add(sound, soundObject);
                mJallaRoList.Add(SoundType.BGM, temp);
                ANAMusic.setLooping(index, true);
            }
        }

        /// <summary>
        /// Loads one effect through AndroidNativeAudio and files its handle under the SOUND map.
        /// The first call creates that map.
        /// </summary>
        void AddSound(eSound sound, string path, int soundCount = 1, float startTime = 0.0f )
        {
            AndroidSoundObject soundObject = new AndroidSoundObject();

            // The loop body runs once, so vSoundIndexs holds a single handle, which SoundPlay and
            // OnApplicationQuit read at index 0.
            for (int i = 0; i < 1; i++)
            {
                int index = AndroidNativeAudio.load(path, false);
                soundObject.vSoundIndexs.Add(index);
            }

            if (mJallaRoList.ContainsKey(SoundType.SOUND))
            {
                mJallaRoList[SoundType.SOUND].Add(sound, soundObject);
            }
            else
            {
                // 리스트 생성 및 추가
                Dictionary<eSound, AndroidSoundObject> temp = new Dictionary<eSound, AndroidSoundObject>();
                temp.Add(sound, soundObject);
                mJallaRoList.Add(SoundType.SOUND, temp);
            }
        }

        /// <summary>
        /// Does nothing when the sound setting is off or when the effect was never added. Each call
        /// starts a new stream from the effect's one loaded handle.
        /// </summary>
        public void SoundPlay(eSound sound, float volume = 1.0f)
        {
            if (DataManager.instance.mSoundFlag == false)
                return;

            if (mJallaRoList[SoundType.SOUND].ContainsKey(sound))
            {
                // Playback starts at 1.0, and the next line sets that stream to half the asked
                // volume.
                int index = AndroidNativeAudio.play(mJallaRoList[SoundType.SOUND][sound].vSoundIndexs[0], 1.0f, -1.0f, 1, 0, 1.0f);
                // The handle returned by play identifies the stream just started, not the loaded
                // clip, so the volume applies only to this playback.
                AndroidNativeAudio.setVolume(index, 0.5f * volume, -1.0f);
            }
        }

        public void PlayBGM(eSound BGMIndex, float volume = 1.0f)
        {
            // This check comes before the flag check, so a request for the current track returns
            // even when mBGMFlag is off.
            if (m_eNowBGM == BGMIndex)
                return;

            // With music off, any playing track is paused and m_eNowBGM becomes None, so the first
            // call after music is re-enabled starts a track.
            if (DataManager.instance.mBGMFlag == false)
            {
                StopBGM();
                return;
            }

            // Stop.
            if (m_eNowBGM != eSound.None)
            {
                StopBGM();
            }

            if (mJallaRoList[SoundType.BGM].ContainsKey(BGMIndex))
            {
                ANAMusic.setVolume(mJallaRoList[SoundType.BGM][BGMIndex].vSoundIndexs[0], volume, -1.0f);
                
                // StopBGM pauses rather than stops, so without this seek a track that is played
                // again would resume from where it was paused.
                ANAMusic.seekTo(mJallaRoList[SoundType.BGM][BGMIndex].vSoundIndexs[0], 0);

                if (mJallaRoList[SoundType.BGM].ContainsKey(BGMIndex) == true)
                {
                    ANAMusic.play(mJallaRoList[SoundType.BGM][BGMIndex].vSoundIndexs[0]);
                    // The track is recorded only once it has started; an eSound with no loaded
                    // track leaves m_eNowBGM at None.
                    m_eNowBGM = BGMIndex;
                }
            }
        }

        public void StopBGM()
        {
            // Walks the enum values from TitleBGM to VillageBGM, which requires every music entry
            // to lie in that contiguous range. Pausing keeps each track's position, and PlayBGM
            // resets it.
            for (int i = (int)eSound.TitleBGM; i <= (int)eSound.VillageBGM; i++)
            {
                if (mJallaRoList[SoundType.BGM].ContainsKey((eSound)i) == true)
                {
                    if (ANAMusic.isPlaying(mJallaRoList[SoundType.BGM][(eSound)i].vSoundIndexs[0]) == true)
                        ANAMusic.pause(mJallaRoList[SoundType.BGM][(eSound)i].vSoundIndexs[0]);
                }
            }

            m_eNowBGM = eSound.None;
        }

        void OnApplicationQuit()
        {
            // Any exception from the release calls is swallowed, so quitting is not interrupted.
            // The effect loop expects the effect enum values to run in one block from Door to
            // Gamble. The pool is released last, once its streams are paused and unloaded.
            try
            {
                // Music handles belong to ANAMusic and are released one by one, using the same
                // range as StopBGM.
                for (int i = (int)eSound.TitleBGM; i <= (int)eSound.VillageBGM; i++)
                {
                    if (mJallaRoList[SoundType.BGM].ContainsKey((eSound)i) == true)
                    {
                        ANAMusic.release(mJallaRoList[SoundType.BGM][(eSound)i].vSoundIndexs[0]);
                    }
                }

                AndroidNativeAudio.pauseAll();

                for (int i = (int)eSound.Door; i <= (int)eSound.Gamble; i++)
                {
                    if (mJallaRoList[SoundType.SOUND].ContainsKey((eSound)i) == true)
                    {
                        AndroidNativeAudio.unload(mJallaRoList[SoundType.SOUND][(eSound)i].vSoundIndexs[0]);
                    }
                }
            }
            catch (Exception)
            {

            }

            // This call sits outside the try, so it still runs when a release step throws,
            // including when Initialize never ran and the map is null.
            AndroidNativeAudio.releasePool();
        }
    }
}
