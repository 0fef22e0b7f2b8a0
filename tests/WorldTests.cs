/*
 * Checks click-to-walk movement and its animator parameters, NPCs that walk to a target set by an
 * event, clickable objects limited by range and by UI, sorting order by height, and button
 * highlight colour. The player starts at (-4, 0) and the guard at (2, 0).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void PlayerStandsAtSpawnPositionAfterOneFrame()
    {
        // After the first frame the player stands at the spawn position, idle, with facing 0.
        Assert.Equal(Game.playerData.spawnPosition, GameObject.Find("Player").transform.position);
        Assert.False(Get<Animator>("Player").GetBool("moving"));
        Assert.Equal(0, Get<Animator>("Player").GetFloat("facing"));
    }

    [Fact]
    public void ClickWalksThePlayerThere()
    {
        // Walking right from (-4, 0) sets facing to 1, and walking left afterwards sets it to -1.
        Play("click 0 -1", "wait 0.1");
        Assert.True(Get<Animator>("Player").GetBool("moving"));
        Assert.Equal(1, Get<Animator>("Player").GetFloat("facing"));

        Play("wait 2", "click -3 -1", "wait 0.1");
        Assert.Equal(-1, Get<Animator>("Player").GetFloat("facing"));

        Play("wait 2");
        Assert.Equal(new Vector3(-3, -1, 0), GameObject.Find("Player").transform.position);
        Assert.False(Get<Animator>("Player").GetBool("moving"));
    }

    [Fact]
    public void ClickOverUiDoesNotWalk()
    {
        // The click lands while the pointer is over the Quit button, so the player stays at the
        // start position.
        Play("hover Quit", "click 0 -1", "wait 1");

        Assert.Equal(new Vector3(-4, 0, 0), GameObject.Find("Player").transform.position);
    }

    [Fact]
    public void NpcHoldsItsPlaceUntilAnEventSetsItsTarget()
    {
        Play("wait 1");
        Assert.Equal(new Vector3(2, 0, 0), GameObject.Find("Guard").transform.position);

        // The conversation action's event gives the guard a target to the right, and the guard
        // starts walking.
        Get<DialougeAction>("Conversation").onActivateAction.Invoke();
        Play("wait 0.1");

        Assert.True(GameObject.Find("Guard").transform.position.x > 2);
        Assert.True(Get<Animator>("Guard").GetBool("moving"));
    }

    [Fact]
    public void NpcWithNoAnimatorStillWalks()
    {
        GameObject walker = new GameObject("Walker");
        walker.AddComponent<UnityEngine.AI.NavMeshAgent>();
        walker.AddComponent<CircleCollider2D>();
        // This object has a NavMeshAgent and a collider but no Animator, and it still reaches its
        // target within a second.
        Game.Set(walker.AddComponent<NPCmovement>(), "target", new Vector3(3, 0, 0));
        Play("wait 1");

        Assert.Equal(new Vector3(3, 0, 0), walker.transform.position);
    }

    [Fact]
    public void ClickableInRangeTintsOnPointingAndFiresOnClick()
    {
        Play("click -2 0", "wait 1", "point -1 1");
        // In range, pointing at the sign tints it to (0.5, 1, 0.5, 1). Pointing away turns it
        // white again.
        Assert.Equal(new Color(0.5f, 1, 0.5f, 1), Get<SpriteRenderer>("Sign").color);

        Play("point 3 3");
        Assert.Equal(Color.white, Get<SpriteRenderer>("Sign").color);

        Play("click -1 1");
        Assert.Equal(1, Get<CanvasGroup>("DialogueBoxL").alpha);
    }

    [Fact]
    public void ClickableOutOfRangeOrUnderUiNeitherTintsNorFires()
    {
        int fired = 0;
        Get<ClickableObject>("Sign").onClickEvent.AddListener(() => fired++);
        // From the start position the sign is out of range, so the click neither tints nor fires.
        Play("click -1 1");
        Assert.Equal(Color.white, Get<SpriteRenderer>("Sign").color);

        Play("wait 1", "point 3 3");
        // The pointer is moved onto the canvas and the button is pressed at the sign's position
        // for one frame. It must neither tint the sign nor fire its event.
        EventSystem.current.MovePointer(GameObject.Find("Canvas"));
        Input.mousePosition = new Vector3(-1, 1, 0);
        Input.leftButtonDown = true;
        Engine.Frame();

        Assert.Equal(Color.white, Get<SpriteRenderer>("Sign").color);
        Assert.Equal(0, fired);
    }

    [Fact]
    public void ClickableWithMinDistanceZeroHasNoRangeLimit()
    {
        // A minDistance of 0 turns off the range check, so the sign works from the start position.
        Get<ClickableObject>("Sign").minDistance = 0;
        Play("click -1 1");

        Assert.Equal(new Color(0.5f, 1, 0.5f, 1), Get<SpriteRenderer>("Sign").color);
        Assert.Equal(1, Get<CanvasGroup>("DialogueBoxL").alpha);
    }

    [Fact]
    public void LowerSpriteIsDrawnInFrontAsThePlayerWalksPast()
    {
        // At the start the player stands lower than the sign and is drawn in front of it. After
        // walking to (-1, 2), above the sign, the player is drawn behind it.
        Assert.True(Get<SpriteRenderer>("Player").sortingOrder > Get<SpriteRenderer>("Sign").sortingOrder);

        Play("click -1 2", "wait 2");
        Assert.True(Get<SpriteRenderer>("Player").sortingOrder < Get<SpriteRenderer>("Sign").sortingOrder);
    }

    [Fact]
    public void DestroyedSpriteLeavesTheOrder()
    {
        Object.Destroy(GameObject.Find("Sign"));
        Play("wait 0.02");

        // With the sign gone, the four remaining renderers take orders 0 to 3 with no gap.
        Assert.Equal(new[] { 0, 1, 2, 3 }, Object.FindObjectsOfType<SpriteRenderer>().Select(s => s.sortingOrder).OrderBy(o => o));
    }

    [Fact]
    public void ButtonTakesHighlightColourWhilePointedAt()
    {
        Play("hover Quit");
        // Hovering Quit turns its image red, and pointing elsewhere turns it white again.
        Assert.Equal(Color.red, Get<UnityEngine.UI.Image>("Quit").color);

        Play("point 0 0");
        Assert.Equal(Color.white, Get<UnityEngine.UI.Image>("Quit").color);
    }
}
