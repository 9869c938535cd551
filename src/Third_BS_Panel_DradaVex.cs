/*
 * Plays short nudge animations on a panel: Left and Right each build a DOTween sequence that lifts
 * the panel, shifts it sideways and scales it up.
 */
using UnityEngine;
using DG.Tweening;

public class Third_BS_Panel_DradaVex : MonoBehaviour {

	public int index;

	void Start () {
	
	}

	public void Left()
	{
		Sequence mySequence = DOTween.Sequence ();
		// Two yoyo loops of 0.1 seconds take the panel 5 units sideways and 10 up, then back, so
		// it ends where it began.
		mySequence.Append (transform.DOLocalMove (new Vector3 (transform.localPosition.x - 5, transform.localPosition.y + 10, 0), 0.1f).SetEase(Ease.InExpo).SetLoops (2, LoopType.Yoyo));
		mySequence.Join (transform.DOScale (new Vector3 (1.1f, 1.1f, 1.1f), 0.1f).SetLoops (2, LoopType.Yoyo));
	}

	public void Right()
	{
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append (transform.DOLocalMove (new Vector3 (transform.localPosition.x + 5, transform.localPosition.y + 10, 0), 0.1f).SetEase(Ease.InExpo).SetLoops (2, LoopType.Yoyo));
		mySequence.Join (transform.DOScale (new Vector3 (1.1f, 1.1f, 1.1f), 0.1f).SetLoops (2, LoopType.Yoyo));
	}
}
