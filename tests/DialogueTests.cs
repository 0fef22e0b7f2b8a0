/*
 * Drives the street scene with typed player commands and checks the dialogue boxes, the choice box
 * and the conditional, action and wait blocks by reading box text, canvas alpha and the shared
 * coin count. Part, Body and Shown look a box up by its scene name each time they are called. Each
 * test starts from a freshly begun game, so coin count and positions begin at their scene values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : GameTest
{
    static Transform Part(string box, string part)
    {
        return GameObject.Find(box).transform.Find(part);
    }

    static string Body(string box)
    {
        return Game.Text(GameObject.Find(box).transform, "Body");
    }

    static bool Shown(string box)
    {
        // A box counts as shown only at full alpha, so a box that is partly faded reads as hidden.
        return Get<CanvasGroup>(box).alpha == 1;
    }

    /// <summary>
    /// Walks up to the sign and clicks it, then presses through the guard's three lines.
    /// </summary>
    static void TalkToTheChoice()
    {
        // The player first walks next to the sign at (-1, 1), because clicking it from the start
        // position is out of range.
        Play("click -2 0", "wait 1", "click -1 1");
        // No waits come between presses, so each of the three lines takes one press to finish its
        // typing and one to move on, which makes six presses.
        for (int i = 0; i < 6; i++) Play("press DialogueBoxL");
    }

    [Fact]
    public void LinesTypeWithSpeakerAndVoiceThenTheLastPressHandsOn()
    {
        Play("click -2 0", "wait 1", "click -1 1");
        // Right after the click only one character has been typed, and the voice plays while the
        // line types.
        Assert.Equal("H", Body("DialogueBoxL"));
        Assert.Equal("Guard", Game.Text(Part("DialogueBoxL", "NameBar"), "Name"));
        Assert.Equal("guard_face", Part("DialogueBoxL", "Mugshot").GetComponent<Image>().sprite.name);
        Assert.True(Get<AudioSource>("DialogueBoxL").isPlaying);

        Play("wait 0.5");
        Assert.Equal("Hello.", Body("DialogueBoxL"));
        // Half a second is enough to type the whole line, and the voice stops once the line is
        // complete.
        Assert.False(Get<AudioSource>("DialogueBoxL").isPlaying);

        // Each press starts the next line, and each wait lets it finish. The third line repeats
        // the first line's text, and the choice box is still hidden.
        Play("press DialogueBoxL", "wait 1", "press DialogueBoxL", "wait 1");
        Assert.Equal("Hello.", Body("DialogueBoxL"));
        Assert.False(Shown("DialogueBoxChoice"));

        // A press past the last line hides the left box and hands on to the choice.
        Play("press DialogueBoxL");
        Assert.False(Shown("DialogueBoxL"));
        Assert.True(Shown("DialogueBoxChoice"));
    }

    [Fact]
    public void PressMidLineCompletesItAndARepeatedLineStillWaits()
    {
        Play("click -2 0", "wait 1", "click -1 1", "press DialogueBoxL", "wait 1");
        Assert.Equal("Hello.", Body("DialogueBoxL"));

        // The first press starts the second line and the second press finishes it, so the wait
        // ends on that line's full text.
        Play("press DialogueBoxL", "press DialogueBoxL", "wait 1");
        Assert.Equal("Who are you?", Body("DialogueBoxL"));
    }

    [Fact]
    public void ChoiceShowsItsLabelsAndLeadsToItsOwnBranch()
    {
        TalkToTheChoice();
        Assert.Equal("Show the coin", Game.Text(GameObject.Find("Choice1").transform, "Label"));
        Assert.Equal("Wait", Game.Text(GameObject.Find("Choice2").transform, "Label"));
        // Only two options are filled in here, and GameObject.Find returns null for a third,
        // unused one.
        Assert.Null(GameObject.Find("Choice3"));

        Play("press Choice1");
        Assert.False(Shown("DialogueBoxChoice"));
        Assert.Equal("N", Body("DialogueBoxL"));
    }

    [Fact]
    public void ChoiceLeavesNoListenersBehind()
    {
        int noCoin = 0;
        Get<DialougeIfBlock>("Conversation").elseAction.AddListener(() => noCoin++);
        TalkToTheChoice();
        Play("press Choice1");
        // Clicking the old option again must not run the condition a second time. The else counter
        // stays at 1 only if the choice took off its listeners when it was picked.
        Get<Button>("Choice1").onClick.Invoke();

        Assert.Equal(1, noCoin);
    }

    [Fact]
    public void ConditionOnTheCoinTakesTheTrueBranch()
    {
        // The coin at (-2, -2) is picked up first, which raises the count to 1.
        Play("click -2 -2", "wait 1");
        TalkToTheChoice();
        Play("press Choice1");

        Assert.Equal(0, Game.coins.value);
        Assert.Equal("T", Body("DialogueBoxR"));
    }

    [Fact]
    public void ConditionComparesByEachOfTheSixKinds()
    {
        DialougeIfBlock check = Get<DialougeIfBlock>("Conversation");
        // Each entry gives a compare type, its result against 0 and its result against 1, with one
        // coin held. For example, GreaterThan gives 1 > 0 true and 1 > 1 false.
        var cases = new (string, bool, bool)[]
        {
            ("Equal", false, true), ("NotEqual", true, false), ("GreaterThan", true, false),
            ("LessThan", false, false), ("GreaterThanOrEqual", true, true), ("LessThanOrEqual", false, true)
        };
        foreach ((string compare, bool aboveZero, bool atOne) in cases)
        {
            for (int against = 0; against < 2; against++)
            {
                // The count is reset every pass because a true result spends the coin.
                Game.coins.value = 1;
                Game.Set(check, "compareType", compare, "valueToCompare", against);
                check.Activate();
                // The scene's ifAction spends the coin, so a spent coin tells the true branch.
                Assert.True((against == 0 ? aboveZero : atOne) == (Game.coins.value == 0), compare + " " + against);
            }
        }
    }

    [Fact]
    public void ActionRunsItsEventThenTheNextElement()
    {
        // Activating the action directly both moves the guard and goes on to the next element,
        // which shows the right box.
        Get<DialougeAction>("Conversation").Activate();
        Play("wait 0.1");

        Assert.True(GameObject.Find("Guard").transform.position.x > 2);
        Assert.True(Shown("DialogueBoxR"));
    }

    [Fact]
    public void WaitBlockGoesOnOnlyAfterItsTime()
    {
        TalkToTheChoice();
        // After 1.9 seconds the wait block still holds, and at 2.0 it passes on.
        Play("press Choice2", "wait 1.9");
        Assert.False(Shown("DialogueBoxR"));

        Play("wait 0.1");
        Assert.Equal("T", Body("DialogueBoxR"));
        // This line has no speaker, so its name bar stays inactive.
        Assert.False(Part("DialogueBoxR", "NameBar").gameObject.activeSelf);
    }

    [Fact]
    public void TriggerNowStartsTheHouseWelcomeOnItsFirstUpdate()
    {
        // One frame after loading is enough for the house's welcome to start typing.
        Engine.LoadNow("House");
        Engine.Frame();

        Assert.Equal("I", Body("DialogueBoxR"));
    }

    [Fact]
    public void SceneEventsSetTheSharedValues()
    {
        Play("click -2 -2", "wait 1");
        Assert.Equal(1, Game.coins.value);

        Game.playerData.spawnPosition = new Vector3(1, 1, 0);
        Play("press Restart");
        // Restart sets the coin count back to 0 and the spawn position back to the starting
        // data's.
        Assert.Equal(0, Game.coins.value);
        Assert.Equal(Game.startData.spawnPosition, Game.playerData.spawnPosition);
    }
}
