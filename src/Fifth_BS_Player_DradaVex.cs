/*
 * Controls one cat in the lane row. It bobs at rest and, whenever a fish named "0" to "3" reaches
 * it, either dodges or attacks, following a pattern the manager set for the round. SettingPlayer
 * must run before fish arrive: OnTriggerEnter2D reads arraySetting at colCount, and SettingPlayer
 * is where colCount goes back to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Random = UnityEngine.Random;

public class Fifth_BS_Player_DradaVex : MonoBehaviour {
    private Animator anim;
    public int playerNum;
    /// <summary>
    /// One entry per fish wave: 1 means attack and 0 means dodge.
    /// </summary>
    public int[] arraySetting;
    public int colCount;
    public AudioClip adCat;
    // Use this for initialization
    void Start () {
        anim = this.gameObject.GetComponent<Animator>();
        StartCoroutine("IdleTime");
    }

    /// <summary>
    /// Builds count ones padded with zeros up to round entries, then draws them out at random into
    /// arraySetting. For example, count 2 and round 5 give [1,1,0,0,0], which might end up as
    /// [0,1,0,0,1]. If count exceeds round, only round of the ones are drawn.
    /// </summary>
    public void SettingPlayer(int count, int round){
        List<int> iArraySetting = new List<int>();
        arraySetting = new int[round];
        colCount = 0;
        for(int i=0; i<count; i++){
            iArraySetting.Add(1);
        }
        for(int i=iArraySetting.Count; i<round; i++){
            iArraySetting.Add(0);
        }
        for(int j=0; j<round; j++){
            int random = Random.Range(0, iArraySetting.Count);
            int tmpChk = iArraySetting[random];
            iArraySetting.RemoveAt(random);
            arraySetting[j] = tmpChk;
        }
    }

    /// <summary>
    /// Resting bob between y 235 and 240 every half second, kept behind other siblings at index 1.
    /// </summary>
    IEnumerator IdleTime(){
        transform.DOPause();
        while(true){
            anim.SetInteger( "State" , 0);
            this.gameObject.GetComponent<RectTransform>().SetSiblingIndex(1);
            transform.localPosition = new Vector2(transform.localPosition.x, 235.0f);
            yield return new WaitForSeconds(0.3f);
            transform.localPosition = new Vector2(transform.localPosition.x, 240.0f);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Jumps to this player's fixed attack spot at y 220 and picks attack state 1, 3 or 4 at
    /// random.
    /// </summary>
    public void AttackTime(){
        switch(playerNum){
            case 0: {
                this.gameObject.transform.localPosition = new Vector3(-570, 220, 0); 
            break;
            }
            case 1: {
                this.gameObject.transform.localPosition = new Vector3(-184, 220, 0);
            break;    
            }
            case 2: {
                this.gameObject.transform.localPosition = new Vector3(200, 220, 0);
            break;    
            }
            case 3: {
                this.gameObject.transform.localPosition = new Vector3(575, 220, 0); 
            break;   
            }
        }
    	int random = Random.Range(0,3); 
        if(random == 0){
    	    anim.SetInteger( "State" , 1);
        }else if(random == 1){
            anim.SetInteger( "State" , 3);
        }else if(random == 2){
            anim.SetInteger( "State" , 4);
        }
    }

    private void OnTriggerEnter2D(Collider2D col) {
        // Only the fish spawned by the manager carry these names, so other colliders are ignored.
        if(col.gameObject.name == "0" || col.gameObject.name == "1" || col.gameObject.name == "2" || col.gameObject.name == "3"){
            StopCoroutine("IdleTime");
            this.gameObject.GetComponent<RectTransform>().SetSiblingIndex(2);
            // Each trigger uses the next pattern entry. More triggers than round within one round
            // would read past the end of arraySetting.
            switch(arraySetting[colCount]){
                    case 0: {
                        anim.SetInteger( "State" , 2);
                        this.gameObject.transform.DOLocalMoveY(231.0f, 0.1f).SetEase(Ease.OutBack);
                    break;
                    }
                    case 1: {
                        AttackTime();
                        GetComponent<AudioSource>().PlayOneShot(adCat);
                    break;    
                    }
            }
            colCount ++;
        }
    }

    private void SetDepth() {
        this.gameObject.GetComponent<RectTransform>().SetSiblingIndex(10);    
    }

}
