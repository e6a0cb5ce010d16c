/*
 * Drives the game through its text screen, starting each test at the main menu. Each test presses
 * buttons by the labels that Show prints, then checks the printed rows against the game's data and
 * the save file. The helpers read the screen as a tree nested by indentation. Block finds a row by
 * walking up from a matching line to its parent and taking every deeper line below it. Row
 * flattens that block into one line, and ClickIn turns a button inside a row into the screen-wide
 * index that `click NAME N` expects. Tests that restart keep the path StartAtMainMenu returns, so
 * state written before Restart can be checked after it.
 */
using System;
using System.IO;
using System.Linq;
using PowerLevelWarriorTapTrainer;
using UnityEngine;
using Xunit;
using static Tests.GameDriver;

namespace Tests;

/// <summary>The shop, settings, reward videos, highscores, cloud saves and sharing played from the start, then the rules they rest on.</summary>
public class GameShopTests
{
    /// <summary>
    /// Evaluated on every access through the GameManager singleton, so after a Restart it reaches
    /// the new run's data manager.
    /// </summary>
    static DataManager Data => GameManager.instance.dataManager;

    /// <summary>
    /// Reads and writes the consumable currency directly, skipping any purchase, so a test can hand
    /// the player an exact amount before opening the shop.
    /// </summary>
    static long AP { get { return Data.consumableData.currency; } set { Data.consumableData.currency = value; } }

    /// <summary>
    /// The whole current screen as text; each helper reads it again, so checks see the state left
    /// by the last command.
    /// </summary>
    static string Show() => Play("show");

    /// <summary>What the game last wrote to its save file.</summary>
    static TelviRio.DataCollection Saved() => Data.dataSystem.LoadData();

    /// <summary>
    /// Number of leading whitespace characters, e.g. 4 for "    [Buy]"; Block tells parents from
    /// children by this depth alone.
    /// </summary>
    static int Indent(string line) => line.Length - line.TrimStart().Length;

    /// <summary>The on-screen row: the parent of the line with the text, and all below it.</summary>
    static string[] Block(string[] lines, string text, out int start)
    {
        // Only the first line containing the text is used, so text that appears in several rows
        // selects the topmost of them.
        int i = Array.FindIndex(lines, l => l.Contains(text));
        Assert.True(i >= 0, text + " is not on screen");
        // Walks upward while lines are at least as deep as the match and stops on the first
        // shallower line, the row's parent. E.g. a match at depth 8 under a header at depth 4
        // stops on that header.
        for (start = i; Indent(lines[start]) >= Indent(lines[i]); start--) { }
        int end = start + 1;
        // Every following line deeper than the parent belongs to the row; the first line at the
        // parent's depth or shallower ends it, keeping sibling rows out.
        while (end < lines.Length && Indent(lines[end]) > Indent(lines[start])) { end++; }
        return lines.Skip(start).Take(end - start).ToArray();
    }

    /// <summary>The row as "Header | Field: value | [Button]".</summary>
    static string Row(string text)
    {
        // Each line is trimmed and stripped of quotes before joining, so Name: "Time" compares as
        // Name: Time, giving rows such as "Level: 0 | Effect: 15 | Cost: x 1 | [Buy]".
        return string.Join(" | ", Block(Show().Split('\n'), text, out _).Select(l => l.Trim().Replace("\"", "")));
    }

    /// <summary>Presses the named button of the row with the text, by `click NAME N`.</summary>
    static void ClickIn(string text, string button)
    {
        // The screen is read once here, so the row found and the button count both come from the
        // same snapshot.
        string[] lines = Show().Split('\n');
        string[] row = Block(lines, text, out int start);
        int inRow = Array.FindIndex(row, l => l.Trim() == "[" + button + "]");
        Assert.True(inRow >= 0, "no " + button + " in " + string.Join(" | ", row));
        // The click command numbers buttons of one label across the whole screen. The index is the
        // count of identical labels from the top through this row's button, e.g. `click Level Up
        // 2` when an earlier row holds the first [Level Up].
        int n = lines.Take(start + inRow + 1).Count(l => l.Trim() == "[" + button + "]");
        // The command is expected to print nothing, so any output fails the test with that text.
        Assert.Equal("", Play("click " + button + " " + n));
    }

    /// <summary>An upgrade row from its level on.</summary>
    static string Up(string name) { string row = Row("Name: \"" + name + "\""); return row.Substring(row.IndexOf("Level:")); }

