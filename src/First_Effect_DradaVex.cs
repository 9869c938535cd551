/*
 * Resets the attached Animator's STATE to 0, undoing the manager's STATE 1.
 */
using UnityEngine;

public class First_Effect_DradaVex : MonoBehaviour {

	void EffectDisable()
	{
		gameObject.GetComponent<Animator>().SetInteger("STATE", 0);
	}
}
