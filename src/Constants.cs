/*
 * Holds inspector-tunable numbers for leveling, run timing, power level, power-up speed, upgrade
 * costs and video rewards as public fields on a component. It computes nothing itself, so each
 * value matters only where other code reads it.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class Constants : MonoBehaviour
{
    [Title("Leveling System Properties")]
    public long maxLevel = 100;
    public long startingExpToLevelUp = 10;
    public float expToLevelUpExponent = 1.5f;
    public float expToLevelUpMultiplier = 2f;

    [Space(10f)]
    [Title("Game Stats Properties")]
    public int timeToStart = 3;
    public int startingTime = 15;
    public float multiplierUpgradeTime = 1f;

    [Space(10f)]
    public long startingPowerLevel = 30;
    public float multiplierUpgradePowerLevel = 15f;

    [Space(10f)]
    public float multiplierPowerUpSpeed = .15f;
    public float multiplierUpgradePowerUpSpeed = .05f;

    [Title("Upgrade Properties")]
    public long maxUpgradeLevel = 100;
    public float upgradeCostExponent = 1.25f;
    public float upgradeCostMultiplier = 1.25f;

    [Title("Reward Video Properties")]
    public long rewardActionGain = 5;
    public long rewardVideoValueLimit = 300;
}
