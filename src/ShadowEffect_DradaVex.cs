/*
 * Makes the object's scale pulse: every tenth frame it takes a random uniform scale from 0.4 to
 * 0.7, and five frames later it returns to 1.
 */
using UnityEngine;

public class ShadowEffect_DradaVex : MonoBehaviour {

    int frame;
    
    void Update()
    {
        if(frame % 10 == 0)
        {
            float scaleX = Random.Range(0.4f, 0.7f);

            gameObject.transform.localScale = new Vector3(scaleX, scaleX, 1);
        }
        else if(frame % 10 == 5)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        frame++;
    }
}
