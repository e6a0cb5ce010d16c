/*
 * Declares an empty class with no fields or methods.
 */
namespace TelviRio
{
    using UnityEngine;

    public class CharacterSaveData
    {
    }
}
