using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    [Fact]
    public void PurchaserAddsOnlyWhatTheStorePaysFor()
    {
        Launch.Fresh();
        PlayerPrefs.SetInt("Hint123123", 3);
        var purchaser = new GameObject("Shop").AddComponent<Purchaser>();
        var ads = new GameObject("Ads").AddComponent<Ads>();
        Launch.Run(3);
        Assert.True(ads.IsInterstitialIsReady());

        purchaser.Buy12Hint();
        Launch.Run(2);
        Assert.Equal(3, PlayerPrefs.GetInt("Hint123123"));
        Assert.Contains("PaymentDeclined", Launch.Log.ToString());

        UnityPurchasing.ApproveNextPurchase();
        purchaser.Buy30Hint();
        Launch.Run(2);
        Assert.Equal(33, PlayerPrefs.GetInt("Hint123123"));
        Assert.Equal("33", Frames.hintNumber);

        UnityPurchasing.ApproveNextPurchase();
        purchaser.BuyRemoveAds();
        Launch.Run(2);
        Launch.Fresh(keepPrefs: true);
        new GameObject("Ads").AddComponent<Ads>();
        Launch.Run(3);
        Assert.False(Ads.main.IsInterstitialIsReady());
    }

    [Fact]
    public void ConvertToAngleTurnsUpTowardTheVectorInEachQuadrant()
    {
        Assert.Equal(0, Line.ConvertToAngle(new Vector2(0, 1)), 3);
        Assert.Equal(45, Line.ConvertToAngle(new Vector2(-1, 1)), 3);
        Assert.Equal(90, Line.ConvertToAngle(new Vector2(-1, 0)), 3);
        Assert.Equal(135, Line.ConvertToAngle(new Vector2(-1, -1)), 3);
        Assert.Equal(180, Line.ConvertToAngle(new Vector2(0, -1)), 3);
        Assert.Equal(225, Line.ConvertToAngle(new Vector2(1, -1)), 3);
        Assert.Equal(270, Line.ConvertToAngle(new Vector2(1, 0)), 3);
        Assert.Equal(315, Line.ConvertToAngle(new Vector2(1, 1)), 3);
    }
}
