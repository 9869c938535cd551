/*
 * Moves two cubes back and forth forever, once with the shortcut and once with the generic tween.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour 
{

	public Transform cubeA,cubeB;
    
	void Start() 
	{
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        // Same motion built from a getter and setter; SetRelative makes the target an offset, and
        // -1 loops forever.
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);       
	}
}
