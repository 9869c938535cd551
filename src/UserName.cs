/*
 * Pairs a seat index with a player name, and both can be set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserName {

    public UserName(int index, string name)
    {
        this.index = index;
        this.name = name;
    }

    public int index { get; set; }
    public string name { get; set; }

}
