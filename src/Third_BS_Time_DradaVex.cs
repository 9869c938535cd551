/*
 * Runs the sixty-second countdown as a coroutine. It slides the timer into view, turns on card
 * making in the BS manager after one second, then ticks every 0.1 seconds. It fires the thirty-
 * and ten-second cues and, at zero, disables the manager and shows the end panel three seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Third_BS_Time_DradaVex : MonoBehaviour {
	private float _time;
	public UnityEngine.UI.Text textTime;
	public GameObject setEnd;

	public AudioClip[] adTimer;
	public AudioClip adThirty;
	public AudioClip adTen;

	public Transform timeObj;

	// Use this for initialization
	IEnumerator Start () {
		timeObj.DOLocalMoveY (470, 1,false).SetEase (Ease.OutExpo);
		_time = 60;
		int timeIndex = 0;
		int audioIndex = 0;
		yield return new WaitForSeconds (1);
		GameObject.Find("BS").GetComponent<Third_BSManager_DradaVex>().bMake = true;
		while (true) 
		{
			// Repeated subtraction of 0.1 is not exact, so the checks below compare only the
			// truncated whole second.
			_time -= 0.1f;
			textTime.text = _time.ToString("0.0");


			// The truncated value stays at 29 for about ten ticks, so timeIndex lets each cue and its
			// sound fire on the first of those ticks only.
			if ((int)_time == 29 && timeIndex == 0) 
			{
				GameObject.Find("BS").GetComponent<Third_BSManager_DradaVex>().ThirtySecond();
				GetComponent<AudioSource>().PlayOneShot(adThirty);
				++timeIndex;
			} 
			else if ((int)_time == 9 && timeIndex == 1) {
				GameObject.Find("BS").GetComponent<Third_BSManager_DradaVex>().TenSecond();
				GetComponent<AudioSource>().PlayOneShot(adTen);
				++timeIndex;
			} 
			else if ((int)_time == 0) {
				GameObject.Find("BS").GetComponent<Third_BSManager_DradaVex>().bMake = false;
				GetComponent<AudioSource> ().Stop ();
				textTime.text = "0.0";
				GameObject.Find("BS").GetComponent<Third_BSManager_DradaVex>().enabled = false;
				yield return new WaitForSeconds (3);
				setEnd.SetActive (true);
				setEnd.transform.DOLocalMoveY (0, 0.3f).SetEase (Ease.OutBounce);
				yield break;
			}
			yield return new WaitForSeconds (0.1f);
		}
	}
}
