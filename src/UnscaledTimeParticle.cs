/*
 * Keeps a particle system animating during a pause by simulating it with real elapsed time
 * whenever timeScale is at or below 0.001.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour {
    double lastTime;
    ParticleSystem particle;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        // Ignore non Realtime calls
        if (Time.timeScale > 0.001f)
        {
            // lastTime follows real time while the game runs, so the first paused frame simulates
            // one frame's gap, not all the time since Start.
            lastTime = Time.realtimeSinceStartup;
            return;
        }

        float timeDif = Time.realtimeSinceStartup - (float)lastTime;
        // Advances the effect and its children from their current state without restarting; frames
        // 0.016 s apart advance it 0.016 s each.
        particle.Simulate(timeDif, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
