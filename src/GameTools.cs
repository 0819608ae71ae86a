/*
 * Picks an index at random, weighted by integer rates.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameTools  
{

    /// <summary>
    /// Chooses with a given rates.
    /// </summary>
    /// <returns>The with rates.</returns>
    public static int ChooseWithRates(int[] probs)
    {
        int sum = 0;
        foreach(int v in probs) 
        {
            sum += v;
        }

        // With {1, 3} the sum is 4, so a draw below 1 picks 0 and any other draw picks 1. The
        // final return covers a draw equal to sum.
        float random = Random.value * sum;
        
        for(int i = 0; i < probs.Length; ++i)
        {  
            if(random < probs[i]) 
            {
                return i;
            } else 
            {
                random -= probs[i];
            }
        }
        
        return probs.Length - 1;
    }
}
