/*
 * Plays background music and sound effects loaded by name from Resources. It uses one AudioSource
 * for music, one shared AudioSource for effects, and any AudioSource a caller passes in for
 * positional sound. Loads finish in callbacks, so per-request data waits in fields until then: the
 * loop flag for music by name, AudioSources waiting for a preloaded clip by name, and the single
 * source waiting for a 3D sound. Music and sound are muted separately, and unmuting music replays
 * the last requested track, which is remembered even while muted.
 */
using UnityEngine;
using System.Collections.Generic;

using EvtaRio.Library;

namespace EvtaRio.Library
{
    public class AudioController : MonoBehaviour
    {
        public const string MUSIC_PATH = "Audio/Music/";
        public const string SOUND_PATH = "Audio/Sound/";

        private static AudioController instance = null;

        private MusicSetting RecentPlayedMusicSetting;
        private bool IsMusicMute;
        private bool IsSoundMute;
        private GameObject ThisController;
        private AudioSource AudioMusic;
        private AudioSource AudioSound;

        private AudioSource assignSound;
        private Dictionary<string, bool> loopSetting = new Dictionary<string, bool>();

        private Dictionary<string, List<AudioSource>> PreloadSoundParameter = new Dictionary<string, List<AudioSource>>();

        /// <summary>
        /// Returns an existing AudioController in the scene if there is one; otherwise it creates a
        /// GameObject holding one that survives scene loads.
        /// </summary>
        public static AudioController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<AudioController>();
                }

