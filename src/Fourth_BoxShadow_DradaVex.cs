/*
 * The shadow under a falling box: it grows to full size over the box's fall time and takes the
 * name NextRound looks for, the box's own name followed by "shadow".
 */
using UnityEngine;
using DG.Tweening;

public class Fourth_BoxShadow_DradaVex : MonoBehaviour
{
    public void ShadowMake(float duration, int count)
    {
        // count has already moved past the box's number, so the box is count - 1.
        gameObject.name = (count - 1) + "shadow";
        transform.DOScale(new Vector3(1, 1, 1), duration);
    }
}
