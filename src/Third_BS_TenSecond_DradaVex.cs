/*
 * Makes the attached UI Image blink forever: a 0.8-second linear fade out and a 0.2-second fade in
 * start each other on completion.
 */
using UnityEngine;
using DG.Tweening;

public class Third_BS_TenSecond_DradaVex : MonoBehaviour {

	// Use this for initialization
	void Start () {
		fadeOut ();
	}

	void fadeOut()
	{
		transform.GetComponent<UnityEngine.UI.Image> ().DOFade(0, 0.8f).SetEase(Ease.Linear).OnComplete(fadeIn);
	}

	void fadeIn()
	{
		transform.GetComponent<UnityEngine.UI.Image> ().DOFade(1, 0.2f).SetEase(Ease.OutExpo).OnComplete(fadeOut);
	}	
}
