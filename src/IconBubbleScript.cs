/*
 * Plays the assigned clip once at a random pitch between 0.85 and 1.2 each time playOnBubble is
 * called.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class IconBubbleScript : MonoBehaviour
{
    public AudioClip clip;

    public void playOnBubble()
    {
        audio.pitch = Random.Range(0.85f, 1.2f);
        audio.PlayOneShot(clip);
    }
}
