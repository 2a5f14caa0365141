/*
 * Drives the game through text commands (clicks, keys, pointer press, move and release, waits) and
 * checks scenes, objects, Animator values, PlayerPrefs and captured console lines. xUnit builds a
 * new instance for each test. Its constructor clears saved state, captures the console and boots
 * into the menu. Play, Ready and Hit build command sequences, while Shown, Find, Text, Items and
 * Count read state back. Count reads everything printed since boot, so its totals include the
 * boot's own lines.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of ../shared/jobs.md played through the host's scenes, pointer, keys and frames, each from an empty
/// PlayerPrefs file and the menu.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The two arrow drags: up along x -3 from -1.5 to 1.5, then down along x 3. After the first,
    /// CharacterState is 1, and after the second it is 2. They are replayed after every load of
    /// King.
    /// </summary>
    static readonly string[] Drags = { "press -3 -1.5", "move -3 1.5", "release", "press 3 1.5", "move 3 -1.5", "release" };
    /// <summary>
    /// Holds every console line printed from boot on, including lines from earlier steps of the
    /// same test.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// The resets come before Boot, so the menu starts with no saved level, score, lock count or
    /// equipment.
    /// </summary>
    public JobTests()
    {
        File.Delete("PlayerPrefs.txt");
        Engine.Reset();
        // lockNum is static and outlives a test, so it is reset here with the prefs file.
        ToolItem.lockNum = -1;
        // Set before Boot so the intro music and first banner lines are captured; the banner count
        // in MenuOpens includes them.
        Console.SetOut(output);
        Program.Boot();
    }

    /// <summary>
    /// Each line goes to Program.Command in the given order.
    /// </summary>
    static void Play(params string[] lines) => Array.ForEach(lines, Program.Command);

    /// <summary>The King scene with both arrows dragged, ready for spanking.</summary>
    static void Ready() => Play(Drags.Prepend("click StartGame Menu").ToArray());

    /// <summary>A press on the hand, a wait, and a drag onto the bottom.</summary>
    static void Hit(string wait) => Play("press 6 -3", "wait " + wait, "move 0 -1", "release");

    static bool Shown(string name) => Engine.objects.Any(g => g.activeInHierarchy && g.name == name);
    /// <summary>
    /// First throws when no active object has the name, so each Find also asserts that the object
    /// is shown.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.First(g => g.activeInHierarchy && g.name == name);
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    static Animator Character => Find("Character").GetComponent<Animator>();
    /// <summary>
    /// Keeps Engine.objects order, which the item tests rely on to match items with Equipment names
    /// and lock states.
    /// </summary>
    static ToolItem[] Items => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<ToolItem>()).Where(i => i != null).ToArray();
    int Count(string text) => output.ToString().Split('\n').Count(l => l.Contains(text));

    [Fact]
    public void MenuOpens_StartsIntroOnceAndShowsBanner()
    {
        Assert.Equal("intro", SoundManager.Instance.sourceMusic.clip.name);
        Assert.True(SoundManager.Instance.sourceMusic.isPlaying);
        // Going back from Start2 shows the banner again but does not restart the intro, giving two
        // banner lines and one intro line.
        Play("click StartScence2 Menu", "key escape", "wait 0.1");
        Assert.Equal(2, Count("Admob: banner defaultBanner (ca-app-pub-0000000000000000/0000000000), SmartBanner at BOTTOM_LEFT"));
        Assert.Equal(1, Count("MusicSource plays intro"));
    }

    [Fact]
    public void MenuButtons_LoadScenesAndAskForRating()
    {
        Play("click Rate Menu");
        Assert.Equal(1, Count("UniRate: the rating page is asked for"));
        Play("click StartScence2 Menu");
        Assert.Equal("Start2", Engine.scene);
        Play("key escape", "click StartGame Menu");
        Assert.Equal("King", Engine.scene);
        // The three clicks are Rate, StartScence2 and StartGame; the escape key adds none.
        Assert.Equal(3, Count("SoundSource plays once click"));
    }

    [Fact]
    public void MuteButtons_FlipTheirOwnFlag()
    {
        Play("click Mute Sound");
        Assert.True(Shown("DisableLine") && SoundManager.Instance.sourceMusic.mute);
        // A second click undoes the first; in King the Music button sets the same line and mute.
        Play("click Mute Sound");
        Assert.False(Shown("DisableLine") || SoundManager.Instance.sourceMusic.mute);
        Play("click StartGame Menu", "click Mute Music");
        Assert.True(Shown("DisableLine") && SoundManager.Instance.sourceMusic.mute);
    }

    [Fact]
    public void BackKey_InGameLoadsMenu()
    {
        Play("click StartGame Menu", "key escape");
        Assert.Equal("Start1", Engine.scene);
    }

    [Fact]
    public void ArrowDrags_AdvanceTheCharacter()
    {
        Play("click StartGame Menu");
        // With Unity's default physics step of 0.02 s, one frame in six has none, and a press is still seen in it.
        Engine.fixedStep = 0.02f;
        for (int frames = 1; frames <= 6; frames++)
        {
            // Waits from 1/60 to 6/60 s move the press into each frame of the six-frame cycle
            // before the drag is checked.
            Play("wait " + frames / 60f, "press -3 -1.5", "move -3 0");
            Assert.Equal(new Vector3(-3, 0, 0), Find("StartPoint").transform.position);
            Play("release");
        }
        // Back to one physics step per frame for the real drags.
        Engine.fixedStep = 1f / 60;
        Play("press -3 -1.5", "move -3 1.5", "release");
        Assert.Equal(1, Character.values["CharacterState"]);
        Assert.False(Shown("ArrowUp"));
        Assert.True(Shown("ArrowDown"));
        Play("press 3 1.5", "move 3 -1.5", "release");
        Assert.Equal(2, Character.values["CharacterState"]);
        Assert.False(Shown("ArrowDown"));
        Assert.True(Find("Character").GetComponent<Character>().IsReadyForSparking());
    }

    [Fact]
    public void ReleaseOffEndPoint_PutsThePointBackAndChangesNothing()
    {
        // The drag stops halfway, short of the end point.
        Play("click StartGame Menu", "press -3 -1.5", "move -3 0");
        Assert.Equal(new Vector3(-3, 0, 0), Find("StartPoint").transform.position);
        Play("release");
        Assert.Equal(new Vector3(-3, -1.5f, 0), Find("StartPoint").transform.position);
        // No Animator parameter was set at all.
        Assert.Empty(Character.values);
        Assert.True(Shown("ArrowUp"));
    }

    [Fact]
    public void Spanking_ScoresBySpeedOncePressAndShowsBruise()
    {
        Ready();
        // The press on the hand at (6, -3) sets state 4 at once.
        Play("press 6 -3");
        Assert.Equal(4, Character.values["CharacterState"]);
        // The hit is timed at 31/60 s, one frame more than the wait: 150 / 0.5167 = 290.3, shown
        // as 290. The second move in the same press scores nothing.
        Play("wait 0.5", "move 0 -1", "move 0 -1.2");
        Assert.Equal(((int)(150 / (31 / 60f))).ToString(), Text("Points"));
        Assert.True(Shown("BruiseHand(Clone)"));
        Assert.Equal(1, Count("SoundSource plays once clap"));
        Assert.Equal(1, Count("SoundSource plays once hit"));
        Play("wait 1");
        Assert.False(Shown("BruiseHand(Clone)"));
        // Release puts the hand back and sets state 5; a second hit with the same timing doubles
        // the score to 580.
        Play("release");
        Assert.Equal(new Vector3(6, -3, 0), Find("Hand").transform.position);
        Assert.Equal(5, Character.values["CharacterState"]);
        Hit("0.5");
        Assert.Equal((2 * (int)(150 / (31 / 60f))).ToString(), Text("Points"));
    }

    [Fact]
    public void Spanking_BeforeBothDragsDoesNothing()
    {
        // Only the first drag is made, so the character stays in state 1.
        Play("click StartGame Menu", "press -3 -1.5", "move -3 1.5", "release");
        Play("press 6 -3", "move 0 -1");
        Assert.Equal(new Vector3(6, -3, 0), Find("Hand").transform.position);
        Assert.Equal("0", Text("Points"));
        Assert.Equal(1, Character.values["CharacterState"]);
    }

    [Fact]
    public void Score_ReachingTargetAtFirstHitShowsThreeStars()
    {
        Ready();
        Assert.Equal("2000", Text("Target"));
        // A move in the same batch as the press counts one frame: 150 / (1/60) = 9000, well past
        // the 2000 target.
        Play("press 6 -3", "move 0 -1");
        var popup = Find("AddScore");
        Assert.Equal("+9000", popup.GetComponent<Text>().text);
        Play("wait 0.5");
        // The popup rises, then after another half second stops and fades to alpha 0.
        Assert.True(popup.transform.position.y > 2);
        Play("wait 0.5");
        Assert.False(popup.GetComponent<AddScore>().enabled);
        Assert.Equal(0, popup.GetComponent<Text>().color.a);
        Assert.True(Shown("Star1") && Shown("Star2") && Shown("Star3") && Shown("Next"));
        Assert.Equal("Win", Text("Title"));
        Assert.Equal("9000", Text("ScoreResult"));
        Assert.Equal("9000", Text("BestScore"));
        Assert.True((Find("Result").transform.position - new Vector3(0, 0, 90)) == Vector3.zero);
    }

    [Fact]
    public void Score_FifthHitLosesWithoutNextOrStarsUnlessItReachesTheTarget()
    {
        Ready();
        // Four one-second hits stay under the target, so Result stays off screen at y -12.
        for (int i = 0; i < 4; i++) Hit("1");
        Assert.Equal(-12, Find("Result").transform.position.y);
        // The fifth hit ends the game as a loss.
        Hit("1");
        Assert.Equal("Lose", Text("Title"));
        Assert.False(Shown("Next") || Shown("Star1"));
        // Replay reloads King, so both drags are needed again.
        Play(Drags.Prepend("click OnClickReplay Result").ToArray());
        for (int i = 0; i < 4; i++) Hit("1");
        // A fast fifth hit lifts the total past the target, so that game is won.
        Hit("0");
        Assert.Equal("Win", Text("Title"));
        Assert.True(Shown("Next"));
    }

    [Fact]
    public void BestScore_KeptOnlyWhenBeaten()
    {
        Ready();
        // This hit wins at once; its 4500 is stored as the best.
        Hit("0");
        Play(Drags.Prepend("click OnClickReplay Result").ToArray());
        // Replay loads King a second time.
        Assert.Equal(2, Count("Loaded scene King"));
        // The slower hit scores less, so KEY_HSCORE keeps 4500.
        Hit("1");
        Assert.Equal(4500, PlayerPrefs.GetInt("KEY_HSCORE"));
        Play("click OnClickMenu Result");
        Assert.Equal("Start1", Engine.scene);
    }

    [Fact]
    public void Next_RaisesLevelAndUnlocksAnItem()
    {
        Ready();
        Hit("0");
        // Next reloads King at level 2. KEY_LEVEL stores 1 for "Level 2", the target becomes 4000,
        // and LOCKNUM 1 leaves the first two items open.
        Play("click OnClickNext Next", "wait 0.1");
        Assert.Equal("King", Engine.scene);
        Assert.Equal("4000", Text("Target"));
        Assert.Equal("Level 2", Text("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_LEVEL"));
        Assert.Equal(1, PlayerPrefs.GetInt("LOCKNUM"));
        Assert.Equal(new[] { false, false, true }, Items.Take(3).Select(i => i.goLock.activeSelf));
    }

    [Fact]
    public void ItemPanel_EquipsAnUnlockedItemAndSlidesBack()
    {
        // Set before King loads, so Newspaper starts unlocked.
        PlayerPrefs.SetInt("LOCKNUM", 1);
        Play("click StartGame Menu", "wait 1");
        Assert.Equal(Enum.GetNames(typeof(Equipment)), Items.Select(i => i.image.sprite.name));
        Assert.Equal("Baseball bat", Items[4].label.text);
        // The panel starts right of x 8.89; opening it moves every item at least 1.4 further left.
        Assert.All(Items, i => Assert.True(i.transform.position.x > 8.89f));
        Play("click OnClickSpakingTool Tool", "wait 1");
        Assert.All(Items, i => Assert.True(i.transform.position.x < 8.89f - 1.4f));
        Play("click OnClick Newspaper", "wait 1");
        // QUIP records the choice, so Newspaper is still equipped after returning through the
        // menu.
        Assert.Equal(1, PlayerPrefs.GetInt("QUIP"));
        Assert.True(Shown("SparkingNewspaper(Clone)") && !Shown("SparkingHand(Clone)"));
        Assert.All(Items, i => Assert.True(i.transform.position.x > 8.89f));
        Play("key escape", "click StartGame Menu", "wait 0.1");
        Assert.True(Shown("SparkingNewspaper(Clone)"));
    }

    [Fact]
    public void ItemPanel_LockedItemOnlyClicksAndAnchorsStopThePanel()
    {
        // This screen size fixes the anchor world positions checked next.
        Screen.width = 1024;
        Screen.height = 768;
        Play("click StartGame Menu", "wait 1");
        Assert.Equal(6.5167f, Find("AnchorRight").transform.position.x, 3);
        Assert.Equal(-0.4833f, Find("AnchorLeft").transform.position.x, 3);
        var tool = Find("Tool").transform;
        // Closed, the panel rests within 0.35 inside the right anchor; opened, it rests within
        // 0.35 of the left one.
        Assert.InRange(tool.position.x, 6.5167f - 0.35f, 6.5167f);
        Play("click OnClickSpakingTool Tool", "wait 1");
        Assert.InRange(tool.position.x, -0.4833f, -0.4833f + 0.35f);
        var stopped = tool.position;
        // Ruler is locked under the default lock state. Clicking it leaves the panel, QUIP and the
        // hand unchanged, and the test expects two click sounds in all.
        Play("click OnClick Ruler", "wait 1");
        Assert.Equal(stopped, tool.position);
        Assert.Equal(0, PlayerPrefs.GetInt("QUIP"));
        Assert.True(Shown("SparkingHand(Clone)"));
        Assert.Equal(2, Count("SoundSource plays once click"));
    }

    [Fact]
    public void SoundManager_OneInstanceAndItsHelpers()
    {
        var manager = SoundManager.Instance;
        Play("click StartGame Menu");
        Assert.Same(manager, SoundManager.Instance);
        // One manager survives the scene load.
        Assert.Single(Engine.objects, g => g.GetComponent<SoundManager>() != null);
        SoundManager.playMusic(manager.hit);
        Assert.True(manager.sourceMusic.loop && manager.sourceMusic.isPlaying && manager.sourceMusic.clip == manager.hit);
        SoundManager.stopMusic();
        Assert.False(manager.sourceMusic.isPlaying);
        // The 100 random picks must cover all four clips.
        var picks = Enumerable.Range(0, 100).Select(_ => { SoundManager.playBgRandom(); return manager.sourceMusic.clip.name; }).Distinct();
        Assert.Equal(new[] { "bg1", "bg2", "bg3", "intro" }, picks.OrderBy(n => n));
        SoundManager.playOneShot(manager.clap);
        manager.onClickBtnSystem();
        // Setting the flag mutes only sourceSound; a muted one-shot is still logged, marked
        // "(muted)".
        SoundManager.mutedSound = true;
        Assert.True(manager.sourceSound.mute && SoundManager.mutedSound && !SoundManager.mutedMusic);
        SoundManager.playOneShot(manager.hit);
        Assert.Equal(1, Count("SoundSource plays once clap"));
        // The two clicks are the StartGame button and onClickBtnSystem.
        Assert.Equal(2, Count("SoundSource plays once click"));
        Assert.Equal(1, Count("SoundSource plays once hit (muted)"));
        // After the SoundManager asset is removed and the engine reset, both flags read true.
        Resources.assets.Remove("SoundManager");
        Engine.Reset();
        Assert.True(SoundManager.mutedMusic && SoundManager.mutedSound);
    }
}
