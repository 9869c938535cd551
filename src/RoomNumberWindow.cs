/*
 * The room number screen (scene 2_RoomNumber). latest_errCode keeps the error code of the last
 * join that failed.
 */
using UnityEngine;

public class RoomNumberWindow : MonoBehaviour
{
    public static int latest_errCode;
}
