/*
 * Plays the entry sound for a spawned fish and turns on the start effect that matches its lane,
 * which the fish's name "0" to "3" selects. FishDestroy turns on the matching end effect in state
 * 1 and then destroys the fish.
 */
using UnityEngine;

public class Fifth_Fish_DradaVex : MonoBehaviour {
    public GameObject[] startEffect;
    public GameObject[] endEffect;
    public AudioClip adIn;
    // Use this for initialization
    void Start () {
        GetComponent<AudioSource>().PlayOneShot(adIn);
        // Any name other than "0" to "3" plays the sound but turns on no effect.
        switch(this.gameObject.name){
            case "0":{
                startEffect[0].SetActive(true);
                startEffect[0].GetComponent<Animator>().SetInteger("STATE", 0);
                break;
            }
            case "1":{
                startEffect[1].SetActive(true);
                startEffect[1].GetComponent<Animator>().SetInteger("STATE", 0);
                break;
            }
            case "2":{
                startEffect[2].SetActive(true);
                startEffect[2].GetComponent<Animator>().SetInteger("STATE", 0);
                break;
            }
            case "3":{
                startEffect[3].SetActive(true);
                startEffect[3].GetComponent<Animator>().SetInteger("STATE", 0);
                break;
            }
        }
    }

    void FishDestroy(){
        switch(this.gameObject.name){
            case "0":{
                endEffect[0].SetActive(true);
                endEffect[0].GetComponent<Animator>().SetInteger("STATE", 1);
                break;
            }
            case "1":{
                endEffect[1].SetActive(true);
                endEffect[1].GetComponent<Animator>().SetInteger("STATE", 1);
                break;
            }
            case "2":{
                endEffect[2].SetActive(true);
                endEffect[2].GetComponent<Animator>().SetInteger("STATE", 1);
                break;
            }
            case "3":{
                endEffect[3].SetActive(true);
                endEffect[3].GetComponent<Animator>().SetInteger("STATE", 1);
                break;
            }
        }
        Destroy(this.gameObject);
    }
}
