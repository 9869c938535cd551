/*
 * Plays the splash exit sound in Init and, in SplashDestory, hides the object rather than
 * destroying it.
 */
using UnityEngine;

public class Fifth_SplashDestroy_DradaVex : MonoBehaviour {
    public AudioClip adOut;
	void Init () {
        GetComponent<AudioSource>().PlayOneShot(adOut);
	}
    void SplashDestory(){
        this.gameObject.SetActive(false);
    }
}
