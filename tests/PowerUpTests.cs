using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PowerUpTests : GameTest
{
    static ItemCounter Button(string name)
    {
        return Object.FindObjectsOfType<ItemCounter>().First(i => i.name == name);
    }

    [Fact]
    public void FireballUsesFreeThenOwnedThenDiamondsElseAsksToBuy()
    {
        PlayerInfo.Instance.itemFireballFree = 1;
        PlayerInfo.Instance.itemFireball = 1;
        PlayerInfo.Instance.diamond = 25;
        StartStage(1);
        var fireball = Button("Fireball");

        fireball.onClick();
        Assert.True(Game.Instance.isFireball);
        Assert.Equal(0, PlayerInfo.Instance.itemFireballFree);
        Game.Instance.isFireball = false;
        fireball.onClick();
        Assert.Equal(0, PlayerInfo.Instance.itemFireball);
        Game.Instance.isFireball = false;
        fireball.onClick();
        Assert.Equal(5, PlayerInfo.Instance.diamond);
        Game.Instance.isFireball = false;
        fireball.onClick();
        Assert.False(Game.Instance.isFireball);
        Assert.True(Player.IsOpen("ChoicePopup"));
        Assert.Equal(0f, Time.timeScale);
        ((UIChoicePopup)Player.Screen("ChoicePopup")).btnYes();
        Host.Frame();
        Assert.True(Player.IsOpen("ShopPopup"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FireballThrowAndFreezeTakeEffect()
    {
        StartStage(1);
        Button("Freeze").onClick();
        Assert.True(Game.Instance.isFreeze);
        float played = Game.Instance.playTime;
        Host.Seconds(4.5f);
        Assert.True(Game.Instance.isFreeze);
        Assert.Equal(played, Game.Instance.playTime);
        Host.Seconds(0.6f);
        Assert.False(Game.Instance.isFreeze);
        Assert.True(Game.Instance.playTime > played);

        Button("Fireball").onClick();
        var ball = Player.NextBall();
        Player.FlickAt(Object.FindObjectsOfType<Can>()[1].transform.position);
        Assert.True(ball.isFireball);
        Assert.Equal(5, ball.power);
        Assert.Equal(LayerMask.NameToLayer("Fireball"), ball.gameObject.layer);
        Assert.False(Game.Instance.isFireball);
    }
}
