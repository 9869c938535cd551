/*
 * Keeps the object swaying along local x between 1.4 and -1.4 without end. After a first 0.3 s
 * move, each leg takes a random 0.1–1.0 s and then schedules the next leg on completion.
 */
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class Fifth_Pool_DradaVex : MonoBehaviour {
    private int index = 0;
    void Start () {
        transform.DOLocalMoveX(1.4f, 0.3f).SetEase(Ease.Linear).OnComplete(SpeedChange);
    }

    void SpeedChange () {
        float random = Random.Range(0.1f,1.0f);
        // index 0 heads to -1.4 and index 1 heads back to 1.4. It advances after each choice, so
        // the direction alternates.
        if(index%2==0){
            transform.DOLocalMoveX(-1.4f, random).SetEase(Ease.Linear).OnComplete(SpeedChange);
        }
        if(index%2==1){
            transform.DOLocalMoveX(1.4f, random).SetEase(Ease.Linear).OnComplete(SpeedChange);
        }
        index ++;
    }
}
