/*
 * One round of the fifth minigame: how many fish each of the four cats catches.
 */
[System.Serializable]
public class arrayCount
{
    public int[] variable;
}