    /// <summary>
    /// Matching on the quoted Name field keeps e.g. "Time" from hitting other text that contains
    /// it, such as a location's Time Bonus.
    /// </summary>
    static void Buy(string upgrade) { ClickIn("Name: \"" + upgrade + "\"", "Buy"); }

    /// <summary>Presses each button in turn, the game running a moment after each.</summary>
    static void Go(params string[] buttons)
    {
        // Each press runs in one Play call with a 0.1 s wait, so a panel opened by one button is
        // on screen before the next label is looked up.
        foreach (string button in buttons) { Assert.Equal("", Play("click " + button, "wait 0.1")); }
    }

    /// <summary>
    /// Counts lines containing the text, not occurrences; a line holding it twice counts once.
    /// </summary>
    static int Count(string line) => Show().Split('\n').Count(l => l.Contains(line));

    /// <summary>
    /// Presses the button object itself, bypassing the screen, so buttons the screen hides can
    /// still be pressed.
    /// </summary>
    static void Press(GameObject button) { button.GetComponent<GameHost.ClickButton>().Press(); }

    [Fact]
    public void Upgrades_BuyRaisesStatToMaxHidesBuyWithoutAp()
    {
        StartAtMainMenu();
        // 15 AP pays exactly for one Power Level (1) and all five Boost Chance levels (1 + 1 + 2 +
        // 4 + 6 = 14).
        AP = 15;
        Go("Upgrades");
        Assert.Equal("Level: 0 | Effect: 15 | Cost: x 1 | [Buy]", Up("Time"));
        Assert.Equal("Level: 0 | Effect: 100 | Cost: x 1 | [Buy]", Up("Power Level"));
        Assert.Equal("Level: 0 | Effect: +1 XP/Tap | Cost: x 1 | [Buy]", Up("Level Up"));
        Assert.Equal("Level: 0 | Effect: 5% | Cost: x 1 | [Buy]", Up("Boost Chance"));

        Buy("Power Level");
        // The level-0 purchase costs 1, leaving 14 AP.
        Assert.Equal((14, 1), (AP, Data.playerData.powerLevel));
        Assert.Equal("Level: 1 | Effect: 1.600 | Cost: x 1 | [Buy]", Up("Power Level")); // 100 + 100 x 1 x 15

        // Levels 1 to 4 cost 1 + (long)((level - 1)^1.25 x 1.5). For example, level 4 gives 1 +
        // (long)(3^1.25 x 1.5) = 1 + (long)5.92 = 6.
        for (int i = 0; i < 5; i++) { Buy("Boost Chance"); } // 1 + 1 + 2 + 4 + 6
        // Level 5 is this row's maximum, and the level is already in the save under
        // UpgradeBoostChance.
        Assert.Equal((0, 5, 5), (AP, Data.playerData.boostChance, Saved().GetLong("UpgradeBoostChance")));
        Assert.Equal("Level: 5 (Max) | Effect: 10% | Cost: x 0", Up("Boost Chance"));
        // With 0 AP left, no row on screen offers Buy.
        Assert.Equal(0, Count("[Buy]"));
    }

    [Fact]
    public void Characters_RowStatesSelectRespawnsLevelUpSpends()
    {
        StartAtMainMenu();
        PlayRound(22); // 22 exp reach level 3, which unlocks Brocco
        // 23 AP covers Rizotto's 10-AP Level Up and leaves 13.
        AP = 23;
        // OK follows the round, as in every test here that plays a round before using the menu.
        Go("OK", "Upgrades", "Characters Tab");
        // The active fighter's row shows Selected with Level Up but no Select. An unlocked,
        // unselected fighter's row ends with Select, and a locked one's row has neither button.
        Assert.EndsWith("Level Up Cost: x 10 | Unlocked: Unlocked | Selected: Selected | [Level Up]", Row("Rizotto (PLW1)"));
        Assert.EndsWith("Unlocked: Unlocked | [Select]", Row("Brocco (PLW2)"));
        Assert.EndsWith("Level Up Cost: x 10 | Locked: Locked", Row("Sharo (PLW3)"));

        // Kept to show that selecting another fighter destroys this instance; a destroyed Unity
        // object compares equal to null.
        Character rizotto = Data.activeCharacter;
        ClickIn("Rizotto (PLW1)", "Level Up");
        // Level 1 to 2 spends 10 AP (23 to 13), and the new level is saved under the fighter's
        // name plus "-Level".
        Assert.Equal((13, 2, 2), (AP, Data.activeCharacter.levelUpSystem.level, Saved().GetLong("Rizotto (PLW1)-Level")));
        Assert.Contains("Level: 2 | Power Level: x 200 | Boost Chance: x 5 | Level Up Cost: x 11 |", Row("Rizotto (PLW1)"));

        ClickIn("Brocco (PLW2)", "Select");
        // The "(Clone)" suffix is Unity's name for an instantiated prefab, so the new fighter was
        // spawned rather than renamed.
        Assert.Equal("Brocco (PLW2)(Clone)", Data.activeCharacter.name);
        Assert.True(rizotto == null); // the old fighter is gone
        // Selection moves: Brocco's row now offers Level Up, and Rizotto's gets Select back.
        Assert.EndsWith("Selected: Selected | [Level Up]", Row("Brocco (PLW2)"));
        Assert.EndsWith("Unlocked: Unlocked | [Select]", Row("Rizotto (PLW1)"));
    }

