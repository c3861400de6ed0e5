/*
 * Drives the coin-catching scene through HostRun scripts of clicks, waits and moves, then reads
 * the scene back by object path: label texts, tween positions, active flags, Time.timeScale and
 * the goldPaly component's m_count and m_life. Play gives a fresh run that is already in play.
 * Drop copies one of the scene's falling-object templates to a chosen point, so a test need not
 * wait for the spawner. Every test builds its own HostRun. The only thing carried between tests is
 * the static AudioSource.played log, which tests read only from a count taken just before the step
 * under test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The coin-catching game (scene FindGold), played through the host.
public class FindGoldTests
{
    /// <summary>
    /// All in-game paths hang under this group; it ends with a slash so helpers can append child
    /// names, and TrimEnd can recover the group's own path.
    /// </summary>
    const string Ui = "UI Root/showGold/goldGameUI/uigroup_02/";

    static GameObject Find(string path) { return Host.Find(path); }
    /// <summary>
    /// Reads the UILabel text of a child of GameCount, so every score, life or time check compares
    /// strings, e.g. "57" rather than 57.
    /// </summary>
    static string Label(string name) { return Find(Ui + "GameCount/" + name).GetComponent<UILabel>().text; }
    /// <summary>
    /// Looks the component up again on every access instead of caching it, so it always reads the
    /// object named goldPaly at that moment.
    /// </summary>
    static goldPaly Catcher { get { return Find("goldPaly").GetComponent<goldPaly>(); } }
    /// <summary>
    /// The local y is where a GameState element's tween has moved it; tests compare it with fixed
    /// targets such as -536 or -736.
    /// </summary>
    static float Y(string path) { return Find(Ui + path).transform.localPosition.y; }
    /// <summary>
    /// activeInHierarchy counts an element as hidden whenever any parent is inactive, not only when
    /// it is switched off itself.
    /// </summary>
    static bool Shown(string path) { return Find(Ui + path).activeInHierarchy; }

    /// Past the start panel and the note: time runs.
    static HostRun Play()
    {
        var run = new HostRun("FindGold");
        // Each click follows two frames so the scene has started before it is pressed; the second
        // click, on noteConut, is the one that lets time run.
        run.Run("frames 2", "click \"UI Root/showGold/goldGameUI/uigroup_01/start\"", "frames 2", "click \"" + Ui + "noteConut\"");
        return run;
    }

    /// A copy of a coin kind, as the spawner makes them, set falling at a point.
    static GameObject Drop(int tag, float x, float y)
    {
        // The templates are named by tag number under treeDM/FallingObject, so tag 2 copies child
        // "2"; Instantiate on a Transform returns a Transform, hence .gameObject, and the copy is
        // named like "0(Clone)".
        return Object.Instantiate(Find("treeDM/FallingObject/" + tag).transform, new Vector3(x, y, 0), Quaternion.identity).gameObject;
    }

    [Fact]
    public void CountdownThenCatchASpawnedCoinThenGameOverAndContinue()
    {
        // A fixed seed makes the spawner's random choices repeat on every run, which is what lets
        // the test find the spawned coin by the name "0(Clone)".
        Random.InitState(3);
        var run = new HostRun("FindGold");
        run.Run("frames 2");
        // Before start is clicked the scene holds time frozen.
        Assert.Equal(0, Time.timeScale);
        run.Run("click \"UI Root/showGold/goldGameUI/uigroup_01/start\"", "frames 2", "wait 1");
        // The countdown sprite steps pic_3, pic_2, pic_1 about a second apart; each wait lands
        // between two changes.
        Assert.Equal("pic_3", Find(Ui + "countDown").GetComponent<UISprite>().spriteName);
        run.Run("click \"" + Ui + "noteConut\"", "wait 1.5");
        Assert.Equal("pic_2", Find(Ui + "countDown").GetComponent<UISprite>().spriteName);
        run.Run("wait 1");
        Assert.Equal("pic_1", Find(Ui + "countDown").GetComponent<UISprite>().spriteName);
        run.Run("wait 1");
        // Once the countdown is over, countDown hides and start shows; 2.1 s later start is gone
        // again and the clock label reads 57.
        Assert.True(Shown("start") && !Shown("countDown"));
        run.Run("wait 2.1");
        Assert.False(Shown("start"));
        Assert.Equal("57", Label("TimeCounter"));

        GameObject coin = Find("0(Clone)");
        Vector3 spawner = Find("treeDM/EnemySpawn").transform.position;
        // A fresh spawn sits within 0.1 of the spawner's x and below y 6, so the catcher can be
        // put straight under it.
        Assert.True(Mathf.Abs(coin.transform.position.x - spawner.x) < 0.1f && coin.transform.position.y < 6);
        // InvariantCulture writes the coordinates with a dot as the decimal separator whatever the
        // machine's culture, so the move command's numbers read back the same. Height 1 under the
        // spawner puts the catcher in the coin's path within 2.5 s.
        run.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "move goldPaly {0} 1 {1}", spawner.x, spawner.z), "wait 2.5");
        // Unity's overloaded == makes a destroyed object compare equal to null, so this proves the
        // coin was taken.
        Assert.True(coin == null);
        Assert.Equal("1", Label("counter"));

        // Moving the catcher aside and waiting 60 s lets the clock run out, which ends the game
        // with timeScale 0 and the continue button shown.
        run.Run("move goldPaly 0 1 0", "wait 60");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("mask") && Shown("contuin"));
        // Continue goes back to the start panel with life reset to 10 and count to 0, ready for a
        // new game.
        run.Run("click \"" + Ui + "contuin\"", "frames 2");
        Assert.True(Find("UI Root/showGold/goldGameUI/uigroup_01").activeSelf);
        Assert.Equal(10, Catcher.m_life);
        Assert.Equal(0, Catcher.m_count);
    }

    [Fact]
    public void PlayStopEndsTheGameRefreshTogglesSoundAndReloads()
    {
        var run = Play();
        // The second AudioSource on AudioController is the one checked as the music.
        AudioSource music = Find("AudioController").GetComponents<AudioSource>()[1];
        run.Run("click \"" + Ui + "refresh\"");
        Assert.False(music.isPlaying);
        run.Run("send FindSceneManager OnSoundSwitchBtnClick");
        Assert.True(music.isPlaying);
        // The game ends a short while after play_stop: the mask is still hidden at 0.2 s and shown
        // by 0.4 s.
        run.Run("click \"" + Ui + "play_stop\"", "wait 0.2");
        Assert.False(Shown("mask"));
        run.Run("wait 0.2");
        Assert.True(Shown("mask") && Shown("contuin"));
        Assert.Equal(0, Time.timeScale);
        // The refresh message shows the start panel again and switches the in-game group off;
        // TrimEnd drops the slash to name that group.
        run.Run("send FindSceneManager OnRefreshBtnClick", "frames 2");
        Assert.True(Find("UI Root/showGold/goldGameUI/uigroup_01").activeSelf);
        Assert.False(Find(Ui.TrimEnd('/')).activeSelf);
    }

    /// <summary>
    /// Each row gives the tag, then the count and life after one catch. Tags 0, 2 and 3 add 1, 10
    /// and 20 points and leave life at 10. Tag 1 scores nothing, takes life to 0 and turns on the
    /// catcher's smoke.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 10)]
    [InlineData(2, 10, 10)]
    [InlineData(3, 20, 10)]
    [InlineData(1, 0, 0)]
    public void TheCatcherScoresOrCostsLivesByTag(int tag, float count, float life)
    {
        var run = Play();
        // Dropped at (2, 1.6), where six frames are enough for the catcher to take it.
        GameObject coin = Drop(tag, 2, 1.6f);
        run.Run("frames 6");
        Assert.True(coin == null);
        Assert.Equal(count, Catcher.m_count);
        Assert.Equal(life, Catcher.m_life);
        // ToString on the float row value gives "10" or "0", the form the counter label shows.
        Assert.Equal(count.ToString(), Label("counter"));
        Assert.Equal(tag == 1, Find("goldPaly/FX_Smoke").activeSelf);
    }

    /// <summary>
    /// Each row gives the tag, then the life after the coin reaches the floor: every kind but tag 1
    /// costs one life (10 to 9), and tag 1 costs none.
    /// </summary>
    [Theory]
    [InlineData(0, 9)]
    [InlineData(2, 9)]
    [InlineData(3, 9)]
    [InlineData(1, 10)]
    public void TheFloorCostsALifeAndBouncesTheBarButNotForBombs(int tag, float life)
    {
        var run = Play();
        // Dropped at (-3, 0.5), away from the catcher, so the coin falls through to the floor.
        GameObject coin = Drop(tag, -3, 0.5f);
        float low = Y("GameState/9");
        // The bar's bounce is a brief tween, so the lowest y over twelve frames is tracked;
        // dipping below -600 marks that a bounce happened.
        for (int i = 0; i < 12; i++) { run.Run("frames 1"); low = Mathf.Min(low, Y("GameState/9")); }
        Assert.True(coin == null);
        Assert.Equal(life, Catcher.m_life);
        Assert.Equal(life.ToString(), Label("LifeConut"));
        Assert.Equal(tag != 1, low < -600);
    }

    [Fact]
    public void ScoreBandsMoveTheirTweensAndHundredStopsTheGame()
    {
        var run = Play();
        // Writing m_count directly stands in for catching; at 10 the GameState/0 tween reaches
        // -536 within 0.3 s.
        Catcher.m_count = 10;
        run.Run("wait 0.3");
        Assert.Equal(-536, Y("GameState/0"));
        // At 20 the first band's element returns to 0 and the second band's element moves down to
        // -536.
        Catcher.m_count = 20;
        run.Run("wait 0.3");
        Assert.Equal(0, Y("GameState/0"));
        Assert.Equal(-536, Y("GameState/1"));
        Catcher.m_count = 100;
        // Counting the sounds played so far lets the check see only what follows reaching 100:
        // "win" exactly once in the next frames.
        int n = AudioSource.played.Count;
        run.Run("frames 1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("mask") && Shown("contuin"));
        run.Run("frames 5");
        Assert.Equal(1, AudioSource.played.Skip(n).Count(c => c == "win"));
    }

    [Fact]
    public void TimeOutEndsTheGameWithTheGameOverTween()
    {
        var run = Play();
        // glodClear and the catcher are moved aside before waiting out the clock, and life is
        // still 10 at the end.
        run.Run("move glodClear 100 0 0", "move goldPaly 0 1 0", "wait 61.5");
        Assert.Equal("1", Label("TimeCounter"));
        run.Run("wait 1");
        Assert.Equal("0", Label("TimeCounter"));
        // At 0 the clock stops, but timeScale stays 1 for about a second. Only after that does the
        // GameState/8 tween reach -736 and the game freeze.
        Assert.Equal(1, Time.timeScale);
        run.Run("wait 1");
        Assert.Equal("0", Label("TimeCounter"));
        Assert.Equal(-736, Y("GameState/8"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("mask") && Shown("contuin"));
        Assert.Equal("10", Label("LifeConut"));
    }

    [Fact]
    public void LastLifeLostAtTheFloorEndsTheGame()
    {
        var run = Play();
        // One life left, so the next floor hit takes the last one.
        Catcher.m_life = 1;
        Drop(0, -3, 0.5f);
        int n = AudioSource.played.Count;
        run.Run("frames 6");
        Assert.Equal("0", Label("LifeConut"));
        // Losing the last life, like the time-out, keeps time running for about a second before
        // the game stops.
        Assert.Equal(1, Time.timeScale);
        run.Run("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("mask") && Shown("contuin"));
        run.Run("wait 1");
        Assert.Equal(1, AudioSource.played.Skip(n).Count(c => c == "over"));   // the game ends once
    }
}
