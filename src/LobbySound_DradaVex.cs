/*
 * Plays the jelly change clip through a static instance.
 */
using UnityEngine;

public class LobbySound_DradaVex : MonoBehaviour
{

    public static LobbySound_DradaVex Instance;

    public AudioClip adJellyChange;

    void Start()
    {
        // Set in Start, so Instance is null until the first Start runs, and a later copy replaces
        // it.
        Instance = this;
    }

    public void SoundOn()
    {
        GetComponent<AudioSource>().PlayOneShot(adJellyChange);
    }


    public static LobbySound_DradaVex GetInstance()
    {
        return Instance;
    }
}
