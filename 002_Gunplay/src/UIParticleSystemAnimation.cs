/*
 * Plays a child particle effect on the UI layer and lets a click anywhere over it skip the effect.
 * Start adds a stretched, transparent panel with an Image and a Button; clicking it stops the
 * effect and the sound, fires PlayCompleteCallback and destroys the object. Otherwise Update fires
 * the callback once after CallbackTime seconds and destroys the object when the particles stop.
 */
using UnityEngine;
using System;
using EvtaRio.Library;
using UnityEngine.UI;

public class UIParticleSystemAnimation : MonoBehaviour, IJoystickController
{
    public float CallbackTime;
    public Action PlayCompleteCallback;
    private ParticleSystem Particle;
    private float PlayTime;

    void Start()
    {
        GameObject Panel = new GameObject("Panel");
        Panel.transform.SetParent(transform);
        Panel.AddComponent<CanvasRenderer>();
        var image = Panel.AddComponent<Image>();
        // Alpha 0 hides the panel, but an Image stays a raycast target, so it still catches
        // clicks.
        image.color = new Color32(0, 0, 0, 0);
        RectTransform PanelRect = Panel.GetComponent<RectTransform>();
        PanelRect.anchorMin = new Vector2(0, 0);
        PanelRect.anchorMax = new Vector2(1, 1);
        PanelRect.pivot = new Vector2(0.5f, 0.5f);
        PanelRect.anchoredPosition = new Vector3(0, 0, 0);
        PanelRect.position = new Vector3(0, 0, 0);
        PanelRect.SetPosition_Z(0);
        PanelRect.SetLocalPosition_Z(0);
        var button = Panel.AddComponent<Button>();
        button.onClick.AddListener(StopParticleSystem);
        gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));
        Particle = gameObject.GetComponentInChildren<ParticleSystem>();
        PlayTime = 0f;
        Particle.Play();
        
    }

    private void StopParticleSystem()
    {
        Particle.Stop();
        AudioController.Instance.StopSound();
        if(PlayCompleteCallback != null)
        {
            PlayCompleteCallback();
        }
        
        Destroy(gameObject);
    }

    void Update()
    {
        if (Particle.isPlaying)
        {
            if (PlayTime >= CallbackTime)
            {
                if (PlayCompleteCallback != null)
                {
                    PlayCompleteCallback();
                    // Because the callback is cleared here, a later click skips it; a click before
                    // CallbackTime fires it from StopParticleSystem instead.
                    PlayCompleteCallback = null;
                }
            }
            else
            {
                PlayTime += Time.deltaTime;
            }
        }

        if (!Particle.isPlaying)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 當物件啟動時執行
    /// </summary>
    void OnEnable()
    {

    }
}
