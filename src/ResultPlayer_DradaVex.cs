/*
 * Resets the Animator integer parameter named by str to zero when IdleTime runs.
 */
using UnityEngine;

public class ResultPlayer_DradaVex : MonoBehaviour
{

    public string str;
    public int index;

    void Start()
    {
    }

    void IdleTime()
    {
        gameObject.GetComponent<Animator>().SetInteger(str, 0);
    }

}