                if (instance == null)
                {
                    GameObject tGameObject = new GameObject("AudioController");
                    instance = tGameObject.AddComponent<AudioController>();
                    DontDestroyOnLoad(tGameObject);
                }
                return instance;
            }
        }

        private void Awake()
        {
            ThisController = gameObject;
            AudioMusic = ThisController.AddComponent<AudioSource>();
            AudioSound = ThisController.AddComponent<AudioSource>();
            AudioMusic.playOnAwake = false;
            AudioSound.playOnAwake = false;
            AudioMusic.volume = 1;
            AudioSound.volume = 1;
            DontDestroyOnLoad(gameObject);
        }

       

        public void SetMusic(bool pIsOn)
        {
            bool tIsMute = !pIsOn;
            // Acts only when the mute state really changes, e.g. SetMusic(false) while already
            // muted neither stops nor replays anything.
            if (tIsMute != IsMusicMute)
            {
                OnMusicSettingChanged(tIsMute);
            }
        }

        private void OnMusicSettingChanged(bool pCurrentIsMute)
        {
            IsMusicMute = pCurrentIsMute;
            if (IsMusicMute)
            {
                StopMusic();
            }
            else
            {
                ReplayMusic();
            }
        }

        public void SetSound(bool pIsOn)
        {
            // Only gates later PlaySound, PlaySoundNotSaveToClip and Play3DSound calls; sounds
            // already playing go on.
            IsSoundMute = !pIsOn;
        }

        public void PlayMusic(string musicName, bool isloop)
        {
            string tMusicName = musicName;

            // The setting is saved before the mute check, so ReplayMusic can start this track once
            // music is turned back on.
            RecentPlayedMusicSetting = new MusicSetting(tMusicName, isloop);
            // Removing first lets the same name be requested again without Dictionary.Add
            // throwing. The flag is read and removed again in OnLoadMusicFinished.
            if (loopSetting.ContainsKey(tMusicName)) loopSetting.Remove(tMusicName);
            loopSetting.Add(tMusicName, isloop);

            if (IsMusicMute)
            {
                return;
            }

            ResourceLoader.LoadMode tAssetMode = GetAssetBundleMode(musicName);
            ResourceLoader.LoadFrom(tAssetMode, MUSIC_PATH, tMusicName, OnLoadMusicFinished);
        }

        private ResourceLoader.LoadMode GetAssetBundleMode(string musicName)
        {
            // Every name currently loads from Resources; the name is not looked at.
            return ResourceLoader.LoadMode.RESOURCES;
        }

        private void OnLoadMusicFinished(string pMusic, Object pMusicObject)
        {
            // Pitch changed by SetMusicSpeed lasts only until the next track finishes loading.
            AudioMusic.pitch = 1f;//reset default music speed.
            AudioClip tAudioClip = pMusicObject as AudioClip;
            AudioMusic.clip = tAudioClip;
            AudioMusic.Play();
            AudioMusic.loop = loopSetting[pMusic];
            loopSetting.Remove(pMusic);
        }

        public void PreloadSound(string soundName, AudioSource audioSource)
        {
            if (!PreloadSoundParameter.ContainsKey(soundName)) { PreloadSoundParameter.Add(soundName, new List<AudioSource>()); }

            PreloadSoundParameter[soundName].Add(audioSource);
            ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES, SOUND_PATH, soundName, OnPreloadSoundFinished);
        }

        private void OnPreloadSoundFinished(string pSound, Object pSoundObject)
        {
            AudioClip tAudioClip = pSoundObject as AudioClip;
            List<AudioSource> tAudioSources = PreloadSoundParameter[pSound];
            // Sources are collected first and removed in a second pass, which avoids shifting the
            // list while it is being walked. Every source queued under the name gets the same
            // clip, and the list is left empty.
            List<AudioSource> tRemoveAudioSources = new List<AudioSource>();
            for (int i = 0; i < tAudioSources.Count; i++)
            {
                AudioSource tAudioSource = tAudioSources[i];
                tAudioSource.clip = tAudioClip;
                tRemoveAudioSources.Add(tAudioSource);
            }
            for (int j = 0; j < tRemoveAudioSources.Count; j++)
            {
                AudioSource tRemoveAudioSource = tRemoveAudioSources[j];
                PreloadSoundParameter[pSound].Remove(tRemoveAudioSource);
            }
        }

        public void PlaySound(string soundName)
        {
            if (IsSoundMute)
            {
                return;
            }

            ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES, SOUND_PATH, soundName, OnLoadSharedSoundFinished);
        }

        private void OnLoadSharedSoundFinished(string pSound, Object pSoundObject)
        {
            AudioClip tAudioClip = pSoundObject as AudioClip;
            // Keeping the clip on the shared source lets StopSound and Update act on it; Update
            // clears it once the source is no longer playing.
            AudioSound.clip = tAudioClip;
            AudioSound.PlayOneShot(AudioSound.clip);
        }

        public void PlaySoundNotSaveToClip(string soundName)
        {
            if (IsSoundMute)
            {
                return;
            }

            ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES, SOUND_PATH, soundName, OnLoadSharedSoundFinishedNotSaveToClip);
        }

        private void OnLoadSharedSoundFinishedNotSaveToClip(string pSound, Object pSoundObject)
        {
            AudioClip tAudioClip = pSoundObject as AudioClip;
            // Unlike OnLoadSharedSoundFinished, this leaves the shared source's clip as it was.
            AudioSound.PlayOneShot(tAudioClip);
        }

        public void Play3DSound(AudioSource audioSource, string soundName)
        {
            if (IsSoundMute)
            {
                return;
            }

            // A source that already holds a clip with this name plays at once with no load. This
            // relies on the clip's name matching the requested sound name.
            if (audioSource.clip != null && audioSource.clip.name == soundName)
            {
                PlaySoundBySelfClip(audioSource);
            }
            else
            {
                // assignSound holds a single source, and the load callback plays on whichever
                // source was stored last.
                assignSound = audioSource;
                ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES, SOUND_PATH, soundName, OnLoadAssignSoundFinished);
            }
        }

        private void OnLoadAssignSoundFinished(string pSound, Object pSoundObject)
        {
            AudioClip tAudioClip = pSoundObject as AudioClip;
            assignSound.clip = tAudioClip;
            PlaySoundBySelfClip(assignSound);
        }

        private void PlaySoundBySelfClip(AudioSource pAudioSource)
        {
            pAudioSource.PlayOneShot(pAudioSource.clip);
        }

        public void ReplayMusic()
        {
            if (RecentPlayedMusicSetting != null)
            {
                string tName = RecentPlayedMusicSetting.Name;
                // Goes back through PlayMusic, so the track is loaded again and starts from the
                // beginning.
                PlayMusic(tName, RecentPlayedMusicSetting.IsLoop);
            }
        }

        public void StopMusic()
        {
            AudioMusic.clip = null;
            AudioMusic.Stop();
        }

        public void PlayDefaultClick()
        {
            PlaySound(SoundType.click_01.ToString());
        }

        public void PlayDefaultCancel()
        {
            PlaySound(SoundType.click_02.ToString());
        }

        /// <summary>
        /// Stops and clears only while the shared source is playing; a clip that has finished is
        /// left for Update to clear.
        /// </summary>
        public void StopSound()
        {
            if (AudioSound.isPlaying)
            {
                AudioSound.Stop();
                AudioSound.clip = null;
            }
        }

        public void PlayTimeSound()
        {
            PlaySound(SoundType.mission_ticking_01.ToString());
        }

        public void PlayDefaultBuff3DSound(AudioSource targetAudioSource)
        {
            // Both calls start a load. PreloadSound sets the clip on the source when it arrives,
            // and Play3DSound plays it, loading again unless the source already holds a clip of
            // that name.
            PreloadSound(SoundType.skill_buff_01.ToString(), targetAudioSource);
            Play3DSound(targetAudioSource, SoundType.skill_buff_01.ToString());
        }

        public void PlayDefaultDeBuff3DSound(AudioSource targetAudioSource)
        {
            PreloadSound(SoundType.skill_debuff_01.ToString(), targetAudioSource);
            Play3DSound(targetAudioSource, SoundType.skill_debuff_01.ToString());
        }

        private void Update()
        {
            // Frees the shared source's clip once nothing is playing, so a finished sound does not
            // stay assigned.
            if (AudioSound.clip != null && !AudioSound.isPlaying)
            {
                AudioSound.clip = null;
            }
        }

        public bool GetMusicMute()
        {
            return IsMusicMute;
        }

        public bool GetSoundMute()
        {
            return IsSoundMute;
        }

        public void SetMusicSpeed(float speed)
        {
            AudioMusic.pitch = speed;
        }

        /// <summary>
        /// Holds the name and loop flag of the last requested track, for ReplayMusic.
        /// </summary>
        private class MusicSetting
        {
            public MusicSetting(string pName, bool pIsLoop)
            {
                Name = pName;
                IsLoop = pIsLoop;
            }

            public string Name { get; private set; }
            public bool IsLoop { get; private set; }
        }

        /// <summary>
        /// Entries become resource file names through ToString, so renaming an entry changes which
        /// file under SOUND_PATH is loaded.
        /// </summary>
        public enum SoundType
        {
            crush_big,
            crush_small,
            grass_center,
            music_interval,
            rubber_block_big,
            rubber_block_small,
            rubber_fly,
            rubber_ripple,
            rubber_stretch,
            rubber_throw,
            slime_attack,
            slime_walk,
            wall_hit,
            welcome,

            click_01,
            click_02,
            mission_ticking_01,
            skill_aoe_01,
            skill_buff_01,
            skill_debuff_01,
            skill_debuff_02,
            skill_process_01,
            skill_process_02,
            skill_projectile_01,
            skill_report_01,
            skill_spawn_unit_01,
            skill_wall_01,
            unit_behit_rubber,
            unit_die_rubber,
            unit_footpace_rubber,
            unit_jump_rubber,
            unit_lay_rubber,
            unit_projectile_rubber_01,
            unit_projectile_rubber_02,
            in_time_01,
            in_time_02,
            in_time_03,
            big_time_04,
        }
    }
}
