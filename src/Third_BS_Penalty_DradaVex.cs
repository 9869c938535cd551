/*
 * Whenever the object is disabled, it is reset to local position (0, 680, 0) with no rotation,
 * ready for reuse.
 */
using UnityEngine;

public class Third_BS_Penalty_DradaVex : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable()
	{
		gameObject.transform.localPosition = new Vector3 (0, 680, 0);
		gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
	}
}
