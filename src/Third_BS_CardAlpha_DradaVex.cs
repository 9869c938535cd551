/*
 * Records the card's starting x position and destroys the card 0.3 seconds after it first moves
 * sideways.
 */
using UnityEngine;

public class Third_BS_CardAlpha_DradaVex : MonoBehaviour {
	private float pos;
	private int frame;


	// Use this for initialization
	void Start () {
		pos = transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (pos != transform.localPosition.x)
			Invoke ("DestroyCard", 0.3f);
	}

	void DestroyCard()
	{
		Destroy (gameObject);
	}
}
