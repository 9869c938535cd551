/*
 * Plays a rank badge's entry animation when it is enabled and slides it up from the position
 * OnDisable left it at.
 */
using UnityEngine;
using DG.Tweening;

public class RankScripts_DradaVex : MonoBehaviour
{
    public int index;

    void OnEnable()
    {
        // Starts at zero scale each time it is enabled.
        transform.localScale = new Vector3(0, 0, 0);

        switch (index)
        {
            case 0:
                GetComponent<Animator>().Play("1st");
                // First place rises to 225; every other place stops at 182.
                transform.gameObject.transform.DOLocalMoveY(225, 0.7f).SetEase(Ease.OutBack);
                break;

            case 1:
                GetComponent<Animator>().Play("2st");
                transform.gameObject.transform.DOLocalMoveY(182, 0.7f).SetEase(Ease.OutBack);
                break;

            case 2:
                GetComponent<Animator>().Play("3st");
                transform.gameObject.transform.DOLocalMoveY(182, 0.7f).SetEase(Ease.OutBack);
                break;

            case 3:
                GetComponent<Animator>().Play("4st");
                transform.gameObject.transform.DOLocalMoveY(182, 0.7f).SetEase(Ease.OutBack);
                break;
        }
    }

    void OnDisable()
    {
        // Resets Y to -500 so the next OnEnable tween rises from below again.
        transform.localPosition = new Vector3(transform.localPosition.x, -500, 0);
        gameObject.SetActive(false);
    }
}
