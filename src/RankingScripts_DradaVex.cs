/*
 * Ranks the fixed rankScore values from highest to lowest.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingScripts_DradaVex : MonoBehaviour
{
    int oldScore;
    int[] rankScore = { 50, 40, 30, 20, 40 };
    int[] rank = new int[5];

    int b = 1;

   void Start()
    {
        RankChk();
    }

    /// <summary>
    /// Each rank is 1 plus the count of strictly higher scores, so ties share a rank:
    /// {50,40,30,20,40} gives {1,2,4,5,2}.
    /// </summary>
    void RankChk()
    {
        for (int i = 0; i < 5; i++)
        {
            rank[i] = 1;
            for (int j = 0; j < 5; j++)
            {
                if (rankScore[i] < rankScore[j])
                {
                    rank[i]++;
                }
            }
        }
    }
}
