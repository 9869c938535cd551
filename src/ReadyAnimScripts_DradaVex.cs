/*
 * Sets the Animator's READYSTATE parameter to 3 whenever ReadyAnimReset is called.
 */
using UnityEngine;

public class ReadyAnimScripts_DradaVex : MonoBehaviour {
    
    public void ReadyAnimReset()
    {
        gameObject.GetComponent<Animator>().SetInteger("READYSTATE", 3);
    }
}
