/*
 * Stand-in for the EMTransition screen transition effect: a plain component. The game select
 * screen switches it on before a minigame loads; the effect itself is art, not simulated here.
 */
using UnityEngine;

public class EMTransition : MonoBehaviour
{
}
