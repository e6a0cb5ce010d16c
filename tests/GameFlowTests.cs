/*
 * Plays the whole game through GameDriver's console commands and checks what it shows, logs, saves
 * and opens. Helpers read live state off the GameManager singleton and its managers, pick values
 * out of the text screen that "show" prints, capture what the game writes to standard error, and
 * reload the save file from disk. The game, PlayerPrefs, Application's opened URLs and the ad and
 * Facebook flags are static and outlive a single test, so every test starts a game first and
 * several reset such flags before checking them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Cinemachine;
using Facebook.Unity;
using GameHost;
using GooglePlayGames;
using Heyzap;
using PowerLevelWarriorTapTrainer;
using UnityEngine;
using Xunit;
using static Tests.GameDriver;
using Cams = PowerLevelWarriorTapTrainer.CameraSystem;

namespace Tests;

// Start-up, a round, the tally, saved progress, the menu links, the overlay and analytics played as a player does, then the rules they rest on.
public class GameFlowTests
{
    /// <summary>
    /// These read the live singletons, so they only work after Program.Start has built the scene,
    /// which each test does first.
    /// </summary>
    static GameManager Game => GameManager.instance;
    static DataManager Store => Game.dataManager;
    static StageController Stage => Game.stageController;
    static CharacterSkin Skin => Store.activeCharacter.characterPrefab;
    static string Dotted(long value) => StringDataParsers.FormatByThousand(value);
    /// <summary>
    /// Trimming each line lets Shown match a name prefix whatever the screen's indentation.
    /// </summary>
    static List<string> Lines(string screen) => screen.Split('\n').Select(l => l.Trim()).ToList();

    // What the named objects show on that screen, joined by "|"; "-" for one not shown.
    static string Shown(string screen, params string[] names) => string.Join("|", names.Select(name =>
        Lines(screen).FirstOrDefault(l => l.StartsWith(name + ": \""))?.Substring(name.Length + 3).TrimEnd('"') ?? "-"));

    // What the game logs (Debug.Log writes to standard error) meanwhile.
    static string Logged(Action run)
    {
        // The old writer is put back in finally, so a failing run does not leave later tests
        // logging into this StringWriter.
        TextWriter old = Console.Error, log = new StringWriter();
        Console.SetError(log);
        try { run(); } finally { Console.SetError(old); }
        return log.ToString();
    }

    /// <summary>
    /// Each logged report gives one number, e.g. "score 150 reported to LEADERBOARD_ID_PLACEHOLDER"
    /// gives 150; an empty array means nothing was reported.
    /// </summary>
    static long[] Reports(string log) => Regex.Matches(log, @"score (\d+) reported to LEADERBOARD_ID_PLACEHOLDER").Select(m => long.Parse(m.Groups[1].Value)).ToArray();
    /// <summary>
    /// Every scene object carrying a UIFloatingText, i.e. the popups left by taps.
    /// </summary>
    static List<UIFloatingText> Floating() => Engine.SceneObjects.Select(go => go.GetComponent<UIFloatingText>()).Where(t => t != null).ToList();
    static List<GameObject> Named(string name) => Engine.SceneObjects.Where(go => go.name == name).ToList();
    static NoiseSettings Noise(Cams c) => c.activeDynamicCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile;
    /// <summary>
    /// Reads Animator's non-public "parameters" dictionary by reflection; a name that was never set
    /// throws KeyNotFoundException, and a renamed field fails only at run time.
    /// </summary>
    static object Parameter(Animator animator, string name) => ((Dictionary<string, object>)typeof(Animator).GetField("parameters", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(animator))[name];
    /// <summary>
    /// Sets a public static property by reflection, used to reset service flags that earlier tests
    /// in the same process may have left set.
    /// </summary>
    static void SetStatic(Type type, string property, object value) => type.GetProperty(property).SetValue(null, value);
    /// <summary>
    /// A new DataSystem under the same save name reads the file back, so assertions see what is on
    /// disk rather than what is in memory.
    /// </summary>
    static TelviRio.DataCollection Saved() => new DataSystem { saveDataName = Store.saveFileName }.LoadData();

    // A second run on a save with 12,345 AP and 1:02:05 played.
    static void StartWithSave(long highscore, string character = "Rizotto (PLW1)")
    {
        string path = StartAtMainMenu();
        (Store.consumableData.currency, Store.scoreData.highscore, Store.gameTime, Store.activeCharacterID) = (12345, highscore, 3725.6f, character);
        Store.SaveData();
        // Saving and then restarting makes the asserted values come from the file.
        Restart(path);
    }

    // A whole round and OK: the finished tally and what was logged.
    static (string tally, string log) Round(int taps)
    {
        string tally = null;
        // The tally is taken before OK, and the log covers the whole round plus OK, so it holds
        // the score report.
        string log = Logged(() => { PlayRound(taps); tally = Play("show"); Play("click OK", "wait 0.1"); });
        return (tally, log);
    }

    [Fact]
    public void SplashInitsServices_ConsentStartMenuMainScene()
    {
        // The service flags are reset so that the asserts below can only pass if this start sets
        // them.
        SetStatic(typeof(HeyzapAds), "IsStarted", false);
        SetStatic(typeof(HeyzapAds), "GdprConsent", null);
        SetStatic(typeof(FB), "IsInitialized", false);
        Social.Active = null;
        Application.openedURLs.Clear();
        Application.targetFrameRate = -1;
        Screen.SetResolution(1080, 1920, true);
        // Read before the start, so the check is for exactly one more activation.
        int activations = FB.AppActivations;

        Program.Start(TestSetup.FreshDataPath());
        Assert.Equal((true, "YOUR_ADS_APP_KEY", (bool?)true), (HeyzapAds.IsStarted, HeyzapAds.PublisherId, HeyzapAds.GdprConsent));
        Assert.Equal((true, activations + 1), (FB.IsInitialized, FB.AppActivations));
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.Equal((30, 1080, 1920), (Application.targetFrameRate, Screen.width, Screen.height)); // none saved: 30 FPS, widest option

        Assert.Equal("Usage: wait SECONDS\n", Play("wait x")); // a mistyped number answers, the game goes on
        string consent = Play("wait 3", "show");
        Assert.EndsWith("Buttons: I Agree, Privacy Policy, Quit\n", consent);
        Play("click Privacy Policy", "click Quit");
        Assert.Equal(new[] { "http://www.studio.example/privacy/" }, Application.openedURLs);
        Assert.True(Application.quitRequested);

        // Starts again after Quit was requested, this time agreeing to the consent screen.
        Program.Start(Application.persistentDataPath);
        Assert.Contains("Scene: StartMenu", Play("wait 3", "click I Agree", "show"));
        string menu = Play("click Start", "wait 0.1", "show");
        Assert.EndsWith("Buttons: Play, Upgrades, Settings, Highscores, Rate, Share, Studio Page, Quit\n", menu);
        // The main scene clones exactly one character and one stage.
        Assert.Single(Named("Rizotto (PLW1)(Clone)"));
        Assert.Single(Named("Green Fields Day(Clone)"));
    }

    [Fact]
    public void Round_TapsPowerLevelTransformCamerasMusicTimer()
    {
        StartAtMainMenu();
        Cams cams = Cams.instance;
        Play("wait 1", "click Play");
        Assert.True(MusicManager.instance.currentTrack is { isPlaying: true, time: < 0.1f }); // a track started for the round
        Assert.True(cams.startCamera.gameObject.activeSelf);
        // Counting from the Play click: 0.5 s shows 2, 2.5 s shows Go!, and at 3.1 s the countdown
        // is gone and the timer reads 14.
        Assert.Equal("2", Shown(Play("wait 0.5", "show"), "Countdown"));
        Assert.Equal("Go!", Shown(Play("wait 2", "show"), "Countdown"));
        Assert.Equal("-|14", Shown(Play("wait 0.6", "show"), "Countdown", "Timer"));
        // Only the active dynamic camera is switched on.
        Assert.Equal(new[] { cams.activeDynamicCamera }, cams.dynamicCameraList.Where(c => c.gameObject.activeSelf));

        Play("tap");
        // The first tap gives 1 exp, puts the character into PowerUp and starts the power-up
        // sound.
        Assert.Equal((1L, CharacterSkin.CharacterStates.PowerUp, true), (Stage.levelUpSystem.exp, Skin.targetState, Game.soundManager.SFXPowerUp.isPlaying));
        // Only the first aura level emits after one tap.
        Assert.Equal(new[] { true, false }, Skin.characterAura.auraLevels.Select(a => a.particleEffects[0].emission.enabled));
        Assert.Same(cams.shakeCamProfile, Noise(cams));

        for (int i = 0; i < 9; i++) { Play("tap"); }
        List<UIFloatingText> texts = Floating();
        Assert.All(texts, t => Assert.Equal(t.isCrit ? "+17" : "+15", t.textField.text)); // 15 × 1.01, × 1.15 on a boost
        // Power starts at 100 and each popup adds its amount: ten plain taps give 100 + 10 × 15 =
        // 250.
        Assert.Equal(100 + texts.Sum(t => t.isCrit ? 17 : 15), Stage.powerlevel);
        Assert.Equal((2L, 0L), (Stage.levelUpSystem.level, Stage.levelUpSystem.exp)); // 10 exp to level 2

        Play("wait 0.1"); // 250 or more: the next form, standing on the ground, back to idle and quiet
        // The second of the three forms is now the active one.
        Assert.Equal(new[] { false, true, false }, Skin.transformationList.Select(t => t.transformation.gameObject.activeSelf));
        Assert.Equal((true, CharacterSkin.CharacterStates.Idle, false), (Parameter(Skin.animator, "IsGrounded"), Skin.targetState, Game.soundManager.SFXPowerUp.isPlaying));
        Assert.Equal(Skin.transformationList[1].transformation.auraColor, Skin.characterAura.particlesToColor[0].main.startColor.color);
        // The second form doubles the score power, e.g. 250 gives 500.
        Assert.Equal(Stage.powerlevel * 2, Stage.scorePowerLevel);
        Assert.True(Assert.Single(Named("Transform Sound(Clone)")).GetComponent<AudioSource>().isPlaying);
        Assert.Single(Named("Transform Flash(Clone)"));
        Assert.Same(cams.handheldCamProfile, Noise(cams));

        // Waiting 15 s more runs the timer out to 0 and shows the game-over screen.
        Play("wait 15");
        Assert.Equal((0f, GameStates.GameOver, true), (Stage.time, Stage.targetState, Game.UIGameOver.activeSelf));
    }

    [Fact]
    public void Tally_CountUpHighscoreUnlocksApOkInterstitial()
    {
        StartAtMainMenu();
        // Signs in to Play Games first, as the score report checked below needs.
        GooglePlay.GPGAuthenticate();
        // At 4 this round is the fifth, so the interstitial shows and the counter goes back to 0.
        PlayerPrefs.SetInt("Ad Turn", 4);
        var ad = new List<string>();
        // Only "show" and "hide" are checked later; other states this listener receives are
        // filtered out.
        HZInterstitialAd.SetDisplayListener((state, tag) => ad.Add(state)); // the game sets none
        string early = null, tally = null;
        string log = Logged(() =>
        {
            Play("click Play", "wait 3.2");
            for (int i = 0; i < 22; i++) { Play("tap"); } // 10 + 12 exp: level 3 unlocks Brocco
            // Polls in 0.01 s steps so the next waits are measured from the moment the tally
            // appears.
            while (!Game.UIGameOver.activeSelf) { Play("wait 0.01"); }
            early = Play("wait 0.5", "show");
            tally = Play("wait 5", "show");
        });
        long score = Stage.scorePowerLevel;
        Assert.Equal(Stage.powerlevel * 3, score); // the last form triples it
        // 0.5 s in, the score is still counting up, so it lies strictly between 1 and the final
        // score; the thousand dots are removed so it parses.
        Assert.InRange(long.Parse(Shown(early, "Score Bar Text").Replace(".", "")), 1, score - 1);
        Assert.DoesNotContain("Level Stat", Lines(early));

        Assert.Equal(Dotted(score) + "|New Highscore!|3|3|Brocco (PLW2)",
            Shown(tally, "Score Bar Text", "New Highscore", "Level Bar Text", "AP Earned", "Unlocked Names"));
        Assert.EndsWith("Buttons: OK\n", tally);
        // Exactly one report, carrying the final score.
        Assert.Equal(new[] { score }, Reports(log));
        var saved = Saved();
        Assert.Equal((score, 3L, 3L, true), (saved.GetLong("HighscorePowerLevel"), saved.GetLong("AP"), saved.GetLong("RewardAP"), saved.GetBool("Brocco (PLW2)-Unlocked")));

        Assert.Equal("3|" + Dotted(score), Shown(Play("click OK", "wait 0.1", "show"), "AP", "Highscore"));
        // Filtering keeps just the display states: one show followed by one hide.
        Assert.Equal(new[] { "show", "hide" }, ad.Where(s => s == "show" || s == "hide"));
        Assert.Equal(0, PlayerPrefs.GetInt("Ad Turn"));
        Assert.Equal("Menu Theme", MusicManager.instance.currentTrack.clip.name);
        Assert.Equal(Cams.CameraStates.End, Cams.instance.targetState);
    }

    [Fact]
    public void SecondRunFindsSaveFileAndPlayerPrefs()
    {
        string path = StartAtMainMenu();
        Round(22);
        long highscore = Store.scoreData.highscore;
        float playTime = Saved().GetFloat("Game Time");

        // A copy: the second run reads the files, not what this process holds.
        string copy = TestSetup.FreshDataPath();
        foreach (string file in Directory.GetFiles(path)) { File.Copy(file, Path.Combine(copy, Path.GetFileName(file))); }
        Restart(copy);
        // One round from an unset counter leaves Ad Turn at 1, read back from the copied files.
        Assert.Equal(1, PlayerPrefs.GetInt("Ad Turn"));
        Assert.Equal((highscore, 3L, 3L), (Store.scoreData.highscore, Store.consumableData.currency, Store.rewardData.currency));
        Assert.InRange(Store.gameTime, playTime, playTime + 0.5f);
        // The first object with that name is the character whose unlock flag was saved.
        Assert.True(Named("Brocco (PLW2)")[0].GetComponent<Character>().mainData.isUnlocked);
        Assert.Equal("3|" + Dotted(highscore), Shown(Play("show"), "AP", "Highscore"));
    }

    [Fact]
    public void RateAndStudioLinksOpen_QuitEnds()
    {
        StartAtMainMenu();
        Application.openedURLs.Clear();
        // The links open in the order clicked.
        Play("click Rate", "click Studio Page");
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.powerlevelwarriortrainer", "https://www.facebook.com/ExampleStudio/" }, Application.openedURLs);
        Play("click Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void StatOverlayApHighscorePlayTime()
    {
        StartWithSave(1234567);
        // Thousands are grouped with dots, and play time is H:MM:SS.
        Assert.Equal("12.345|1.234.567|1:02:05", Shown(Play("show"), "AP", "Highscore", "Play Time"));
        // A minute waiting on the menu adds a minute of play time.
        Assert.Equal("1:03:05", Shown(Play("wait 60", "show"), "Play Time"));
        // The overlay is gone once the round starts.
        Assert.DoesNotContain("Stat Overlay", Lines(Play("click Play", "show")));
    }

    [Fact]
    public void ScreenHitsCarryCharacterHighscoreTime()
    {
        StartWithSave(1234567, "Brocco (PLW2)");
        foreach (string button in new[] { "Upgrades", "Close", "Settings" }) // shop, main menu, settings
        {
            // The lazy match takes the cd parameter of each hit; in the expected value spaces are
            // "+", "|" is "%7C" and ":" is "%3A", and Distinct requires every hit from that click
            // to carry the same value.
            var hits = Regex.Matches(Logged(() => Play("click " + button)), @"google-analytics\.com/collect\?\S*?(&cd=[^&]*&)");
            Assert.Equal(new[] { "&cd=Brocco+(PLW2)+%7C+1.234.567+%7C+1%3A02%3A05&" }, hits.Select(m => m.Groups[1].Value).Distinct());
        }
    }

    [Fact]
    public void Rule_TapOutsidePlayingAddsNothing()
    {
        StartAtMainMenu();
        Play("tap", "click Play", "wait 1", "tap", "click Tap"); // the menu, then the countdown
        // 100 is the starting power; no tap here made a popup or gave exp.
        Assert.Equal((100L, 0L, 0, CharacterSkin.CharacterStates.Idle), (Stage.powerlevel, Stage.levelUpSystem.exp, Floating().Count, Skin.targetState));
        Play("wait 20", "tap"); // the tally
        Assert.Equal((100L, 0L, 0), (Stage.powerlevel, Stage.levelUpSystem.exp, Floating().Count));
    }

    [Fact]
    public void Rule_TransformationStopsAtTheLastLevel()
    {
        StartAtMainMenu();
        Play("click Play", "wait 3.2");
        // Sixty taps pass the last form's threshold, checked next.
        for (int i = 0; i < 60; i++) { Play("tap"); }
        Assert.True(Stage.scorePowerLevel >= Skin.transformationList[2].nextPowerLevel);
        // The level stays at 2, the index of the third and last form, instead of moving past the
        // list.
        Assert.Equal((2, 2), (Skin.activeTransformationLevel, Skin.targetTransformationLevel));
    }

    [Fact]
    public void Rule_HighscoreChangesOnlyWhenBeaten()
    {
        StartWithSave(100);
        GooglePlay.GPGAuthenticate();
        // Without taps the score is the starting 100, equal to the saved 100, so there is neither
        // a banner nor a report.
        var equal = Round(0); // the starting 100
        Assert.Equal(("-", 0, 100L), (Shown(equal.tally, "New Highscore"), Reports(equal.log).Length, Store.scoreData.highscore));

        Round(3);
        long best = Store.scoreData.highscore;
        Assert.InRange(best, 145, 151); // beaten by three taps of 15 or 17

        // Without taps the score of 100 is below the new best, so nothing changes.
        var lower = Round(0);
        Assert.Equal(("-", 0, best), (Shown(lower.tally, "New Highscore"), Reports(lower.log).Length, Store.scoreData.highscore));
    }

    [Fact]
    public void Rule_UnlockedCharacterIsReportedOnce()
    {
        StartAtMainMenu();
        Assert.Equal("Brocco (PLW2)", Shown(Round(22).tally, "Unlocked Names"));
        // The second round reaches level 3 again, but Brocco is already unlocked, so no section
        // lists it.
        string again = Round(22).tally;
        Assert.Equal("3", Shown(again, "Level Bar Text"));
        Assert.DoesNotContain("Unlocked Characters", Lines(again));
    }

    [Fact]
    public void Rule_InterstitialWaitsForTheFifthRoundAndAFetchedAd()
    {
        StartAtMainMenu();
        HZInterstitialAd.Show(); // uses up an ad left by an earlier test
        var ad = new List<string>();
        HZInterstitialAd.SetDisplayListener((state, tag) => ad.Add(state));
        // Joins the listener's states with the counter, e.g. "fetch_failed @5".
        string Seen() => string.Join(" ", ad) + " @" + PlayerPrefs.GetInt("Ad Turn");
        SetStatic(typeof(HeyzapAds), "IsStarted", false); // so the fetch fails
        PlayerPrefs.SetInt("Ad Turn", 4);
        // The counter goes from 4 to 5, but the fetch fails, so nothing shows.
        Round(0);
        Assert.Equal("fetch_failed @5", Seen());

        SetStatic(typeof(HeyzapAds), "IsStarted", true);
        // The counter was already at 5; this time the ad is fetched, shown and hidden, and the
        // counter drops to 0.
        Round(0);
        Assert.Equal("fetch_failed available show hide @0", Seen());

        PlayerPrefs.SetInt("Ad Turn", 3);
        // From 3 the counter reaches 4: an ad is fetched but not shown before the fifth round.
        Round(0); // the fourth
        Assert.Equal("fetch_failed available show hide available @4", Seen());
    }
}
