namespace TelviRio
{
    /// <summary>
    /// The states a character controller's state machine can target.
    /// </summary>
    public enum CharacterStates { SlopeSlide, Attack, Defend, Hit, Dead };
}
