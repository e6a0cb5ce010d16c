/*
 * Holds one playable character's data and skin prefab as a template: Spawn clones it into the
 * scene for GameManager, Buy marks it unlocked and saves when currency covers its cost, and Select
 * records its ID as active and has GameManager respawn the character.
 */
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class Character : MonoBehaviour
    {
        [Header("Character Skin")] public CharacterSkin characterPrefab;

        [Header("Main Data")] 
        public Data.Main mainData;

        [Header("Level Up System")] public LevelUpSystem levelUpSystem;

        public long maxLevel = 100;
        public long levelUpStartingCost = 10;
        public float levelUpExponent = 1.25f;
        public float levelUpMultiplier = 1.5f;

        public Character Spawn()
        {
            Character character = Instantiate(this);
            // The clone's characterPrefab is replaced by a fresh skin parented under it;
            // GameManager and StageController reach the live skin through this field.
            character.characterPrefab = Instantiate(characterPrefab, character.transform);
            character.levelUpSystem = levelUpSystem;

            return character;
        }


        public void Activate(bool activated)
        {
            mainData.isActive = activated;
        }

        public void Unlock(bool unlocked)
        {
            mainData.isAvailable = unlocked;
        }

        public void LevelUp()
        {
            if(GameManager.instance.dataManager.consumableData.currency >= levelUpSystem.expToLevelUp)
            {
            }
        }

        public void Buy()
        {
            if(GameManager.instance.dataManager.consumableData.currency >= mainData.cost)
            {
                mainData.isUnlocked = true;

                GameManager.instance.dataManager.SaveData();
            }
        }

        public void Select()
        {
            GameManager.instance.dataManager.activeCharacterID = mainData.id;
            GameManager.instance.SpawnCharacter();
        }
    }
}
