/*
 * Chains moves, a rotation and a scale into one looping sequence.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(target.DOMoveY(2, 1));           // Go up
        seq.Join(target.DORotate(new Vector3(0, 135, 0), 1));   // Rotate at the same time
        seq.Append(target.DOScaleY(0.2f, 1));       // Scale it
        // Duration is 2 seconds here, so the X move spans both steps; four yoyo loops play
        // forward, back, forward, back.
        seq.Insert(0, target.DOMoveX(4, seq.Duration()).SetRelative());
        seq.SetLoops(4, LoopType.Yoyo);
    }
}