    [Fact]
    public void Locations_BuyUnlocksSelectRespawnsStageRoundUsesBonus()
    {
        StartAtMainMenu();
        PlayRound(57); // 57 exp reach level 5: 5 AP
        Assert.Equal(5, AP);
        // The reward pool before buying, for checking that the purchase adds to it.
        long pool = Data.rewardData.currency;
        Go("OK", "Upgrades", "Locations Tab");
        // A locked location shows Buy with its +5 s time bonus, 2x exp boost and cost of 5.
        Assert.Equal("Location Row(Clone) | Name: Red Canyon Dusk | Time Bonus: : +5s | Exp Boost: : 2x | Cost: x 5 | Locked: Locked | [Buy]", Row("Red Canyon Dusk"));

        ClickIn("Red Canyon Dusk", "Buy");
        // The purchase spends all 5 AP, adds the same 5 to the reward pool and saves the unlock
        // flag.
        Assert.Equal((0, pool + 5, true), (AP, Data.rewardData.currency, Saved().GetBool("Red Canyon Dusk-Unlocked")));
        Assert.EndsWith("Cost: x 5 | [Select]", Row("Red Canyon Dusk"));

        // Held to show that selecting another location destroys this instance.
        Location green = Data.activeLocation;
        ClickIn("Red Canyon Dusk", "Select");
        Assert.Equal("Red Canyon Dusk(Clone)", Data.activeLocation.name);
        Assert.True(green == null);
        // Selecting a location also swaps the scene's skybox and fog colour.
        Assert.Equal("Red Canyon Dusk Sky", RenderSettings.skybox.name);
        Assert.Equal(new Color(0.9f, 0.5f, 0.3f), RenderSettings.fogColor);
        Assert.EndsWith("Selected: Selected", Row("Red Canyon Dusk"));
        // The previously active location's row costs nothing and now offers Select.
        Assert.EndsWith("Cost: x 0 | [Select]", Row("Green Fields Day"));

        Go("Close", "Play");
        Assert.Contains("Timer: \"20\"", Show()); // 15 s + 5 s
        // Waits 3.2 s before the tap, as each test that taps after Play does.
        Play("wait 3.2", "tap");
        Assert.Equal(2, GameManager.instance.stageController.levelUpSystem.exp); // 1 exp a tap x 2
    }

    [Fact]
    public void ShopTabs_SwitchPanels()
    {
        StartAtMainMenu();
        Go("Upgrades");
        foreach (string tab in new[] { "Characters", "Locations", "Upgrades" })
        {
            Go(tab + " Tab");
            // The open tab's row is its tab button with an "(open)" marker beneath it.
            Assert.Equal("[" + tab + " Tab] | Selected: (open)", Row("(open)"));
            // Exactly one line is marked open and one panel line shows, and that panel is this
            // tab's at a four-space indent.
            Assert.Equal((1, 1, 1), (Count("(open)"), Count(" Panel"), Count("    " + tab + " Panel")));
        }
    }

    /// <summary>
    /// Product of three counts: 1 only when each of the 720, High and 60 buttons is marked selected
    /// exactly once; any unmarked one gives 0.
    /// </summary>
    static int Selected() => Count("[Resolution 720] (selected)") * Count("[Quality High] (selected)") * Count("[FPS 60] (selected)");

