/*
 * Sends a glitter sprite back and forth along x without end, toward -910 when glitterNum is 1 and
 * toward 910 otherwise. The speed is a random 1–2 s per leg.
 */
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class Fifth_Glitter_DradaVex : MonoBehaviour {
    public int glitterNum;
    // Use this for initialization
    void Start () {
        if(glitterNum == 1){
            float random = Random.Range(1.0f, 2.0f);
            transform.DOLocalMoveX(-910f, random).SetLoops(-1, LoopType.Yoyo);
        }else{
            float random = Random.Range(1.0f, 2.0f);
            transform.DOLocalMoveX(910f, random).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
