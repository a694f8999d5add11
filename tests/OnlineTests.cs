/*
 * Plays online matches through the messages the Java side would send to the "Adapter" object and
 * the calls recorded in Host.JavaCalls. Tests cover a stake the player cannot afford and a full
 * match against the computer. They also cover a match against a person, with throws replayed from
 * and sent as byte packets, and matches ended by the Java side.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OnlineTests : GameTest
{
    /// <summary>
    /// Decimal bytes joined by commas, e.g. {1, 2, 3} gives "1,2,3", the form the gamestart text
    /// carries.
    /// </summary>
    static string Bytes(byte[] data)
    {
        return string.Join(",", data);
    }

    // The Java side reports a match with a person; the match popup shows as startMatching shows it.
    static byte[] StartPersonMatch(bool iStart)
    {
        // A 28-byte enemy record: two nation letters, a ball type of 5, then 25 plate numbers
        // cycling 1 to 5, read back as enemyNational, enemyBallType and panelNumList.
        byte[] enemy = new byte[28];
        enemy[0] = (byte)'f'; enemy[1] = (byte)'r'; enemy[2] = 5;
        for (int i = 0; i < 25; i++) enemy[3 + i] = (byte)(i % 5 + 1);
        // The text is a start flag, "1" when this player throws first, then this player's 28 zero
        // bytes and the enemy record, joined by "|".
        Host.SendMessage("Adapter", "gamestart", (iStart ? "1|" : "0|") + Bytes(new byte[28]) + "|" + Bytes(enemy));
        Host.Frame();
        UIManager.Instance.showPopup("MatchPopup");
        Host.Seconds(3f);
        return enemy;
    }

    /// <summary>
    /// A 32-byte throw packet with the ball at 1, 5 at 2 and 1 at 5. It holds the end point as
    /// three 4-byte floats at 18, 22 and 26 in BitConverter's byte order, then 1 at 30 and the
    /// target at 31. 31 + byte 30 = 32 is the same length rule checked on packets this player
    /// sends.
    /// </summary>
    static byte[] BallPacket(int ball, Vector3 end, int target)
    {
        var packet = new byte[32];
        packet[1] = (byte)ball; packet[2] = 5; packet[5] = 1;
        BitConverter.GetBytes(end.x).CopyTo(packet, 18);
        BitConverter.GetBytes(end.y).CopyTo(packet, 22);
        BitConverter.GetBytes(end.z).CopyTo(packet, 26);
        packet[30] = 1; packet[31] = (byte)target;
        return packet;
    }

    [Fact]
    public void StakeAboveTheGoldHeldIsRefused()
    {
        PlayerInfo.Instance.gold = 50;
        Boot();
        UIManager.Instance.showPopup("MultiPopup");
        ((UIMultiPopup)Player.Screen("MultiPopup")).startMatching(0);
        Host.Frame();

        Assert.True(Player.IsOpen("ChoicePopup"));
        Assert.Equal("Not enough gold. Go to the shop?", Player.Label(Player.Screen("ChoicePopup").gameObject, "_txtDescription"));
        Assert.False(Player.IsOpen("MatchPopup"));
        // A refused stake sends neither a sign-in nor a multiplay request.
        Assert.Empty(Host.Sent((int)MESSAGE.SIGNIN));
        Assert.Empty(Host.Sent((int)MESSAGE.MULTIPLAY));
    }

    [Fact]
    public void MatchAgainstTheComputerIsPlayedAndPaid()
    {
        Boot();
        Host.Seconds(0.2f);
        UIManager.Instance.showPopup("GooglePopup");
        ((GooglePopup)Player.Screen("GooglePopup")).multiplay();
        ((UIMultiPopup)Player.Screen("MultiPopup")).startMatching(1);
        Assert.True(Player.IsOpen("MatchPopup"));
        Assert.Equal(13, Host.Sent((int)MESSAGE.SIGNIN).Single().args[1]);

        Host.Frame();
        Assert.True(GameManager.Instance.isSignin);
        Assert.Equal(GameManager.GameMode.MULTI, GameManager.Instance.gameMode);
        Assert.True(GameManager.Instance.isComputer);
        Assert.Equal(3, Game.Instance.ballManager.getLeftBall(0) + Game.Instance.ballManager.getLeftBall(1) - 3);
        Assert.NotNull(Game.Instance._multiPanel);
        Assert.Equal(5000, PlayerInfo.Instance.gold);
        Host.Seconds(3f);
        // The 500 stake is taken once the match popup's 3 s are over, 5000 to 4500; a win then
        // pays 1000 and a draw 500.
        Assert.Equal(4500, PlayerInfo.Instance.gold);
        Assert.True(Player.IsOpen("IngameScene"));
        Assert.False(Player.IsOpen("MatchPopup"));

        // At most 400 quarter-seconds, 100 s of play, throwing at the highest plate on each of
        // this player's turns.
        for (int i = 0; i < 400 && !Player.IsOpen("GameoverPopup"); i++)
        {
            if (Game.Instance.isMyTurn && Player.NextBall() != null && !Game.Instance.ballManager.isShootingBall()) Player.FlickAt(BestPlate());
            Host.Seconds(0.25f);
        }
        Assert.True(Game.Instance.enemyScore > 0);
        // Math.Sign maps the score difference to 1, 0 or -1, the same encoding isWin uses.
        int expectedWin = Math.Sign(Game.Instance.score - Game.Instance.enemyScore);
        Assert.Equal(expectedWin, Game.Instance.isWin);
        Assert.Equal(4500 + (expectedWin == 1 ? 1000 : expectedWin == 0 ? 500 : 0), PlayerInfo.Instance.gold);
        Assert.Equal(1, PlayerInfo.Instance.win + PlayerInfo.Instance.lose + PlayerInfo.Instance.draw);
        Assert.False(Object.FindObjectOfType<UIGameoverMulti>().transform.Find("_btnRematch").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void MatchAgainstAPersonReplaysAndSendsThrows()
    {
        Boot();
        byte[] enemy = StartPersonMatch(false);
        Assert.Equal("fr", GameManager.Instance.enemyNational);
        Assert.Equal(5, GameManager.Instance.enemyBallType);
        Assert.False(GameManager.Instance.isComputer);
        Assert.Equal(enemy.Skip(3), GameManager.Instance.panelNumList);
        Assert.Equal(2, Game.Instance.currentPlayer);
        Assert.True(Player.IsOpen("IngameScene"));
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        Assert.False(Player.IsOpen("PausePopup"));

        var plate = Object.FindObjectsOfType<MultiPanelPlate>().First(p => p._index == 4);
        // A 20-byte packet of zeros starts no throw; the built packet then replays a throw onto
        // plate 4, scoring that plate's number for the enemy.
        Host.SendMessage("Adapter", "receiveByteArray", "3|" + string.Join("|", new byte[20]));
        Host.Seconds(0.5f);
        Assert.False(Game.Instance.ballManager.isShootingBall());
        Host.SendMessage("Adapter", "receiveByteArray", "3|" + string.Join("|", BallPacket(0, plate.transform.position, 4)));
        Host.Seconds(1f);
        Assert.Equal(plate.num, Game.Instance.enemyScore);

        WaitForTurn(0);
        Player.FlickAt(BestPlate());
        WaitForTurn(2);
        var sent = (byte[])Host.Sent((int)MESSAGE.DATA).Single().args[1];
        Assert.Equal(0, sent[0]);
        Assert.Equal(5, sent[2]);
        Assert.Equal(31 + sent[30], sent.Length);

        int theirs = Game.Instance.ballManager.getLeftBall(1);
        // A single byte 1 costs the enemy a ball and hands the turn to player 0; the message lands
        // on the next frame, so two frames are stepped.
        Host.SendMessage("Adapter", "receiveByteArray", "3|1");
        Host.Frame();
        Host.Frame();
        Assert.Equal(theirs - 1, Game.Instance.ballManager.getLeftBall(1));
        Assert.Equal(0, Game.Instance.currentPlayer);

        // With no throw for 11.5 s, this player sends the single byte 1 and the turn passes to
        // player 2; 22 s later exactly one LEFT_ROOM call is recorded and the enemy has lost
        // another ball.
        Host.Seconds(11.5f);
        Assert.Equal(new byte[] { 1 }, Host.Sent((int)MESSAGE.DATA).Last().args[1]);
        Assert.Equal(2, Game.Instance.currentPlayer);

        Host.Seconds(22f);
        Assert.Single(Host.Sent((int)MESSAGE.LEFT_ROOM));
        Assert.Equal(theirs - 2, Game.Instance.ballManager.getLeftBall(1));
    }

    [Theory]
    [InlineData("7", 1, 5100)]
    [InlineData("6", -1, 4900)]
    public void JavaSideEndsTheMatch(string message, int isWin, int gold)
    {
        Boot();
        Game.Instance.bettingPrice = 100;
        StartPersonMatch(true);
        // The 100 stake is taken at the start, 5000 to 4900; "7" then pays 200 for 5100, and "6"
        // pays nothing.
        Assert.Equal(4900, PlayerInfo.Instance.gold);

        Host.SendMessage("Adapter", "receive", message);
        Host.Frame();
        Assert.Equal(isWin, Game.Instance.isWin);
        Assert.Equal(gold, PlayerInfo.Instance.gold);
        var rematch = Object.FindObjectOfType<UIGameoverMulti>().transform.Find("_btnRematch").GetComponent<UnityEngine.UI.Button>();
        Assert.True(rematch.interactable);

        // Message "19" turns rematch off; it is checked after two frames.
        Host.SendMessage("Adapter", "receive", "19");
        Host.Frame();
        Host.Frame();
        Assert.False(rematch.interactable);
    }
}