    [Fact]
    public void Settings_ApplyRememberDriveVolumesDone()
    {
        // The path is kept so the run after Restart reads the settings written by this one.
        string path = StartAtMainMenu();
        Go("Settings", "Resolution 720", "Quality High", "FPS 60");
        Assert.Equal((720, 1280), (Screen.width, Screen.height)); // 1080 x 1920 scaled to 720 wide
        // Quality High maps to quality level 2, and FPS 60 sets the target frame rate.
        Assert.Equal((2, 60), (QualitySettings.GetQualityLevel(), Application.targetFrameRate));
        // One selected marker per group, and there are three groups.
        Assert.Equal(3, Count("(selected)"));
        Assert.Equal(1, Selected());
        Assert.Contains("Music Volume: value 1.00\n    SFX Volume: value 1.00", Show()); // nothing saved: full volume

        // The sliders are moved directly; Done then returns to the main menu, where music is
        // expected to play at 0.25.
        Play("slide Music Volume 0.25", "slide SFX Volume 0.5");
        Go("Done");
        Assert.Contains("Main Menu\n    [Play]", Show());
        Assert.Equal((true, 0.25f), (MusicManager.instance.currentTrack.isPlaying, MusicManager.instance.currentTrack.volume));
        // Playing and tapping sets off the power-up sound, which is where the SFX volume of 0.5 is
        // checked.
        Play("click Play", "wait 3.2", "tap", "wait 0.1");
        AudioSource sfx = GameManager.instance.soundManager.SFXPowerUp;
        Assert.Equal((true, 0.5f), (sfx.isPlaying, sfx.volume));

        // After a restart, resolution, quality, frame rate and both volumes come back from the
        // save.
        Restart(path);
        Assert.Equal((720, 1280), (Screen.width, Screen.height));
        Assert.Equal((2, 60), (QualitySettings.GetQualityLevel(), Application.targetFrameRate));
        Go("Settings");
        Assert.Equal(1, Selected());
        Assert.Contains("Music Volume: value 0.25\n    SFX Volume: value 0.50", Show());
    }

    [Fact]
    public void RewardVideos_ButtonPerStepWatchPaysSavesRebuilds()
    {
        string path = StartAtMainMenu();
        // 599 plus the round's 1 AP makes 600, exactly two 300-AP steps, so two Watch Video rows
        // appear.
        Data.rewardData.currency = 599;
        PlayRound(0); // the tally adds 1 AP to the pool: 600
        Go("OK");
        Assert.Equal("Reward Videos | Reward Video(Clone) | Reward: +300 | [Watch Video] | Reward Video(Clone) | Reward: +300 | [Watch Video]", Row("Reward Video(Clone)"));

        Play("click Watch Video");
        // One video pays one step, so AP goes from 1 to 301 and the pool drops from 600 to 300;
        // both values are saved at once.
        Assert.Equal((301, 300), (AP, Data.rewardData.currency));
        Assert.Equal((301, 300), (Saved().GetLong("AP"), Saved().GetLong("RewardAP")));
        Assert.Contains("AP: \"301\"", Show());
        // The ad was used up: the list is rebuilt empty and the next ad fetched.
        Assert.Equal((0, true), (Count("Watch Video"), AdsController.isRewardVideoReady));

        Restart(path); // a second run's menu finds no ad and fetches one; the list shows it when rebuilt after a round
        Assert.Contains("AP: \"301\"", Show());
        // A 301 pool holds one full 300 step, so one row shows.
        PlayRound(0); // the pool: 301
        Go("OK");
        Assert.Equal("Reward Videos | Reward Video(Clone) | Reward: +300 | [Watch Video]", Row("Reward Video(Clone)"));
    }

    [Fact]
    public void Highscores_LoginWindowReportsShowsBoardCancelCloses()
    {
        // The sign-in state is static, so it is reset here to make the Login window appear
        // whatever earlier tests did.
        GooglePlay.isConnected = false;
        GooglePlay.statusText = "";
        StartAtMainMenu();
        PlayRound(0); // highscore 100
        Go("OK", "Highscores");
        // While not connected, Highscores opens a login window with an empty status.
        Assert.Equal("Login Window(Clone) | Status:  | Prompt: Sign in to Google Play Games to see the leaderboard. | [Login] | [Cancel]", Row("Prompt:"));
        Play("click Cancel");
        // Cancel closes the window without connecting.
        Assert.Equal((0, false), (Count("Login Window"), GooglePlay.isConnected));

        Go("Highscores");
        // Both console streams are captured around the Login click alone and restored in finally
        // even if the click throws. The score report appears on the error stream and the board on
        // standard output.
        TextWriter stdout = Console.Out, stderr = Console.Error;
        StringWriter output = new StringWriter(), log = new StringWriter();
        Console.SetOut(output); Console.SetError(log);
        try { Play("click Login"); }
        finally { Console.SetOut(stdout); Console.SetError(stderr); }
        Assert.Equal((0, true), (Count("Login Window"), GooglePlay.isConnected));
        // Signing in reports the round's highscore of 100, then shows the board.
        Assert.Contains("score 100 reported to YOUR_LEADERBOARD_ID", log.ToString());
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: best score ", output.ToString());
    }

