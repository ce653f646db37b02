using System.Collections;
using UnityEngine;

public class Initiator_Particles : MonoBehaviour {

    public GameObject[] particle;
    ParticleSystem[] pSystem;

    /// <summary>
    /// pSystem is built in the same order as particle, so both arrays share indices and particle
    /// must not change after Awake.
    /// </summary>
    void Awake()
    {
        pSystem = new ParticleSystem[particle.Length];
        for (int i = 0; i < particle.Length; i++)
        {
            pSystem[i] = particle[i].GetComponent<ParticleSystem>();
        }
    }

    //PLAY PARTICLE
    public void PlayParticles(int particleID)
    {
        particle[particleID].SetActive(true);
        pSystem[particleID].Play();
    }

    //STOP PARTICLE
    public void StopParticles(int particleID)
    {
        // Stop lets live particles finish. The object is switched off only once isPlaying turns
        // false, so nothing vanishes mid-effect.
        pSystem[particleID].Stop();
        StartCoroutine(StopParticle(particleID));
    }

    //COROUTINE TO SHUT DOWN PARTICLES
    IEnumerator StopParticle(int id)
    {
        //keep on going until the particlesystem is done playing
        while (pSystem[id].isPlaying)
        {
            yield return null;
        }
        //SHUT DOWN THE PARTICLE GAMEOBJECT
        particle[id].SetActive(false);
    }

    //PLAY ALL PARTICLES
    public void PlayAllParticles()
    {
        for (int i = 0; i < particle.Length; i++)
        {
            particle[i].SetActive(true);
            pSystem[i].Play();
        }
    }

    //STOP ALL PARTICLES
    public void StopAllParticles()
    {
        for (int i = 0; i < particle.Length; i++)
        {
            pSystem[i].Stop();
            StartCoroutine("StopAllParticleSystem");
        }
    }

    //FUNCTION TO STOP ALL PARTICLES
    IEnumerator StopAllParticleSystem()
    {
        for (int i = 0; i < particle.Length; i++)
        {
            while (pSystem[i].isPlaying)
            {
                yield return null;
            }
            particle[i].SetActive(false);
        }
    }
}
