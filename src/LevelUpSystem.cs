/*
 * Holds a level and experience pair and reconciles them each time Update is called. The private
 * currentLevel and currentExp fields hold the last reconciled values, and Update compares against
 * them to see which public field changed, checking level first. A direct level edit rescales exp
 * so it keeps the same fraction of the new threshold. An exp change instead rolls over into level
 * ups or level downs. The threshold is a base constant plus a multiplier times (level - 1) raised
 * to an exponent, and reconciliation clamps level to between 1 and the cap. The optional callback
 * runs once per level step caused by exp, or once per level edit.
 */
using TelviRio;
using UnityEngine;

[System.Serializable]
public class LevelUpSystem
{
    public delegate void OnLevelUp();

    public long level;
    public long exp;
    public long expToLevelUp;

    long currentLevel;
    long currentExp;

    public bool isLevelUp;

    /// <summary>
    /// Defaults are a cap of 99, a base threshold of 10, and an exponent and multiplier of 3.25;
    /// the second constructor replaces all four.
    /// </summary>
    long constLevelCap = 99;
    long constExpToLevelUp = 10;
    float constExpToLevelExponent = 3.25f;
    float constExpToLevelMultiplier = 3.25f;

    public LevelUpSystem()
    {
        level = 1;
        // Snapshots are taken right after the fields are set, so the first Update sees nothing
        // pending.
        RefreshCurrentLevel();
        exp = 0;
        RefreshCurrentExp();
        RefreshExpToLevelUp();
    }

    public LevelUpSystem(long newLevelCap, long newExpToLevelUpConstant, float newExpToLevelUpExponent, float newExpToLevelUpMultiplier)
    {
        constLevelCap = newLevelCap;
        constExpToLevelUp = newExpToLevelUpConstant;
        constExpToLevelExponent = newExpToLevelUpExponent;
        constExpToLevelMultiplier = newExpToLevelUpMultiplier;

        level = 1;
        RefreshCurrentLevel();
        exp = 0;
        RefreshCurrentExp();
        RefreshExpToLevelUp();
    }

    /// <summary>
    /// Level System's Update Loop.
    /// </summary>
    public void Update(OnLevelUp logic = null)
    {
        if(currentLevel != level)
        {
            OnLevelChange(logic);
        }
        else if (currentExp != exp)
        {
            OnExpChange(logic);
        }
    }

    /// <summary>
    /// A logic to determine the Exp needed to level up.
    /// </summary>
    void RefreshExpToLevelUp()
    {
        long baseExpToLevelUp = constExpToLevelUp;
        float expToLevelUpExponent = constExpToLevelExponent;
        float expToLevelUpMultiplier = constExpToLevelMultiplier;

        // With the defaults, level 1 needs 10, level 2 needs 10 + (long)(1 * 3.25) = 13, and level
        // 3 needs 10 + (long)(9.51 * 3.25) = 10 + 30 = 40.
        long exponentExpToLevelUp = (long)(Mathf.Pow(level - 1, expToLevelUpExponent) * expToLevelUpMultiplier);

        expToLevelUp = baseExpToLevelUp + exponentExpToLevelUp;
    }

    void OnExpChangeLevelUpRefresh()
    {
        isLevelUp = true;
        level++;
        if(level >= constLevelCap)
        {
            level = constLevelCap;
        }
        // The threshold subtracted is the old level's, because the refresh comes after; any
        // leftover exp carries into the new level.
        exp -= expToLevelUp;
        RefreshExpToLevelUp();
    }

    void OnExpChangeLevelDownRefresh()
    {
        isLevelUp = false;
        level--;
        if (level <= 1)
        {
            level = 1;
        }

        // The threshold is recomputed for the lower level before adding, so a deficit becomes that
        // level's threshold minus the shortfall. Example: going from level 3 with exp -5 gives
        // level 2 with 13 - 5 = 8.
        RefreshExpToLevelUp();
        exp += expToLevelUp;
    }

