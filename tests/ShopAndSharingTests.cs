/*
 * Xunit tests that drive the game through the Game helper by scripting taps, waits, keys and
 * links, then check coins, loaded levels, labels, enabled buttons and printed log lines.
 * Billing.List and Billing.Grant set what the store reports, and Ads.Result sets how the next ad
 * ends. Each test first sets its starting state through ToMenu, ToEditor or Fresh and Boot, and
 * most end by checking that no errors were logged.
 */
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityStandIn;
using Xunit;

/// <summary>The shop's store data, billing, ads, and maps shared by link.</summary>
public class ShopAndSharingTests
{
    static GameManager GM => Game.Find<GameManager>();

    [Fact]
    public void TheStoreDataListsBossLevelsAndCoinPacksWithPricesFromTheStore()
    {
        Game.ToMenu();
        Billing.List("com.mitatra.blink.coins300", "$2.99");
        Game.Run("tap CreateButton", "wait 1", "tap Slot1", "wait 1");
        ShopManager shop = Game.Find<ShopManager>();

        // Products come back in ProductIds order: three boss levels worth zero coins, then packs
        // of 100, 300 and 1000 coins.
        Assert.Equal(new[] { 0, 0, 0, 100, 300, 1000 }, shop.ProductIds.Select(id => shop.Products[id].NumCoins).ToArray());
        Assert.Equal("com.mitatra.blink.level1", shop.ProductIds[0]);
        Game.Run("tap Button_BuyCoins", "wait 0.1");
        Assert.Equal("$2.99", Game.Named("CoinsPack02").transform.FindChild("PriceText").GetComponent<UILabel>().text);
        // Only the 300-coin id was listed with a price, so the 100-coin pack has no store price to
        // show.
        Assert.Equal("N/A", Game.Named("CoinsPack01").transform.FindChild("PriceText").GetComponent<UILabel>().text);
        Game.NoErrors();

        // A store data file that ends with a newline reads the same products.
        shop.StoreData = new TextAsset(shop.StoreData.ToString() + "\n");
        // Start rereads StoreData, and the trailing newline must not add a seventh, empty product.
        shop.Start();
        Assert.Equal(6, shop.ProductIds.Length);
    }

    [Fact]
    public void OnlyAGrantedPurchaseAddsCoinsOrUnlocksABossLevel()
    {
        Game.ToEditor(coins: 10);
        Game.Run("tap Button_BuyCoins", "wait 0.1", "tap CoinsPack01", "tap BossLevel1", "wait 1.5");
        // With nothing granted, both purchases fail, so the coins stay at 10 and no boss level
        // unlocks.
        Assert.Equal(10, Game.Coins);
        Assert.True(Game.Printed("purchaseFailedEvent"));
        Assert.Equal(0, Game.Editor.BossLevel);

        Billing.Grant("com.mitatra.blink.coins100");
        Billing.Grant("com.mitatra.blink.level2");
        Game.Run("tap CoinsPack01", "tap BossLevel2", "wait 1.5");

        // The granted 100-coin pack adds to the starting 10, giving 110, and the label must match.
        Assert.Equal(110, Game.Coins);
        Assert.Equal("110", Game.Named("CoinsLabel").GetComponent<UILabel>().text);
        Assert.True(Game.Printed("consumePurchaseSucceededEvent"));
        // Granting level 2 raises BossLevel to 2, which disables levels 1 and 2 but leaves level 3
        // buyable.
        Assert.Equal(2, Game.Editor.BossLevel);
        Assert.False(Game.Enabled("BossLevel1"));
        Assert.False(Game.Enabled("BossLevel2"));
        Assert.True(Game.Enabled("BossLevel3"));
        Game.Run("tap Button_CloseShop", "wait 0.3", "tap Button_Boss", "wait 0.1");
        Assert.Equal(AbilityBar.eAbilityBarState.OFF, Game.Named("Noise6").GetComponent<AbilityBar>().GetState());
        Game.NoErrors();
    }

    [Fact]
    public void AdsPayOnlyWhenWatchedToTheEnd()
    {
        Game.Fresh();
        Game.Boot();
        Ads.Result = ShowResult.Skipped;
        Game.Run("tap NormalButton", "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        // A skipped ad still loads level 3 but pays nothing.
        Assert.Equal(0, Game.Coins);

        Game.Fresh();
        Game.Boot();
        Ads.Result = ShowResult.Finished;
        Game.Run("tap VRButton", "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        // An ad watched to the end pays 50 coins.
        Assert.Equal(50, Game.Coins);

        Game.Run("tap CreateButton", "wait 1", "tap Slot1", "wait 1", "tap Button_BuyCoins", "wait 0.1");
        Assert.True(Game.Enabled("Button_WatchAd"));
        Game.Run("tap Button_WatchAd");
        // The shop's watch-ad button pays another 50, so 50 becomes 100; the failed ad that
        // follows adds nothing.
        Assert.Equal(100, Game.Coins);
        Ads.Result = ShowResult.Failed;
        Game.Run("tap Button_WatchAd");
        Assert.Equal(100, Game.Coins);
        Game.NoErrors();
    }

    [Fact]
    public async System.Threading.Tasks.Task ASharedMapGoesOutThroughTheShortenerAndComesBackInToPlay()
    {
        // The first five characters of the challenge map are replaced by the header "0,1,0" before
        // the map is stored in slot 2.
        Game.ToEditor(slot: 2, map: "0,1,0" + MainMenuContainer.ChallengeMaps[1].Substring(5));
        Game.Run("tap Button_Share", "wait 0.1", "tap Button_Yes", "wait 1");

        string intent = Engine.Printed.Last(l => l.StartsWith("Android: startActivity"));
        Assert.Contains("android.intent.action.SEND type text/plain", intent);
        // The short link is the word in the send intent that starts with the shortener's base URL.
        string shortLink = intent.Split(' ').Last(w => w.StartsWith(Game.UrlShortener.BaseUrl));
        Assert.Equal(1048576, new System.IO.FileInfo(System.IO.Path.Combine(Game.DataPath, "MyImage3.png")).Length);
        // Redirects are turned off so that the Location header carries the long link instead of
        // being followed.
        HttpResponseMessage answer = await new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }).GetAsync(shortLink);
        string longLink = answer.Headers.Location.ToString();
        Assert.StartsWith("http://levels.game.example/?", longLink);

        Game.Run("key Escape", "wait 1", "link " + longLink, "wait 1");
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal("PlayModeSelection", MainMenuController.ActiveMenu.name);
        Assert.Equal(PlayerPrefs.GetString("mapData_slot_2"), GM.MapDataString);
        // The header comes back as "0,1,1", and the map is saved to slot 2's preference.
        Assert.StartsWith("0,1,1|", GM.MapDataString);
        Assert.Equal(Utils.CalculateMD5Hash(GM.MapDataString), GM.levelId);
        Game.Run("tap NormalButton", "wait 1.5");
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(Play.Item(9, 7, EnvironmentEnums.eItemType.KEY));
        Game.NoErrors();

        // A map longer than the 4096-byte read buffer comes back whole.
        string big = "1,0,0|1,1,1|3,0,5,180,0,0,0#2,19,0,0,0,0,0#" + string.Concat(Enumerable.Range(20, 380).Select(t => "5," + t / 20 + "," + t % 20 + ",0,0,0,0#"));
        Game.Run("key Escape", "wait 1", "link http://levels.game.example/?" + ShareScoreController.Base64Encode(big), "wait 1");
        Assert.Equal(big, GM.MapDataString);
    }
}
