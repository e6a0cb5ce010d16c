namespace PowerLevelWarriorTapTrainer
{
    /// <summary>
    /// The phases of a round that StageController's state machine moves between.
    /// </summary>
    public enum GameStates { Start, Playing, GameOver };
}
