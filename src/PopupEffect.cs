/*
 * Each enable eases the scale to 1 over 0.6 seconds, and each disable resets it to 1.2 for the
 * next show.
 */
using UnityEngine;
using DG.Tweening;

public class PopupEffect : MonoBehaviour
{
	void OnEnable(){
		transform.DOScale(new Vector3(1f,1f,1f), 0.6f).SetEase(Ease.OutExpo);
	}

	void OnDisable(){
		transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
}
