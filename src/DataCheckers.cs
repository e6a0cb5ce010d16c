/*
 * Draws an integer from Random.Range(0, odds), which excludes odds, and returns true when it is
 * below chance; chance 30 of 100 succeeds about 30% of the time.
 */
using UnityEngine;

public class DataCheckers
{
    public static bool GetChance(int chance, int odds = 100)
    {
        int minimum = 0;
        int maximum = odds;
        int randomNumber = Random.Range(minimum, maximum);

        if (randomNumber < chance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
