/*
 * Picks an index at random, with each index's chance proportional to its weight.
 */
using UnityEngine;

public class GameTools 
{
    public static int ChooseWithRates(int[] probs)
    {
        int probTotal = 0;
        for (int i = 0; i < probs.Length; i++)
        {
            probTotal += probs[i];
        }

        // With weights {1, 3}, a draw below 1 gives 0; otherwise 1 is subtracted and a draw below
        // 3 gives 1. Random.value can reach 1, which falls through to the last index.
        float randomVal = UnityEngine.Random.value * probTotal;
        for (int i = 0; i < probs.Length; i++)
        {
            if (randomVal < probs[i])
            {
                return i;
            }
            randomVal -= probs[i];
        }

        return probs.Length - 1;
    }
}
