namespace PowerLevelWarriorTapTrainer
{
    /// <summary>
    /// The stats an Upgrade can raise.
    /// </summary>
    public enum UpgradeTypes { Time, PowerLevel, LevelUp, CritChance };
}
