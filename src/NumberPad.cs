/*
 * The room number pad. bStore tells whether the app was started from the store build.
 */
using UnityEngine;

public class NumberPad : MonoBehaviour
{
    public static bool bStore;
}
