using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{

    public ParticleSystem particleSystem;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale < 0.01F && particleSystem != null)
        {
            particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
