/*
 * Tests a round in GameScene: its start, the lap count, hits and misses on the turning pivot, the
 * combo and its draining bar, swapping circles, lap rewards, recording, and the end of the laps.
 * Most tests reach a turning pivot through World.Round and aim their taps with World.TapOver or
 * Hit, which wait until the pivot stands in a sector of the wanted colour. Others set the pivot's
 * angle or call methods on it and on ScorePanel directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class RoundTests
{
    [Fact]
    public void RoundStartsAndLapsCountDown()
    {
        Start();
        Program.Click("OnPlay");
        Until(() => Scene == "GameScene");
        // A classic round begins with 10 laps and the pivot within 3 degrees of 180.
        Assert.Equal("10", Text("Laps"));
        Assert.Equal(180f, At("Pivot").eulerAngles.z, 3f);
        Program.Wait(2.6f);
        // About 2.6 seconds after the scene loads, the pivot turns, the current circle is at full
        // size and the next one waits at 0.4 scale.
        Assert.True(Find<PivotRotation>().play);
        Assert.Equal(Vector3.one, Current.transform.localScale);
        Assert.Equal(.4f, At("Next/Circle(Clone)").localScale.x);
        // A lap takes about 3 seconds, so 3.1 more seconds bring the count down to 9.
        Program.Wait(3.1f);
        Assert.Equal("9", Text("Laps"));
    }

    [Fact]
    public void HitScoresRaisesComboAndTurnsBack()
    {
        var pivot = Round();
        TapOver(pivot, true);
        float angle = pivot.transform.eulerAngles.z;
        Program.Wait(0.1f);
        // The line drawn after the hit starts to fill and reaches no more than 0.125 after 0.1
        // seconds.
        Assert.InRange(At("Pivot/Line(Clone)").GetComponent<Image>().fillAmount, 0.01f, 0.125f);
        Until(() => pivot.play);
        // When the pivot turns again, it stands 45 degrees past where it was tapped, wrapped into
        // 0 to 360.
        Assert.Equal((angle + 45f) % 360f, pivot.transform.eulerAngles.z, 3f);
        Program.Wait(0.5f);
        // One hit made at combo 1 scores 4 and raises the combo to 2; the line is removed within
        // half a second.
        Assert.Equal("4", Text("ScorePanel/Score"));
        Assert.Equal("X2", Text("ScorePanel/Combo"));
        Assert.Null(At("Pivot/Line(Clone)"));
    }

    [Fact]
    public void MissResetsComboAndTapBeforeStartDoesNothing()
    {
        Start();
        Program.Click("OnPlay");
        Program.Wait(2.5f);
        Printed();
        // At 2.5 seconds the pivot has not started turning, so the tap plays no sound.
        Program.Tap();
        Assert.DoesNotContain("audio: play tap", Printed());
        var pivot = Find<PivotRotation>();
        Until(() => pivot.play);
        Hit(pivot);
        var missed = Current;
        // A miss resets the combo to 1, keeps the pivot turning and replaces the current circle.
        // The missed circle is destroyed within half a second, and the score stays at the hit's 4.
        TapOver(pivot, false);
        Assert.Equal("X1", Text("ScorePanel/Combo"));
        Assert.True(pivot.play);
        Assert.NotSame(missed, Current);
        Program.Wait(0.5f);
        Assert.True(missed == null);
        Assert.Equal("4", Text("ScorePanel/Score"));
    }

    [Fact]
    public void TestActionLogsAPress()
    {
        Start();
        Program.Click("OnPlay");
        Until(() => Scene == "GameScene");
        Printed();
        // Before the pivot turns, a tap prints only the pointer-down log line.
        Program.Tap();
        Assert.Equal("OnPointerDown\n", Printed());
    }

    [Fact]
    public void SwapExchangesTheCircleWithTheNextOne()
    {
        Start();
        Program.Click("OnPlay");
        // Four seconds after the click the pivot is not yet turning, so the first swap leaves the
        // current circle where it is.
        Program.Wait(4f);
        var current = Current;
        var waiting = At("Next/Circle(Clone)").GetComponent<CircleColor>();
        Program.Click("OnSwap");
        Program.Wait(0.5f);
        Assert.Same(current, Current);
        Until(() => Find<PivotRotation>().play);
        // Once the pivot turns, a swap makes the waiting circle current and moves the old one to
        // Next at 0.4 scale.
        Program.Click("OnSwap");
        Program.Wait(0.5f);
        Assert.Same(waiting, Current);
        Assert.Same(current, At("Next/Circle(Clone)").GetComponent<CircleColor>());
        Assert.Equal(.4f, current.transform.localScale.x, 0.01f);
    }

    [Fact]
    public void ComboBarDrainsAndResetsTheCombo()
    {
        var pivot = Round();
        Hit(pivot);
        var bar = At("ScorePanel/ComboBar/Bar");
        Program.Wait(1f);
        // One second after a hit, the combo bar has drained to between 0.6 and 0.85. When the
        // combo falls back to X1 within 4 seconds, the bar is full again.
        Assert.InRange(bar.localScale.x, 0.6f, 0.85f);
        Until(() => Text("ScorePanel/Combo") == "X1", 4f);
        Assert.True(bar.localScale.x > 0.9f);
    }

    [Fact]
    public void GainedLapsShowARewardThatRisesAndGoes()
    {
        var pivot = Round();
        // The reward text shows the laps gained, rises for a second and is gone about 2.1 seconds
        // after it appeared.
        pivot.AddLap(3);
        Program.Wait(0.05f);
        var reward = At("GamePlay/RewardText(Clone)");
        Assert.Equal("+3", reward.GetComponent<Text>().text);
        float y = reward.position.y;
        Program.Wait(1f);
        Assert.True(reward.position.y > y);
        Program.Wait(1.1f);
        Assert.True(reward == null);
    }

    [Fact]
    public void RecordingStartsAtTheHighScoreAndStopsAtGameOver()
    {
        // The Everyplay stub keeps its recording flag in a static field that survives World.Start,
        // so the flag is cleared first.
        Everyplay.StopRecording();
        // With video on and one earlier round, the first hit of this round starts recording;
        // reaching game over stops it and opens the sharing view.
        var pivot = Round(new GameData { video = true, playcount = 1, endlessmode = true });
        Hit(pivot);
        Assert.True(Everyplay.IsRecording());
        Until(() => Scene == "GameOver");
        Assert.False(Everyplay.IsRecording());
        Assert.Contains("Everyplay: sharing modal", Printed());
    }

    [Fact]
    public void LapsRunOutIntoGameOver()
    {
        Round();
        // After the laps reach 0, the scene stays for up to 3.1 seconds before GameOver loads.
        Until(() => Text("Laps") == "0");
        Assert.Equal("GameScene", Scene);
        Until(() => Scene == "GameOver", 3.1f);
    }

    [Fact]
    public void AddLapAndContinuePlayAddLaps()
    {
        var pivot = Round();
        float laps = pivot.laps;
        // Adding one lap leaves the count unchanged, while adding two adds them. ContinuePlay then
        // adds 6 more and sets the pivot turning, after which each second takes away a third of a
        // lap.
        pivot.AddLap(1);
        Assert.Equal(laps, pivot.laps);
        pivot.AddLap(2);
        Assert.Equal(laps + 2f, pivot.laps);
        pivot.ContinuePlay();
        Assert.Equal(laps + 8f, pivot.laps);
        Program.Wait(1f);
        Assert.True(pivot.play);
        Assert.Equal(laps + 8f - 1f / 3f, pivot.laps, 0.05f);
    }

    [Fact]
    public void TapHitsOnlyInsideThePartOfTheCirclesColour()
    {
        var pivot = Round();
        // Sector i of Scenes.ring covers 90i to 90i + 90 degrees. Offsets 1 and 89 fall in the
        // circle's own colour and hit, while 91 and -1 fall in the next and previous sectors and
        // miss.
        foreach (var (offset, hit) in new[] { (1f, true), (91f, false), (89f, true), (-1f, false) })
        {
            Until(() => pivot.play);
            int sector = System.Array.IndexOf(Scenes.ring, Current.GetColor());
            pivot.transform.eulerAngles = new Vector3(0f, 0f, 90f * sector + offset);
            int combo = Find<ScorePanel>().combo;
            Program.Tap();
            // A hit adds one to the combo, and a miss sets it back to 1.
            Assert.Equal(hit ? combo + 1 : 1, Find<ScorePanel>().combo);
        }
    }

    [Fact]
    public void ScorePanelCountsScoreByComboAndKeepsComboAtLeastOne()
    {
        Round();
        var panel = Find<ScorePanel>();
        panel.combo = 3;
        // At combo 3, adding 1 gives a score of 6, which is also stored as the current score in
        // the settings.
        panel.AddScore(1);
        Assert.Equal(6, panel.score);
        Assert.Equal(6u, GameSettings.settings.currscore);
        // Setting the combo to 0 reads back as 1.
        panel.combo = 0;
        Assert.Equal(1, panel.combo);
        Program.Wait(0.5f);
        // The shown score catches up with the stored one within half a second.
        Assert.Equal("6", Text("ScorePanel/Score"));
    }
}
