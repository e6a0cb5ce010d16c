/*
 * Keeps the game's runtime and saved progress on one component. Init builds a level-up system for
 * each child under a child object named "Characters", then LoadData fills stats, IDs and
 * per-character and per-location flags from the save collection, and only then does Update start
 * counting game time. SaveData writes the same keys back, each built from an entry's id plus a
 * suffix, so Init must run before either. The Get...Stat methods combine upgrade counters,
 * character prefab values, location bonuses and shared constants into in-game stats.
 * UnlockCharacters and UnlockedCharacterList report characters newly unlocked at a level.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class DataManager : MonoBehaviour
    {        
        /// <summary>
        /// Becomes true only at the end of Init, after LoadData, so Update adds frame time to the
        /// loaded gameTime rather than to a value that loading would overwrite.
        /// </summary>
        bool isInit;

        [Title("Save Data File Name")]
        public string saveFileName = "PLWTTSaveData";

        [HideInInspector]
        public DataSystem dataSystem;

        [Title("Realtime Data")]
        public string activeCharacterID;
        /// <summary>
        /// Read by GetStartingPowerLevelStat, GetPowerUpSpeedStat and GetBoostChanceStat without a
        /// null check, so it must be assigned before those are called.
        /// </summary>
        public Character activeCharacter;

        public string activeLocationID;
        /// <summary>
        /// Read by GetTimeStat and GetLevelUpSpeedStat without a null check, so it must be assigned
        /// before those are called.
        /// </summary>
        public Location activeLocation;

        [Title("Save Data")]
        public Data.Stats.Score scoreData;
        public Data.Stats.Consumables consumableData;
        public Data.Stats.Character playerData;
        public Data.Stats.Reward rewardData;        
        public float gameTime = 0;

        /// <summary>
        /// Filled by UnlockCharacters and handed out and replaced by UnlockedCharacterList; it
        /// stays null until UnlockCharacters first runs.
        /// </summary>
        List<string> unlockedCharacters;

        public void Init()
        {
            // Init replaces any earlier DataSystem, so calling it again starts from a new one.
            dataSystem = new DataSystem();
            dataSystem.saveDataName = saveFileName;
            dataSystem.Initialize();

            if(transform.childCount > 0)
            {
                foreach (Transform child in transform)
                {
                    if(child.name == "Characters")
                    {
                        foreach (Transform childKid in child.transform)
                        {
                            Character characterComponent = childKid.GetComponent<Character>();
                        
                            // Each character gets its LevelUpSystem here from its own inspector
                            // values. LoadData and SaveData read levelUpSystem.level, so any
                            // character not reached by this loop would fail there.
                            characterComponent.levelUpSystem = new LevelUpSystem(
                                characterComponent.maxLevel,
                                characterComponent.levelUpStartingCost,
                                characterComponent.levelUpExponent,
                                characterComponent.levelUpMultiplier
                            );
                        }
                        
                        // Stops at the first child named Characters. A second child with that name
                        // would be skipped here but still visited by SaveData and LoadData, which
                        // do not break.
                        break;
                    }
                }
            }

            // Must follow the loop above, because LoadData writes the level into each
            // levelUpSystem created there.
            LoadData();

            isInit = true;
        }

        void Update()
        {
            if(isInit)
            {
                gameTime += Time.deltaTime;
            }
        }

        public void SaveData()
        {
            TelviRio.DataCollection dataObject = 
                new TelviRio.DataCollection();

            /* General Data */
            dataObject.SetFloat("Game Time", gameTime);
            // The IDs are saved as they stand; LoadData replaces empty ones with the default
            // character and location.
            dataObject.SetString("ActiveCharacterID", activeCharacterID);
            dataObject.SetString("ActiveLocationID", activeLocationID);

            /* Character Data */ 
            if (transform.childCount > 0)
            {
                // Unlike Init and UnlockCharacters, this loop does not break, because both the
                // Characters and the Locations children must be written.
                foreach (Transform child in transform)
                {
                    if (child.name == "Characters")
                    {
                        foreach (Transform childKid in child.transform)
                        {
                            Character characterComponent =
                                childKid.GetComponent<Character>();

                            // Keys are the entry id plus a suffix; for example, id "A" gives
                            // "A-Level", "A-Available" and "A-Unlocked". A character and a
                            // location sharing an id would write to the same -Available and
                            // -Unlocked keys, so ids must differ across both groups.
                            dataObject.SetLong(
                                characterComponent.mainData.id + "-Level", 
                                characterComponent.levelUpSystem.level
                            );
                            dataObject.SetBool(
                                characterComponent.mainData.id + "-Available", 
                                characterComponent.mainData.isAvailable
                            );
                            dataObject.SetBool(
                                characterComponent.mainData.id + "-Unlocked", 
                                characterComponent.mainData.isUnlocked
                            );

                            Debug.Log("Save Data: " + characterComponent.mainData.id);
                        }
                    }

                    if(child.name == "Locations")
                    {
                        foreach (Transform childKid in child.transform)
                        {
                            Location locationComponent =
                                childKid.GetComponent<Location>();

                            dataObject.SetBool(
                                locationComponent.mainData.id + "-Available", 
                                locationComponent.mainData.isAvailable
                            );
                            dataObject.SetBool(
                                locationComponent.mainData.id + "-Unlocked", 
                                locationComponent.mainData.isUnlocked
                            );   

                            Debug.Log("Save Data: " + locationComponent.mainData.id);
                        }
                    }
                }
            }

            /* Score Data -> Highscore*/
            dataObject.SetLong(
                "HighscorePowerLevel", 
                scoreData.highscore
            );

            /* Conumables Data -> AP */
            dataObject.SetLong(
                "AP", 
                consumableData.currency
            );

            /* Character Data -> Upgrade Time and Upgrade Power Level */
            dataObject.SetLong(
                "UpgradeTime", 
                playerData.time
            );

            // The upgrade counters are saved as counts, not final stats; the Get...Stat methods
            // scale them when the stats are needed.
            dataObject.SetLong(
                "UpgradePowerLevel", 
                playerData.powerLevel
            );

            dataObject.SetLong(
                "UpgradePowerUpSpeed",
                playerData.powerUpSpeed
            );

            dataObject.SetLong(
                "UpgradeBoostChance",
                playerData.boostChance
            );

            /* Reward Data */
            dataObject.SetLong(
                "RewardAP",
                rewardData.currency
            );

            // Everything above only fills the collection; nothing is persisted until this call
            // hands it to the data system.
            dataSystem.SaveData(dataObject);
        }

        public void LoadData()
        {
            TelviRio.DataCollection dataObject = 
                new TelviRio.DataCollection();

            // The collection built on the line above is discarded and replaced by the one the data
            // system returns.
            dataObject = dataSystem.LoadData();

            /* General Data */
            gameTime = dataObject.GetFloat("Game Time");
            activeCharacterID = dataObject.GetString("ActiveCharacterID");
            activeLocationID = dataObject.GetString("ActiveLocationID");

            // With an empty stored ID the starting character is chosen. The loop below forces that
            // same ID available and unlocked, so the default can be selected whenever that
            // character exists under Characters.
            if(activeCharacterID == string.Empty)
            {
                activeCharacterID = "Rizotto (PLW1)";
            }

            // Same fallback for the location, matched by the forced unlock of that location below.
            if(activeLocationID == string.Empty)
            {
                activeLocationID = "Green Fields Day";
            }

            /* Character Data */ 
            if (transform.childCount > 0)
            {
                foreach (Transform child in transform)
                {
                    if (child.name == "Characters")
                    {
                        foreach (Transform childKid in child.transform)
                        {
                            Character characterComponent =
                                childKid.GetComponent<Character>();

                            // The loaded level is written straight into the field, and
                            // levelUpSystem.Update is then called so the system acts on the
                            // restored level.
                            characterComponent.levelUpSystem.level = 
                                dataObject.GetLong(characterComponent.mainData.id + "-Level");
                            characterComponent.levelUpSystem.Update();

                            characterComponent.mainData.isAvailable = 
                                dataObject.GetBool(characterComponent.mainData.id + "-Available");
                            characterComponent.mainData.isUnlocked = 
                                dataObject.GetBool(characterComponent.mainData.id + "-Unlocked");

                            // The starting character is forced available and unlocked after the
                            // save is read, so a save with these flags false cannot lock it.
                            if(characterComponent.mainData.id == "Rizotto (PLW1)")
                            {
                                characterComponent.mainData.isAvailable = 
                                true;
                                characterComponent.mainData.isUnlocked = 
                                    true;
                            }

                            Debug.Log("Load Data: " + characterComponent.mainData.id);
                        }
                    }

                    if(child.name == "Locations")
                    {
                        foreach (Transform childKid in child.transform)
                        {
                            Location locationComponent =
                                childKid.GetComponent<Location>();

                            locationComponent.mainData.isAvailable = 
                                dataObject.GetBool(locationComponent.mainData.id + "-Available");
                            locationComponent.mainData.isUnlocked = 
                                dataObject.GetBool(locationComponent.mainData.id + "-Unlocked");

                            // The starting location is likewise forced open whatever the save
                            // holds.
                            if(locationComponent.mainData.id == "Green Fields Day")
                            {
                                locationComponent.mainData.isAvailable = 
                                true;
                                locationComponent.mainData.isUnlocked = 
                                    true;
                            }

                            Debug.Log("Load Data: " + locationComponent.mainData.id);
                        }
                    }
                }
            }

            /* Score Data -> Highscore */
            scoreData.highscore = dataObject.GetLong(
                                      "HighscorePowerLevel"
                                  );

            /* Conumables Data -> AP */
            consumableData.currency = dataObject.GetLong(
                                          "AP"
                                      );

            /* Character Data -> Upgrade Time and Upgrade Power Level */
            playerData.time = dataObject.GetLong(
                                  "UpgradeTime"
                              );

            // Each key string here must match the one used in SaveData exactly, since the key is
            // the only link between the two methods.
            playerData.powerLevel = dataObject.GetLong(
                                        "UpgradePowerLevel"
                                    );

            playerData.powerUpSpeed = dataObject.GetLong(
                                          "UpgradePowerUpSpeed"
                                      );
            playerData.boostChance = dataObject.GetLong(
                                          "UpgradeBoostChance"
                                      );

            rewardData.currency = dataObject.GetLong(
                                      "RewardAP"
                                  );
        }  

        /// <summary>
        /// Hands over the list from the last UnlockCharacters call and replaces it with an empty
        /// one, so a second call returns an empty list. Before any UnlockCharacters call it returns
        /// null.
        /// </summary>
        public List<string> UnlockedCharacterList()
        {
            List<string> unlockList = unlockedCharacters;

            unlockedCharacters = new List<string>();

            return unlockList;
        }      

        /// <summary>
        /// Rebuilds the list on each call, so only characters unlocked by this call are reported.
        /// Example: at level 5, a locked character needing 5 is unlocked and listed, one needing 6
        /// is not, and one already unlocked is not listed again.
        /// </summary>
        public void UnlockCharacters(long level)
        {
            unlockedCharacters = new List<string>();

            /* Loops through every character in the list set in DataManager
             * in Editor.
             */
            if (transform.childCount > 0)
            {
                foreach (Transform child in transform)
                {
                    if (child.name == "Characters")
                    {
                        foreach (Transform childKid in child.transform)
                        {
                            Character characterComponent =
                                childKid.GetComponent<Character>();

                            /** Then unlocks any character that is neither unlocked nor available
                            * and whose required level has been reached.
                            */
                            if (!characterComponent.mainData.isAvailable &&
                                !characterComponent.mainData.isUnlocked &&
                                level >= characterComponent.mainData.requiredToUnlock)
                            {
                                // Setting both flags keeps this character from passing the test
                                // again on later calls.
                                characterComponent.mainData.isUnlocked = true;
                                characterComponent.mainData.isAvailable = true;

                                unlockedCharacters.Add(characterComponent.mainData.id);
                            }
                        }
                        
                        break;
                    }
                }
            }
        }

        /* Base time + location time bonus */
        public long GetTimeStat()
        {
            // activeLocation must be set first. Example: a starting time of 15 and a location
            // bonus of 5 give 20.
            return GameManager.instance.dataConstants.startingTime +
                       activeLocation.timeBonus;
        }

        /// <summary>
        /// Computed in float and truncated toward zero by the cast. Example: prefab power 30,
        /// upgrade level 2 and multiplier 15 give 30 + 30 × 2 × 15 = 930; with upgrade level 0 the
        /// result is just the prefab power.
        /// </summary>
        public long GetStartingPowerLevelStat()
        {
            /*BonusStats + (BonusStats * PowerLevel * MultiplierUpgrade)*/
            return (long)
                (activeCharacter.characterPrefab.getPowerLevel  + 
                activeCharacter.characterPrefab.getPowerLevel * 
                GameManager.instance.dataManager.playerData.powerLevel * 
                GameManager.instance.dataConstants.multiplierUpgradePowerLevel);
        }

        public long GetPowerUpSpeedStat()
        {
            // Example: 930 × 0.15 = 139.5, which the cast cuts to 139. Any result under 1, such as
            // 6 × 0.15 = 0.9, is raised to 1, so the stat is at least 1.
            long powerUpSpeed = (long)
                (GetStartingPowerLevelStat() *
                    GameManager.instance.dataConstants.
                                multiplierPowerUpSpeed);
            
            if (powerUpSpeed < 1)
            {
                powerUpSpeed = 1;
            }            
            
            return powerUpSpeed;
        }

        /** Multiplies the power up speed stat with the location boost.
        */
        public long GetLevelUpSpeedStat()
        {
            // Reads the stored upgrade counter directly. When the product is under 1 it also
            // writes 1 back into playerData.powerUpSpeed, which SaveData then saves. Example:
            // counter 0 with boost 1.5 gives 0, so both the result and the counter become 1;
            // counter 3 with boost 1.5 gives 4.5, cast to 4.
            long levelUpSpeed = (long)(playerData.powerUpSpeed * activeLocation.expBoost);
              
            if(levelUpSpeed < 1)
            {
                levelUpSpeed = 1;
                playerData.powerUpSpeed = levelUpSpeed;
            }
                  
            return levelUpSpeed;
        }


        public long GetBoostChanceStat()
        {
            // Adds the character prefab's base chance to the upgrade counter without any scaling.
            return playerData.boostChance +
                       activeCharacter.characterPrefab.getBoostChance;
        }
    }

    /// <summary>
    /// Supplies the collection type for the generic core. NewDataObject replaces the held
    /// collection with an empty one, while GetNewDataObject returns a separate empty one and leaves
    /// the held collection unchanged.
    /// </summary>
    [System.Serializable]
    public class DataSystem : TelviRio.DataSystemCore<TelviRio.DataCollection>
    {
        public override void NewDataObject()
        {
            dataCollection = new TelviRio.DataCollection();
        }

        public override TelviRio.DataCollection GetNewDataObject()
        {
            return new TelviRio.DataCollection();
        }
    }

    /// <summary>
    /// Only groups nested serializable holders; DataManager keeps instances of the Stats types as
    /// its save fields.
    /// </summary>
    public class Data
    {
        [System.Serializable]
        public class Main
        {
            public string id;

            [Space(5f)]
            public bool isUnlocked;
            public bool isActive;
            public bool isAvailable;

            [Space(5f)]
            public long requiredToUnlock;
            public long cost;
        }

        [System.Serializable]
        public class Stats
        {
            [System.Serializable]
            public class Consumables
            {
                [Title("Consumable Stats")]            
                public long currency;
            }

            [System.Serializable]
            public class Score
            {
                [Title("Highscore")]            
                public long highscore;
            }

            /// <summary>
            /// Holds upgrade counts rather than final stats; DataManager's Get...Stat methods scale
            /// them.
            /// </summary>
            [System.Serializable]
            public class Character
            {
                [Title("Stats")]
                public long time;
                public long powerLevel;
                public long powerUpSpeed;
                public long boostChance;
            }

            [System.Serializable]
            public class Reward
            {
                [Title("Rewards")]            
                public long currency;
            }
        }
    }
}
