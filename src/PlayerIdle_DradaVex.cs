/*
 * Drives a lobby character. IdleTime sets its Animator parameters, PlayerNativeSize resizes its
 * image and plays its sound, and WinkTime sets animString to one of two values on every third
 * call.
 */
using UnityEngine;


public class PlayerIdle_DradaVex : MonoBehaviour {

    public int index;

    public string animString;
    public AudioClip adPlayerSound;

	void Start () {
	}

	void Update ()
    {

	}

    public void login()
    {
    }



        public void IdleTime()
    {
        gameObject.GetComponent<Animator>().SetInteger("STATE", 10);
        gameObject.GetComponent<Animator>().SetInteger(animString, 3);
    }

    public void PlayerNativeSize()
    {
        gameObject.GetComponent<UnityEngine.UI.Image>().SetNativeSize();

        LobbySound_DradaVex.GetInstance().SoundOn();
        GetComponent<AudioSource>().PlayOneShot(adPlayerSound);
    }

    public void WinkTime()
    {
        index++;
        if (index == 3)
        {
            // Random.Range with int arguments excludes the upper bound, so ran is 0 or 1, each
            // equally likely.
            int ran = Random.Range(0, 2);
            if (ran == 1)
            {
                gameObject.GetComponent<Animator>().SetInteger(animString, 1);
            }
            else
            {
                gameObject.GetComponent<Animator>().SetInteger(animString, 2);
            }
            index = 0;
        }
    }

}
