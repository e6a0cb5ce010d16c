namespace TelviRio
{
    /// <summary>
    /// The character information a Composer and CharacterControllerStats describe a character by.
    /// </summary>
    public enum CharacterType { };

    public enum CharacterRace { };

    public enum CharacterClass { };
}
