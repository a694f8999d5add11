/*
 * Checks the rules of a single stage: star grades from the hit table, how the ball rack is
 * refilled, that a broken panel plate takes no more hits, and how the flick speed sets a ball's
 * power. StartStage, Player.FlickAt, Player.NextBall, ThrowAway and the Host touch calls come from
 * the shared GameTest base. Results are read back from Game.Instance and its ballManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StageRulesTests : GameTest
{
    // Stage 1 allows 5 balls and its star table row is 80/50: unused balls count as perfect hits.
    [Theory]
    [InlineData(0, 1, 3, "+50")]
    [InlineData(1, 3, 2, "+20")]
    [InlineData(0, 3, 1, "+10")]
    public void StarsFollowTheStarTable(int perfectHits, int thrown, int stars, string reward)
    {
        // Worked rows: 0 perfect hits with 1 ball thrown counts 4 unused balls, so 4/5 = 80% gives
        // 3 stars and +50. 1 hit with 3 thrown is 3/5 = 60%, which gives 2 stars. 0 hits with 3
        // thrown is 2/5 = 40%, which gives 1 star.
        StartStage(1);
        Game.Instance.ballManager.perfectHitCount = perfectHits;
        Game.Instance.ballManager.throwBallCount = thrown;
        // The counts are set by hand and the result popup is opened directly, so the grading is
        // tested without playing the stage.
        Game.Instance.isWin = 1;
        UIManager.Instance.showPopup("GameoverPopup", 0, true);

        var clear = Object.FindObjectOfType<UIGameoverStageClear>();
        Assert.Equal(stars, clear.GetComponentsInChildren<StampEffect>().Length);
        Assert.Equal(reward, Player.Label(clear.gameObject, "_txtReward"));
        Assert.Equal(stars, PlayerInfo.Instance.getClearGrade(1));
    }

    [Fact]
    public void RackIsRefilledUpToTheStageLimit()
    {
        StartStage(1);
        var balls = Game.Instance.ballManager;
        // Four balls are left with one on the stage, which is five in all.
        Assert.Equal(4, balls.getLeftBall(0));
        Player.FlickAt(new Vector3(4, 1, 13));
        // The fifth ball is made at the left end of the rack (0.6 .. -0.6), not at the origin.
        Assert.Equal(-1f, balls._balls[4].transform.position.x, 3);
        Host.Seconds(1f);
        // After a throw the rack is refilled back to four. Once ThrowAway uses one more ball, the
        // count drops to three, because createBallCount has reached the limit of five and no sixth
        // ball is made.
        Assert.Equal(4, balls.getLeftBall(0));
        ThrowAway();
        Assert.Equal(3, balls.getLeftBall(0));
        Assert.Equal(5, balls.createBallCount);
    }

    // A panel plate broken by a strong ball falls and takes no more hits: not a second strong
    // ball (it would score twice), nor a weaker one thrown just before (its hinge is gone).
    [Fact]
    public void BrokenPanelPlateTakesNoMoreHits()
    {
        StartStage(2);
        var plates = Object.FindObjectsOfType<PanelPlate>().OrderBy(p => int.Parse(p.GetComponent<TextMesh>().text)).ToList();
        int first = int.Parse(plates[0].GetComponent<TextMesh>().text), second = int.Parse(plates[1].GetComponent<TextMesh>().text);
        // Two strong flicks at the same plate: the first breaks it, and the score must equal that
        // plate's value alone.
        Player.FlickAt(plates[0].transform.position);
        Player.FlickAt(plates[0].transform.position);
        Host.Seconds(1f);
        Assert.Equal(first, Game.Instance.score);

        var weak = Player.NextBall();
        Vector2 from = Host.WorldToScreen(weak.transform.position), to = Host.WorldToScreen(plates[1].transform.position);
        Host.Touch(TouchPhase.Began, from.x, from.y);
        Host.Frame();
        // Eighteen slow move frames keep the flick slow, which gives power 3 (the weak ball). It
        // is aimed at the second plate just before a strong flick to the same plate.
        for (int i = 0; i < 18; i++)
        {
            Host.Touch(TouchPhase.Moved, to.x, to.y);
            Host.Frame();
        }
        Host.Touch(TouchPhase.Ended, to.x, to.y);
        Host.Frame();
        Assert.Equal(3, weak.power);
        Player.FlickAt(plates[1].transform.position);
        Host.Seconds(1f);
        Assert.Equal(first + second, Game.Instance.score);
    }

    [Fact]
    public void FlickSpeedSetsThePowerAndAReleaseInTheRackDoesNotThrow()
    {
        StartStage(1);
        var ball = Player.NextBall();
        Vector2 start = Host.WorldToScreen(ball.transform.position);

        Host.Touch(TouchPhase.Began, start.x, start.y);
        Host.Frame();
        // Releasing 40 pixels to the side, still inside the rack, leaves isShoot false.
        Host.Touch(TouchPhase.Ended, start.x + 40, start.y);
        Host.Frame();
        Assert.False(ball.isShoot);

        Host.Touch(TouchPhase.Began, start.x, start.y);
        Host.Frame();
        // Thirty steps of 12 pixels make a 360-pixel drag, which is slow enough to give the lowest
        // power, 1. FlickAt's fast flick gives 5.
        for (int i = 1; i <= 30; i++)
        {
            Host.Touch(TouchPhase.Moved, start.x, start.y + i * 12);
            Host.Frame();
        }
        Host.Touch(TouchPhase.Ended, start.x, start.y + 360);
        Host.Frame();
        Assert.True(ball.isShoot);
        Assert.Equal(1, ball.power);

        var next = Player.NextBall();
        Player.FlickAt(new Vector3(0, 1, 13));
        Assert.Equal(5, next.power);
    }
}
