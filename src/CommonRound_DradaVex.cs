/*
 * Shows the round banner. Rounding writes the current round number, plays a sound and runs the
 * Round animation. ExitRounding moves the shared static counter on and sets the animator back to
 * "New State". Awake registers the singleton and resets the counter to 1.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommonRound_DradaVex : MonoBehaviour
{
	public int round;
	
	public static CommonRound_DradaVex Instance;

	public Text RoundText;

	/// <summary>
	/// Static, so the count is shared by every user of the class until Awake runs again.
	/// </summary>
	public static Int32 roundIndex;

    public AudioClip adRound;

    void Awake()
    {
        Instance = this;
        roundIndex = 1;
    }

    public void Rounding()
	{
        RoundText.text = "Round\n" + roundIndex;
        GetComponent<AudioSource>().PlayOneShot(adRound);
        GetComponent<Animator>().Play("Round");
	}
    public void ExitRounding() 
    {
        roundIndex++;
        GetComponent<Animator>().Play("New State");
    }

    public static CommonRound_DradaVex GetInstance()
    {
        return Instance;
    }
}
