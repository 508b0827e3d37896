/*
 * Plays one audio source chosen at random; the integer Random.Range excludes Length.
 */
using UnityEngine;

public class RandomSound : MonoBehaviour
{
    public AudioSource[] sources;

    public void Play()
    {
        sources[Random.Range(0, sources.Length)].Play();
    }

}
