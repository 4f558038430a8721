/*
 * Drives a helicopter prop's sound and exit motion. Start caches the audio source, sprite and
 * alive player-camp characters and subscribes to GAME_START, which plays or stops the sound based
 * on IdleState.IsStartBattle. Each frame, Update ties the pitch to the time scale and sets the
 * volume from the distance to the nearest cached character within a configured range.
 * HelicopterLeftPerformance pushes the object forward for two seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EvtaRio.Library;
using CynoFen;
using Gunplay;
using Gunplay.Data;
using System;

namespace Gunplay.Game
{
    public class HelicopterPerformanceController : MonoBehaviour
    {
        [HideInInspector]
        public AudioSource audioSource = null;

        SpriteRenderer spriteRenderer = null;

        List<CharacterInputController> charList;

        void Start()
        {
            audioSource = gameObject.GetComponentInChildren<AudioSource>();
            audioSource.Stop();
            EventCenter.AddListener(GameEvent.GAME_START, OnGameStart);
            spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
            // The character list is read once at start, so characters added later are not used for
            // the volume.
            charList = TrueSyncHolder.Instance.GetAlivePartnersList(GameplayCamp.PlayerCamp);
        }

        public void HelicopterLeftPerformance()
        {
            float nowSpeed = 1;
            Vector3 TempV3 = gameObject.transform.localPosition;
            // The tweened value itself is not used for movement; the 2 s tween, with
            // SetUpdate(true) so it ignores time scale, only calls OnUpdate, which moves 0.8 units
            // forward per tween update.
            Tweener showEffectTweener = DOTween.To(() => nowSpeed, x => nowSpeed = x, 0, 2f).SetUpdate(true).OnUpdate(() =>
            {
                TempV3 += gameObject.transform.forward * 0.8f;
                gameObject.transform.localPosition = TempV3;
            });
        }

        void OnGameStart(EventData ed)
        {
            if (audioSource == null) { return; }
            if (IdleState.IsStartBattle == false)
            {
                audioSource.Stop();
            }
            else
            {
                audioSource.Play();
            }
        }
        void Update()
        {
            float VolumeScale = 1;
            // Pitch follows Time.timeScale, so slow motion lowers the rotor sound.
            audioSource.pitch = Time.timeScale;
            SoundRange(ref VolumeScale);
            audioSource.volume = VolumeScale;
        }

        void OnDestroy()
        {
            EventCenter.RemoveListener(GameEvent.GAME_START, OnGameStart);
        }

        //設定聲音的範圍
        bool SoundRange(ref float volume)
        {
            // The range is read from config each frame; only characters closer than it count, and
            // the nearest one sets the volume.
            bool Trigger = false;
            ConfigData Disconfig = ConfigDataManager.Instance.Find("Helicopter_Sound_Range"); 
            float SoundRangeDis = Disconfig.Value.ToFloat();
            float minLength = float.MaxValue;
            // With no characters, or none in range, the volume falls to 0.
            if (0 < charList.Count)
            {
                foreach (CharacterInputController TmpChar in charList)
                {
                    float Length = Vector3.Distance(gameObject.transform.position, TmpChar.transform.position);
                    //有進入到範圍才開始計算
                    if (Length < SoundRangeDis)
                    {
                        if (minLength > Length)
                        {
                            minLength = Length;
                        }
                        Trigger = true;
                    }
                }
            }
            if (Trigger == true)
            {
                // Volume falls off linearly: with a range of 100 and the nearest character at 25,
                // volume = (100 - 25) / 100 = 0.75.
                volume = (SoundRangeDis - minLength) / SoundRangeDis;
            }
            else
            {
                volume = 0;
            }
            return Trigger;
        }
    }
}
