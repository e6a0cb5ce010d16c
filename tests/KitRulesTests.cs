/*
 * Unit tests of the kit's standalone rules, each building its object directly without a running
 * game. They cover exp and the level-up cost curve, the named-state machine's exit, enter and
 * update order, and the data system's save file and PlayerPrefs handling. They also cover chance
 * rolls, number formatting with dot separators and the analytics hours-minutes-seconds format. The
 * state-machine tests share MachineInB, which logs every callback with the state that was active
 * when it ran.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PowerLevelWarriorTapTrainer;
using TelviRio;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class KitRulesTests
    {
        // Default costs: 10 + (long)((level - 1)^3.25 * 3.25), so 10, 13, 40, 125 for levels 1 to 4.
        [Fact]
        public void LevelUp_ExpPastTheCostLevelsUpAndCarriesTheRest()
        {
            // Level 1 with the default curve: a cost of 10.
            var system = new LevelUpSystem();
            int calls = 0;
            // 15 exp at level 1: 15 - 10 = 5 is carried into level 2, whose cost is 13, and the
            // callback runs once for the one level gained.
            system.AdjustExp(15);
            system.Update(() => calls++);
            Assert.Equal((2L, 5L, 13L, 1), (system.level, system.exp, system.expToLevelUp, calls));

            // 5 + 50 = 55 exp: level 2 takes 13 (leaving 42) and level 3 takes 40 (leaving 2),
            // ending at level 4 with cost 125. The two level-ups bring the callback count to
            // three.
            system.AdjustExp(50);
            system.Update(() => calls++);
            system.Update(() => calls++);
            Assert.Equal((4L, 2L, 125L, 3), (system.level, system.exp, system.expToLevelUp, calls));

            // From level 1, exp for two levels at once: 30 - 10 - 13.
            var fresh = new LevelUpSystem();
            fresh.AdjustExp(30);
            fresh.Update();
            Assert.Equal((3L, 7L), (fresh.level, fresh.exp));
        }

        [Fact]
        public void LevelUp_StopsAtTheCapByExpAndBySetLevel()
        {
            // A system capped at level 3, whose level-3 cost of 40 matches the default curve.
            var system = new LevelUpSystem(3, 10, 3.25f, 3.25f);
            // 10 exp reach level 2, then 100 more stop at the cap of 3.
            system.AdjustExp(10);
            system.Update();
            system.AdjustExp(100);
            system.Update();
            Assert.Equal((3L, 40L), (system.level, system.expToLevelUp));

            // At the cap, extra exp is not kept: exp reads 0.
            system.AdjustExp(1);
            system.Update();
            Assert.Equal((3L, 0L), (system.level, system.exp));

            // A SetLevel past the cap is brought back to 3 on the next Update.
            system.SetLevel(5);
            system.Update();
            Assert.Equal(3L, system.level);
        }

        [Fact]
        public void LevelUp_SetLevelRecomputesTheCostOnUpdateKeepingTheShareOfExp()
        {
            var system = new LevelUpSystem();
            // 5 of level 1's 10 exp is half the way.
            system.AdjustExp(5);
            system.Update();
            // SetLevel leaves the cost at 10 until Update recomputes it.
            system.SetLevel(3);
            Assert.Equal(10L, system.expToLevelUp);
            // Update sets level 3's cost of 40 and keeps the half share: 20 exp.
            system.Update();
            Assert.Equal((40L, 20L), (system.expToLevelUp, system.exp));

            // Back at level 2, 20/40 of the cost 13 is 6.5, kept as 6.
            system.SetLevel(2);
            system.Update();
            Assert.Equal((13L, 6L), (system.expToLevelUp, system.exp));
        }

        /// <summary>
        /// Builds a machine with states A and B whose callbacks write to the log, then targets A
        /// and B in turn, leaving it in B with A as previous.
        /// </summary>
        static StateMachine MachineInB(List<string> log)
        {
            var machine = new StateMachine();
            foreach (string s in new[] { "A", "B" })
            {
                // Each callback reads activeState as it runs, so the log shows whether the switch
                // came before or after that enter or exit.
                machine.AddState(s, () => log.Add(s + " update"),
                    () => log.Add(s + " enter in " + machine.activeState),
                    () => log.Add(s + " exit in " + machine.activeState));
            }
            machine.TargetState("A");
            machine.TargetState("B");
            return machine;
        }

        [Fact]
        public void StateMachine_ChangeExitsTheOldStateThenEntersTheNew()
        {
            var log = new List<string>();
            var machine = MachineInB(log);
            machine.StateUpdate();
            // A's exit runs while A is still active and B's enter after the switch; StateUpdate
            // then runs B's update alone.
            Assert.Equal(new[] { "A enter in A", "A exit in A", "B enter in B", "B update" }, log);
            Assert.Equal(("B", "A"), (machine.activeState, machine.previousState));
        }

        [Theory]
        [InlineData("B")]
        [InlineData("C")]
        public void StateMachine_TargetingTheActiveOrAnUnknownStateChangesNothing(string target)
        {
            var log = new List<string>();
            var machine = MachineInB(log);
            // Cleared so only what follows the extra TargetState call is checked.
            log.Clear();
            machine.TargetState(target);
            machine.StateUpdate();
            Assert.Equal(new[] { "B update" }, log);
            Assert.Equal(("B", "A"), (machine.activeState, machine.previousState));
        }

        [Fact]
        public void DataSystem_CreatesAMissingFileClearingPrefs_ThenSavesAndLoadsThroughIt()
        {
            string path = TestSetup.FreshDataPath();
            // A key set before the save file exists is gone once Initialize creates the file.
            PlayerPrefs.SetInt("Ads", 3);
            var first = new DataSystem { saveDataName = "Test.sav" };
            first.Initialize();
            Assert.True(File.Exists(Path.Combine(path, "Test.sav")));
            Assert.False(PlayerPrefs.HasKey("Ads"));

            DataCollection data = first.dataCollection;
            // A second SetLong on the same key replaces the first, so only one long, 42, is
            // loaded.
            data.SetLong("AP", 5);
            data.SetLong("AP", 42);
            data.SetString("Character", "Kid");
            data.SetFloat("Time", 1.5f);
            data.SetInt("Level", 7);
            data.SetBool("Shared", true);
            first.SaveData(data);
            // Set after saving; the second Initialize finds the file and leaves PlayerPrefs alone,
            // so the key still reads 4.
            PlayerPrefs.SetInt("Ads", 4);

            var second = new DataSystem { saveDataName = "Test.sav" };
            second.Initialize();
            DataCollection loaded = second.dataCollection;
            Assert.Single(loaded.longData);
            Assert.Equal((42L, "Kid", 1.5f, 7, true), (loaded.GetLong("AP"), loaded.GetString("Character"),
                loaded.GetFloat("Time"), loaded.GetInt("Level"), loaded.GetBool("Shared")));
            Assert.Equal(4, PlayerPrefs.GetInt("Ads"));

            // Saving after the file was removed writes the data given.
            File.Delete(Path.Combine(path, "Test.sav"));
            second.SaveData(loaded);
            Assert.Equal(42L, new DataSystem { saveDataName = "Test.sav" }.LoadData().GetLong("AP"));
        }

        [Fact]
        public void Chance_OfZeroNeverHits()
        {
            // All 2000 draws at chance 0 must miss.
            Assert.DoesNotContain(true, Enumerable.Range(0, 2000).Select(i => DataCheckers.GetChance(0)));
        }

        [Fact]
        public void StringDataParsers_GroupThousandsWithDotsAndRoundFloats()
        {
            // The culture is forced to invariant and restored in finally, so the separators
            // checked come from the formatters, not the machine's settings.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("999", StringDataParsers.CrunchFormat(999));
                // Digits are grouped in threes with dots, e.g. 1234567 as 1.234.567; 999 needs no
                // separator.
                Assert.Equal("1.234.567", StringDataParsers.CrunchFormat(1234567));
                Assert.Equal("10.000", StringDataParsers.FormatByThousand(10000));
                Assert.Equal("-1.234", StringDataParsers.ParseFloatToStringFormat(-1234));
                // ParseFloat rounds to whole numbers: 7.6 gives 8, shown as 08, and 123.4 gives
                // 123.
                Assert.Equal(("08", "123"), (StringDataParsers.ParseFloat(7.6f), StringDataParsers.ParseFloat(123.4f)));
                // FloatToString keeps at most one decimal and drops trailing zeros: 2.54 gives
                // 2.5, 3 gives 3, and 0.04 gives 0.
                Assert.Equal(("2.5", "3", "0"), (StringDataParsers.FloatToString(2.54f),
                    StringDataParsers.FloatToString(3f), StringDataParsers.FloatToString(0.04f)));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Analytics_ParseToTimeGivesHoursMinutesSecondsDroppingFractions()
        {
            // Fractions of a second are dropped, so 59.9 s is 0:00:59. Hours do not wrap at 24:
            // 90061 s is 25:01:01.
            Assert.Equal("0:00:59", Analytics.ParseToTime(59.9f));
            Assert.Equal("1:02:05", Analytics.ParseToTime(3725.6f));
            Assert.Equal("25:01:01", Analytics.ParseToTime(90061f));
        }
    }
}
