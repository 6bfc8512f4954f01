/*
 * Tests build a Scene through Start (two false flags, then one second of scene time) and read the
 * game's static Stats scores through Scores. TimeOut advances the scene in 0.1-second steps until
 * the current card changes, Hold and Drop make a swipe, and Press repeats a key. Add predicts the
 * scores a buff should give. Several tests build one scene before another and check that the
 * earlier scene stops following later changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's jobs, played through the scene the start builds and its input.
/// </summary>
public class GameTests
{
    [Fact]
    public void TheFirstDeckOpensTheTutorialAndPrologueAndEndsWithTheEndCard()
    {
        // A second scene built after this one lets the test check that this first one stops
        // updating.
        Scene old = Start();
        Scene scene = Start();
        List<string> dealt = new List<string> { scene.CardViewer.CurrentCard.ID };
        // Each TimeOut appends the id of the next card that opens, and the cap of 20 makes a deck
        // without an end card fail instead of looping.
        while (dealt.Last() != "End" && dealt.Count < 20)
            dealt.Add(TimeOut(scene));

        Assert.Equal(new[] { "Tutorial", "Prologue" }, dealt.Take(2));
        Assert.Equal("End", dealt.Last());
        // The progress bar's maximum equals the number of cards dealt, the end card included.
        Assert.Equal(dealt.Count, scene.Progress.maxValue);
        // The scene loaded before is destroyed: its progress bar no longer follows.
        Assert.Equal(0, old.Progress.value);
        // The end card's up swipe starts a second game, without the tutorial.
        Assert.Equal("Prologue", TimeOut(scene));
    }

    [Fact]
    public void ASwipeAppliesItsBuffsCountsAnEventAndOpensItsFollowUpCard()
    {
        Scene scene = Start();
        Card heatwave = Resources.Load<Card>("StartingCards/E-0");
        scene.GameManager.OpenCard(heatwave);
        // These are the scores before the swipe; the assert expects them plus the card's left
        // buffs.
        int[] before = Scores();

        // Holding left is enough to show the left choice; the drop is what commits it.
        scene.Hold(Choice.Type.Left);
        Assert.True(scene.Choices[(int)Choice.Type.Left].IsVisible);
        scene.Drop();
        // The test expects the buffs, the event count, the progress step and the follow-up card
        // all within this 0.1-second step.
        scene.Wait(0.1f);

        Assert.Equal(Add(before, heatwave.LeftSwipeBuffs), Scores());
        Assert.Equal(1, Stats.PlayedEvents);
        Assert.Equal(1, scene.Progress.value);
        Assert.Equal("FollowUp", scene.CardViewer.CurrentCard.ID);
    }

    [Fact]
    public void ADisabledDirectionShowsNoChoiceAndSnapsTheCardBack()
    {
        Scene scene = Start();
        int[] before = Scores();

        // The starting card is the tutorial, and holding it to the left shows no choice at all.
        scene.Hold(Choice.Type.Left);
        Assert.DoesNotContain(scene.Choices, choice => choice.IsVisible);
        scene.Drop();
        scene.Wait(0.1f);

        Assert.Equal("Tutorial", scene.CardViewer.CurrentCard.ID);
        // An x position of 0 means the card has returned to the centre.
        Assert.Equal(0, scene.CardViewer.transform.position.x);
        Assert.Equal(before, Scores());
        Assert.Equal(0, Stats.PlayedEvents);
    }

    [Fact]
    public void WhenTheCardsTimeRunsOutTheUpSwipeIsApplied()
    {
        Scene scene = Start();
        Card solarRoofs = Resources.Load<Card>("StartingCards/E-1");
        scene.GameManager.OpenCard(solarRoofs);
        int[] before = Scores();

        // Nothing is held, so when time runs out the card's up-swipe buffs are the ones expected.
        TimeOut(scene);

        Assert.Equal(Add(before, solarRoofs.UpSwipeBuffs), Scores());
    }

    [Fact]
    public void TheBarsAndTheirChangeBarsReachTheNewScores()
    {
        Scene old = Start();
        float[] oldBars = old.Bars.Concat(old.ChangeBars).Select(bar => bar.value).ToArray();
        Scene scene = Start();
        scene.GameManager.OpenCard(Resources.Load<Card>("StartingCards/E-0"));
        scene.Hold(Choice.Type.Right);
        scene.Drop();
        // Twelve seconds of scene time gives both bar sets time to reach the new scores, which are
        // compared after casting each value to int.
        scene.Wait(12);

        Assert.Equal(Scores(), scene.Bars.Select(bar => (int)bar.value));
        Assert.Equal(Scores(), scene.ChangeBars.Select(bar => (int)bar.value));
        // The scene loaded before is destroyed: its bars no longer follow.
        Assert.Equal(oldBars, old.Bars.Concat(old.ChangeBars).Select(bar => bar.value));
    }

    [Fact]
    public void AScoreAtZeroOrAHundredOpensItsDisasterCard()
    {
        Scene scene = Start();
        // Alpha5 lowers Resources by 10 per press, so five presses take it from 50 to 0.
        Press(scene, KeyCode.Alpha5, 5);
        Assert.Equal("Disaster-Resources-0", scene.CardViewer.CurrentCard.ID);

        // Alpha3 raises Welfare by 10 per press, so five presses take it from 50 to 100.
        Press(scene, KeyCode.Alpha3, 5);
        Assert.Equal("Disaster-Welfare-100", scene.CardViewer.CurrentCard.ID);
    }

    [Fact]
    public void TheMusicTurnsTenseAtATenseThresholdAndBackOnlyBetweenTheMainOnes()
    {
        Scene scene = Start();
        Stats.Environment = 45;
        // Alpha4 lowers Environment by 10 per press: 45 becomes 15, and the music turns tense.
        Press(scene, KeyCode.Alpha4, 3);
        scene.Wait(3);
        Assert.True(scene.TenseLoop.isPlaying && !scene.MainLoop.isPlaying);

        // At 25 the music stays tense.
        Press(scene, KeyCode.Alpha1, 1);
        scene.Wait(3);
        Assert.True(scene.TenseLoop.isPlaying && !scene.MainLoop.isPlaying);

        // Only at 35 does the main loop return.
        Press(scene, KeyCode.Alpha1, 1);
        scene.Wait(3);
        Assert.True(scene.MainLoop.isPlaying && !scene.TenseLoop.isPlaying);

        // The volume slider's value passes through to the main loop.
        scene.Volume.value = 0.3f;
        Assert.Equal(0.3f, scene.MainLoop.volume);
    }

    [Fact]
    public void TheSkyShowsSnowStormAndTheCrashedBackgroundAtTheirThresholds()
    {
        Scene old = Start();
        Scene scene = Start();
        // From 50, two presses of Alpha1 raise Environment to 70, where snow shows.
        Press(scene, KeyCode.Alpha1, 2);
        Assert.True(scene.Snow.activeSelf);
        // The scene loaded before is destroyed: its sky no longer follows.
        Assert.False(old.Snow.activeSelf);

        // Four presses of Alpha4 lower it to 30, which shows neither snow nor storm.
        Press(scene, KeyCode.Alpha4, 4);
        Assert.False(scene.Snow.activeSelf);
        Assert.False(scene.Storm.activeSelf);
        Assert.Equal("BGNormal", scene.Background.sprite.name);

        // One more press lowers it to 20, which brings the storm and the crashed background.
        Press(scene, KeyCode.Alpha4, 1);
        Assert.True(scene.Storm.activeSelf);
        Assert.Equal("BGCrashed", scene.Background.sprite.name);
    }

    [Fact]
    public void KeyPOpensAndClosesThePausePanel()
    {
        Scene scene = Start();
        Assert.False(scene.PausePanel.activeSelf);

        Press(scene, KeyCode.P, 1);
        Assert.True(scene.PausePanel.activeSelf);

        Press(scene, KeyCode.P, 1);
        Assert.False(scene.PausePanel.activeSelf);
    }

    [Fact]
    public void TheEndCardStartsANewGameToTheRightAndQuitsToTheLeft()
    {
        Scene scene = Start();
        EndCard end = Resources.Load<EndCard>("Cards/End");
        // Environment moves to 60 here so that the new game's reset to 50 can be seen.
        Press(scene, KeyCode.Alpha1, 1);
        scene.GameManager.OpenCard(end);
        scene.Hold(Choice.Type.Right);
        scene.Drop();
        Assert.Equal(new[] { 50, 50, 50 }, Scores());
        Assert.False(Application.hasQuit);

        scene.GameManager.OpenCard(end);
        scene.Hold(Choice.Type.Left);
        scene.Drop();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void TheDebugKeysMoveTheScoresByTenAndZeroStartsANewGame()
    {
        Scene scene = Start();
        for (int key = 0; key < 6; key++)
        {
            int[] expected = Scores();
            // Keys 1 to 3 add 10 to Environment, Resources and Welfare in that order, and keys 4
            // to 6 subtract 10 in the same order: for example, Alpha5 is key 4, and 4 % 3 = 1
            // selects Resources, which loses 10.
            expected[key % 3] += key < 3 ? 10 : -10;
            Press(scene, KeyCode.Alpha1 + key, 1);
            Assert.Equal(expected, Scores());
        }

        // The scores leave 50 first so that the reset done by Alpha0 shows; the new game opens on
        // the prologue, not the tutorial.
        Press(scene, KeyCode.Alpha1, 1);
        Press(scene, KeyCode.Alpha0, 1);
        Assert.Equal(new[] { 50, 50, 50 }, Scores());
        Assert.Equal("Prologue", scene.CardViewer.CurrentCard.ID);
    }

    [Fact]
    public void TheDebugDeckDealsTheStartingCardsInLoadOrder()
    {
        Scene scene = new Scene(true, true);
        // The debug path sets no scores: start them away from the disasters.
        Stats.Environment = Stats.Resources = Stats.Welfare = 50;
        // The scene gets the same one second that Start gives.
        scene.Wait(1);
        List<string> dealt = new List<string> { scene.CardViewer.CurrentCard.ID };
        for (int i = 0; i < 3; i++)
            dealt.Add(TimeOut(scene));

        Assert.Equal(new[] { "D-0", "D-1", "D-2", "E-0" }, dealt);
    }

    // The scene as the start builds it, after its first second.
    private static Scene Start()
    {
        Scene scene = new Scene(false, false);
        scene.Wait(1);
        return scene;
    }

    // Lets the card's time run out with nothing held; gives the id of the card that opens next.
    private static string TimeOut(Scene scene)
    {
        Card card = scene.CardViewer.CurrentCard;
        // The loop compares card references and gives up after 600 steps, which is 60 seconds of
        // scene time.
        for (int frame = 0; frame < 600 && scene.CardViewer.CurrentCard == card; frame++)
            scene.Wait(0.1f);
        // If the card never changes, this returns the same card's id.
        return scene.CardViewer.CurrentCard.ID;
    }

    private static void Press(Scene scene, KeyCode key, int times)
    {
        for (int i = 0; i < times; i++)
            scene.Press(key);
    }

    private static int[] Scores()
    {
        return new[] { Stats.Environment, Stats.Resources, Stats.Welfare };
    }

    private static int[] Add(int[] scores, Buffs buffs)
    {
        // The sum keeps the Scores order and does no clamping, so it matches only while every
        // score stays within 0 to 100.
        return new[] { scores[0] + buffs.environment, scores[1] + buffs.resources, scores[2] + buffs.welfare };
    }
}