    void OnLevelChangeLevelUpRefresh()
    {
        isLevelUp = true;
        if(level >= constLevelCap)
        {
            level = constLevelCap;
            Debug.Log("Maximum Level Reached!");
        }

        // The fraction still uses the old level's threshold, since the refresh comes next.
        // Example: 6 of 13 at level 2 (0.4615), edited to level 3, gives (long)(40 * 0.4615) = 18.
        float previousExpPercentage = (float)exp / (float)expToLevelUp;

        RefreshExpToLevelUp();

        exp = (long)(expToLevelUp * previousExpPercentage);
    }

    void OnLevelChangeLevelDownRefresh()
    {
        isLevelUp = false;
        if (level < 1)
        {
            level = 1;
            Debug.Log("Minimum Level Reached!");
        }

        // Same proportional rescaling as for an upward edit, with the fraction taken against the
        // higher level's threshold.
        float previousExpPercentage = (float)exp / (float)expToLevelUp;

        RefreshExpToLevelUp();

        exp = (long)(expToLevelUp * previousExpPercentage);
    }

    public void AdjustLevel(long value)
    {
        level += value;
    }

    public void SetLevel(long value)
    {
        level = value;
    }


    public void AdjustExp(long value)
    {
        exp += value;
    }

    #region Exp Logic
    void OnExpChange(OnLevelUp logic = null)
    {
        // Strictly between 1 and the cap, the loops let one large gain or loss cross several
        // levels, with the callback invoked once per step.
        if (level < constLevelCap && level > 1)
        {
            while (exp >= expToLevelUp)
            {
                OnExpChangeLevelUpRefresh();
                if (logic != null)
                {
                    logic();
                }
            }

            while (exp < 0)
            {
                OnExpChangeLevelDownRefresh();
                if (logic != null)
                {
                    logic();
                }
            }
        }
        else if (level >= constLevelCap)
        {
            // At or above the cap, any positive exp is discarded. Only a deficit changes the
            // level, and it drops by just one step per call.
            level = constLevelCap;
            RefreshExpToLevelUp();

            if (exp > 0)
            {
                exp = 0;
                Debug.Log("Maximum Level Reached!");
            }

            if (exp < 0)
            {
                OnExpChangeLevelDownRefresh();
                if (logic != null)
                {
                    logic();
                }
            }
        }
        else if (level <= 1)
        {
            // At level 1 or below, a deficit is clamped to zero, while a gain may climb several
            // levels.
            level = 1;
            RefreshExpToLevelUp();

            if (exp < 0)
            {
                exp = 0;
                Debug.Log("Minimum Level Reached!");
            }

            while (exp >= expToLevelUp)
            {
                OnExpChangeLevelUpRefresh();
                if (logic != null)
                {
                    logic();
                }
            }
        }

        Debug.Log("OnExpChange Event Triggered!");
        // Snapshots are refreshed after reconciling, so the next Update sees no pending change.
        RefreshCurrentExp();
        RefreshCurrentLevel();

        Save();
    }

    void RefreshCurrentExp()
    {
        currentExp = exp;
    }
    #endregion

    #region Level Logic
    void OnLevelChange(OnLevelUp logic = null)
    {
        // Direction comes from the snapshot; Update calls this only when the two values differ.
        if (level > currentLevel)
        {
            OnLevelChangeLevelUpRefresh();
        }
        else
        {
            OnLevelChangeLevelDownRefresh();
        }

        Debug.Log("OnLevelChange Event Triggered!");

        // The callback runs once per level edit, whichever the direction.
        if(logic != null)
        {
            logic();
        }

        RefreshCurrentExp();
        RefreshCurrentLevel();

        Save();
    }

    void RefreshCurrentLevel()
    {
        currentLevel = level;
    }
    #endregion

    #region Save Methods
    public void Load()
    {

    }

    public void Save()
    {
    }
    #endregion
}
