/*
 * Sets the object's AudioSource mute flag from the global sound-mute setting at Awake, then passes
 * the source to AudioEnlarger.
 */
using UnityEngine;
using EvtaRio.Library;
using Gunplay.Game;

[RequireComponent(typeof(AudioSource))] //確認音效文件的存在
public class AudioSoundController : MonoBehaviour
{
    private void Awake()
    {
        var source = gameObject.GetComponent<AudioSource>();
        if (source == null)
        {
            return;
        }

		if(AudioController.Instance.GetSoundMute())
		{
			source.mute = true;
		}
		else
		{
			source.mute = false;
		}

		AudioEnlarger.EnlargeIfNeeded(source);
    }
}
