/*
 * Plays short sound effects on this object's AudioSource, picked by a name string. Other objects
 * reach it through the static Instance, which is assigned only in Start and is null before then.
 */
using UnityEngine;

public class AudioManager_DradaVex : MonoBehaviour
{
    public static AudioManager_DradaVex Instance;
	
	public AudioClip adTutorial;
	public AudioClip adCard;
	public AudioClip adTray;
	public AudioClip adSelect;
	public AudioClip adKeyBoard;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }
    //효과음
	public void SoundStrat(string name)
	{
		// Each known name sets the source volume before playing its clip, with Tray quieter at
		// 0.2. A name that matches no case plays nothing.
		switch(name)
		{
		case "Tuto":
			GetComponent<AudioSource>().volume = 1;
			GetComponent<AudioSource>().PlayOneShot(adTutorial);
			break;
		case "Card":
			GetComponent<AudioSource>().volume = 1;
			GetComponent<AudioSource>().PlayOneShot(adCard);
			break;
		case "Tray":
			GetComponent<AudioSource>().volume = 0.2f;
			GetComponent<AudioSource>().PlayOneShot(adTray);
			break;
		case "Select":
			GetComponent<AudioSource>().volume = 1;
			GetComponent<AudioSource>().PlayOneShot(adSelect);
			break;
		case "KeyBoard":
			GetComponent<AudioSource>().volume = 1;
			GetComponent<AudioSource>().PlayOneShot(adKeyBoard);
			break;
		}
	}

    public static AudioManager_DradaVex GetInstance()
	{
	    return Instance;
    }
}
