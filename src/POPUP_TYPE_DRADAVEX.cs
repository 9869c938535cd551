/*
 * Declares enums for popup kinds, numbered zero to three, and two server choices.
 */
using UnityEngine;

public enum POPUP_TYPE_DRADAVEX
{
    POPUP_HOSTDISCONNECTED = 0,
    POPUP_GAMESCLOSE = 1,
    POPUP_FistUser = 2,
    POPUP_PAIDVERSION = 3
};

public enum ServerList
{
    CN,
    SG
}