    [Fact]
    public void CloudSaves_RestoreReachesGameOverlayAndNextSave()
    {
        // Starts signed out, then signs in directly before using the shop.
        GooglePlay.isConnected = false;
        string path = StartAtMainMenu();
        GooglePlay.GPGAuthenticate();
        // 8 AP: Time and Power Level each cost 1 at level 0.
        AP = 8;
        Go("Upgrades");
        Buy("Time"); // AP 7, time 1, saved
        // The cloud copy holds AP 7 and Time at level 1; the wait lets the asynchronous answer
        // arrive.
        GooglePlay.SaveToCloud();
        Play("wait 0.1"); // the cloud answers on following frames
        Assert.Equal("Game data transfered to cloud.", GooglePlay.statusText);

        // Loading replaces the later local state: AP returns to 7, Power Level to 0, and Time
        // stays at 1.
        Buy("Power Level"); // AP 6, power level 1, saved
        GooglePlay.LoadFromCloud();
        Play("wait 0.1");
        Assert.Equal("Save data restored", GooglePlay.statusText);
        Assert.Equal((7, 0, 1), (AP, Data.playerData.powerLevel, Data.playerData.time));
        // Once the window closes, the menu's AP line shows the restored 7.
        Go("Close");
        Assert.Contains("AP: \"7\"", Show());

        GooglePlay.ShowCloudSavedGames(); // the chooser picks a save; the game ignores the pick
        Play("wait 0.1");
        Assert.Equal(7, AP);

        Go("Upgrades");
        // From the restored state, Time at level 1 costs 1. The AP 6 and Time 2 seen after Restart
        // show that the restored values reached the next save.
        Buy("Time"); // level 1 costs 1
        Restart(path);
        Assert.Contains("AP: \"6\"", Show());
        Assert.Equal((0, 2), (Data.playerData.powerLevel, Data.playerData.time));
    }

    [Fact]
    public void Share_UnlocksRewardCharacterSavesShowsNotice()
    {
        StartAtMainMenu();
        // Before sharing, the menu carries one badge naming the reward character.
        Assert.Equal(1, Count("Share Reward Badge: \"Share to unlock Sharo (PLW3)!\""));
        Go("Share");
        // Sharing shows a notice naming the unlocked character and removes the badge.
        Assert.Equal("Notice(Clone) | Message: Sharo (PLW3) has been unlocked! | [OK]", Row("Message:"));
        Assert.Equal(0, Count("Share Reward Badge"));
        Character sharo = UIMainMenu.instance.rewardCharacter;
        // Both flags are set in memory and written to the save as Unlocked and Available keys.
        Assert.True(sharo.mainData.isUnlocked && sharo.mainData.isAvailable);
        Assert.True(Saved().GetBool("Sharo (PLW3)-Unlocked") && Saved().GetBool("Sharo (PLW3)-Available"));
        Play("click OK");
        Assert.Equal(0, Count("Notice"));
        Go("Upgrades", "Characters Tab");
        // In the shop, the reward character can now be selected.
        Assert.EndsWith("Unlocked: Unlocked | [Select]", Row("Sharo (PLW3)"));
    }

    // ---- The rules they rest on ----

