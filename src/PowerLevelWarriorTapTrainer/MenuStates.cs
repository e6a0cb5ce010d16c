namespace PowerLevelWarriorTapTrainer
{
    /// <summary>
    /// The menus GameManager's state machine moves between.
    /// </summary>
    public enum MenuStates { MainMenu, Upgrades, Settings, Game };
}
