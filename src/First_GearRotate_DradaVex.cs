/*
 * Animates the gears and bells that the quiz manager triggers when its answer board drops
 * (ChainDown) and rises (ChainUp). Each call plays its sound and starts DOTween tweens without
 * waiting, so it returns at once. GearNum needs at least five entries, Bell six, and an
 * AudioSource must sit on the same object.
 */
using UnityEngine;

using DG.Tweening;

public class First_GearRotate_DradaVex : MonoBehaviour {

	public Transform[]		GearNum;
	public Transform[]		Bell;

	bool					bChainDown;
	bool					bChainUp;
	float					zRot;

	public AudioClip		adUp, adDown;

	// Use this for initialization
	void Start () 
	{
		// 회전 수치
		zRot = 720;
	}

	/// <summary>
	/// Turns each gear by a fixed angle over 5 s with an OutExpo ease; LocalAxisAdd makes it
	/// relative to the current rotation, so 720 is two full turns. Gears 0 and 1 turn positive,
	/// gears 2-4 negative.
	/// </summary>
	public void ChainDown()
	{
		// 사운드
		GetComponent<AudioSource>().PlayOneShot(adDown);

		for( int i = 0; i < 5; ++i )
		{
			switch( i )
			{
				case 0:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, 720), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
				
				case 1:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, 540), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
				
				case 2:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, -720), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
				
				case 3:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, -540), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
				
				case 4:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, -540), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
			}
		}

		// Bells 0-2 and 3-5 punch in mirrored directions with strength 60, 40, 20 and vibrato 8,
		// 6, 4, each over 1.7 s.
		for( int i = 0; i < 6; ++i )
		{
			switch( i )
			{
				case 0:
					Bell[i].DOPunchRotation(new Vector3(0, 0, 60), 1.7f, 8, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;
				
				case 1:
					Bell[i].DOPunchRotation(new Vector3(0, 0, 40), 1.7f, 6, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;
				
				case 2:
					Bell[i].DOPunchRotation(new Vector3(0, 0, 20), 1.7f, 4, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;
				
				case 3:
					Bell[i].DOPunchRotation(new Vector3(0, 0, -60), 1.7f, 8, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;
				
				case 4:
					Bell[i].DOPunchRotation(new Vector3(0, 0, -40), 1.7f, 6, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;
				
				case 5:
					Bell[i].DOPunchRotation(new Vector3(0, 0, -20), 1.7f, 4, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;
			}
		}
	}

	/// <summary>
	/// Turns each gear by the negative of its ChainDown angle, so a finished down-up pair returns
	/// them to their starting angles.
	/// </summary>
	public void ChainUp()
	{
		// 사운드
		GetComponent<AudioSource>().PlayOneShot(adUp);

		for( int i = 0; i < 5; ++i )
		{
			switch( i )
			{
				case 0:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, -720), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
				
				case 1:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, -540), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
				
				case 2:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, 720), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
				
				case 3:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, 540), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
				
				case 4:
					GearNum[i].DOLocalRotate(new Vector3(0, 0, 540), 5, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo);
				break;
			}
		}
		
		// Same strengths as ChainDown with signs reversed, but vibrato 2 for every bell, giving
		// fewer swings.
		for( int i = 0; i < 6; ++i )
		{
			switch( i )
			{
				case 0:
					Bell[i].DOPunchRotation(new Vector3(0, 0, -60), 1.7f, 2, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;

				case 1:
					Bell[i].DOPunchRotation(new Vector3(0, 0, -40), 1.7f, 2, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;

				case 2:
					Bell[i].DOPunchRotation(new Vector3(0, 0, -20), 1.7f, 2, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;

				case 3:
					Bell[i].DOPunchRotation(new Vector3(0, 0, 60), 1.7f, 2, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;

				case 4:
					Bell[i].DOPunchRotation(new Vector3(0, 0, 40), 1.7f, 2, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;

				case 5:
					Bell[i].DOPunchRotation(new Vector3(0, 0, 20), 1.7f, 2, 1).SetEase(Ease.OutBounce).SetLoops(1, LoopType.Yoyo);
				break;
			}
		}
	}


}