    [Fact]
    public void UpgradeCost_FromLevelUpToTheRowsMax()
    {
        StartAtMainMenu();
        // 4 AP is exactly Time's level-3 cost, 1 + (long)(2^1.25 x 1.5) = 1 + 3, so the row still
        // offers Buy.
        AP = 4;
        var p = Data.playerData;
        (p.time, p.powerLevel, p.powerUpSpeed, p.boostChance) = (3, 5, 150, 9); // the last two above the rows' maximum, 100 and 5
        Go("Upgrades");
        // cost = 1 + (long)((level - 1)^1.25 x 1.5); AP equal to it is enough
        Assert.Matches(@"^Level: 3 \| Effect: \d+ \| Cost: x 4 \| \[Buy\]$", Up("Time"));
        // Level 5 costs 1 + (long)(4^1.25 x 1.5) = 1 + (long)8.49 = 9, more than the 4 AP, so no
        // Buy shows.
        Assert.Equal("Level: 5 | Effect: 7.600 | Cost: x 9", Up("Power Level"));
        // The Level Up row reads powerUpSpeed, set to 150, and shows it at its maximum of 100 with
        // Cost x 0.
        Assert.Equal("Level: 100 (Max) | Effect: +100 XP/Tap | Cost: x 0", Up("Level Up"));
        Assert.Equal("Level: 5 (Max) | Effect: 10% | Cost: x 0", Up("Boost Chance"));
        Assert.Equal((100, 5), (p.powerUpSpeed, p.boostChance)); // clamped to the maximum
    }

    [Fact]
    public void TooLittleAp_PurchasesChangeNothing()
    {
        string path = StartAtMainMenu();
        AP = 4;
        var p = Data.playerData;
        p.time = p.powerLevel = p.powerUpSpeed = p.boostChance = 4; // each costs 6
        // Saved, so Restart reloads these levels and the checks after it read a real save.
        Data.SaveData();
        long pool = Data.rewardData.currency;
        Go("Upgrades");
        // With 4 AP against costs of 6, no upgrade row offers Buy.
        Assert.Equal(0, Count("[Buy]"));
        foreach (Upgrade upgrade in UIUpgrades.instance.upgrades) { Press(upgrade.buttonBuy); } // what a hidden Buy does

        Go("Characters Tab");
        Assert.Equal(0, Count("[Level Up]")); // costs 10
        // Presses every fighter row's Level Up directly, including the hidden ones.
        foreach (Transform row in UICharacterSelection.instance.buttonListTransform) { Press(row.GetComponent<UICharacterButton>().buttonLevelUp); }

        Go("Locations Tab");
        ClickIn("Red Canyon Dusk", "Buy"); // costs 5; a locked row always offers Buy
        Assert.Contains("Locked: Locked", Row("Red Canyon Dusk"));

        // Nothing was spent: AP is still 4 and the reward pool is unchanged.
        Assert.Equal((4, pool), (AP, Data.rewardData.currency));
        Assert.Equal((4, 4, 4, 4, 1), (p.time, p.powerLevel, p.powerUpSpeed, p.boostChance, Data.activeCharacter.levelUpSystem.level));
        Restart(path);
        Assert.Contains("AP: \"4\"", Show());
        // Nothing was saved as bought either.
        Assert.False(Saved().GetBool("Red Canyon Dusk-Unlocked"));
        Assert.Equal(1, Saved().GetLong("Rizotto (PLW1)-Level"));
    }

    [Fact]
    public void RewardPool_CappedAt1000WholeStepsOnly()
    {
        string path = StartAtMainMenu();
        AdsController.RewardedVideoFetch(); // an ad is ready as the menu starts
        // The 1250 written here comes back from the save as 1000 on the next start.
        Data.rewardData.currency = 1250;
        Data.SaveData();
        Restart(path);
        Assert.Equal(1000, Data.rewardData.currency);
        Assert.Equal(3, Count("[Watch Video]")); // 1000 = 3 x 300 + 100

        // 299 is below one 300 step: no rows appear, and the pool is kept as saved, not rounded
        // down.
        Data.rewardData.currency = 299;
        Data.SaveData();
        Restart(path);
        Assert.Equal(0, Count("[Watch Video]"));
        Assert.Equal(299, Data.rewardData.currency);
    }

    [Fact]
    public void ShareReward_GrantedOnce()
    {
        string path = StartAtMainMenu();
        // Share, close the notice, then share again: the second share shows no notice.
        Go("Share", "OK", "Share");
        Assert.Equal(0, Count("Notice"));

        // After a restart the badge stays gone, sharing still shows no notice, and the character
        // remains unlocked.
        Restart(path);
        Assert.Equal(0, Count("Share Reward Badge"));
        Go("Share");
        Assert.Equal(0, Count("Notice"));
        Assert.True(UIMainMenu.instance.rewardCharacter.mainData.isUnlocked);
    }
}
