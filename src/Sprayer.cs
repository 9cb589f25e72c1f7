/*
 * Switches a spray on and off. StartSpray enables its trigger collider, particles and looping
 * sound, and StopSpray disables them. The Extinguisher calls one of the two every frame.
 */
using UnityEngine;

public class Sprayer : MonoBehaviour
{
    private Collider2D sprayCollider;
    private ParticleSystem particles;
    private AudioSource audioSrc;

    private void Start ()
    {
        sprayCollider = GetComponent<Collider2D>();
        particles = GetComponentInChildren<ParticleSystem>();
        audioSrc = GetComponent<AudioSource>();
        
        // Starting disabled means overlaps with the spray register only while spraying.
        sprayCollider.enabled = false;
    }
	
	private void Update ()
    {
	
	}

    public void StartSpray()
    {
        sprayCollider.enabled = true;
        particles.Play();

        // The isPlaying check keeps the per-frame StartSpray calls from restarting the sound every
        // frame.
        if (!audioSrc.isPlaying)
        {
            audioSrc.Play();
            audioSrc.loop = true;
        }
    }

    public void StopSpray()
    {
        sprayCollider.enabled = false;
        particles.Stop();
        audioSrc.Stop();
        audioSrc.loop = false;
    }
}
