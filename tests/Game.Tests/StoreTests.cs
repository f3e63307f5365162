/*
 * Tests the store, news, pack prices and daily bonus by running the game against a local
 * UpdateServer or as the iPhone player. Each test instance snapshots the static state the game
 * keeps: both server URLs, the private asked flag of DailyBonus, its days and effect, and copies
 * of PriceManager's two private price tables. Dispose writes that state back, so later tests start
 * from the same state. Start points both clients at one server, clears the asked flag and pumps
 * frames until the downloaders are gone. News and Shown then turn the dialog into one string to
 * assert on.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class StoreTests : IDisposable
{
    /// <summary>
    /// Private static flag of DailyBonus; Start sets it to false so each simulated launch asks the
    /// server again.
    /// </summary>
    private static readonly FieldInfo BonusAsked = typeof(DailyBonus).GetField("run", BindingFlags.NonPublic | BindingFlags.Static);
    /// <summary>
    /// The two private static price dictionaries, fetched once; Dispose refills these same objects
    /// in place, so PriceManager keeps holding the restored tables.
    /// </summary>
    private static readonly IDictionary[] Prices = Array.ConvertAll(new[] { "PacksCost", "PacksCostChange" },
        name => (IDictionary)typeof(PriceManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));

    // What the tests and their server change, put back after each test so later tests are unaffected.
    private readonly string serverUrl = DailyBonus.ServerUrl, updatesUrl = PackageCostUpdate.UpdatesUrl;
    private readonly object asked = BonusAsked.GetValue(null);
    private readonly int days = DailyBonus.Days;
    private readonly ModifierEffect effect = DailyBonus.Effect;
    /// <summary>
    /// Shallow copies taken when xUnit builds the instance for a test, before that test's updates
    /// change the tables.
    /// </summary>
    private readonly Hashtable[] prices = Array.ConvertAll(Prices, p => new Hashtable(p));

    public void Dispose()
    {
        DailyBonus.ServerUrl = serverUrl;
        PackageCostUpdate.UpdatesUrl = updatesUrl;
        BonusAsked.SetValue(null, asked);
        DailyBonus.Days = days;
        DailyBonus.Effect = effect;
        // Clearing before copying back also drops keys a test added, such as a price inserted from
        // packs.xml.
        for (int i = 0; i < Prices.Length; i++)
        {
            Prices[i].Clear();
            foreach (DictionaryEntry entry in prices[i])
            {
                Prices[i][entry.Key] = entry.Value;
            }
        }
    }

    // Starts the game against the server at url (each start is a new run of the program, so the
    // daily bonus asks again) and runs frames until its requests are answered.
    private static void Start(string url, bool keepSave = false)
    {
        // One URL for both clients, so a single server answers news, packs and bonus.
        PackageCostUpdate.UpdatesUrl = DailyBonus.ServerUrl = url;
        BonusAsked.SetValue(null, false);
        TestGame.Start(keepSave);
        // Runs frames while any PackageCostUpdate, NewsLoader or DailyBonus object still exists,
        // for at most 500 frames; if they outlive that, the test goes on and its assertions
        // decide.
        for (int i = 0; i < 500 && Object.FindObjectsOfType<PackageCostUpdate>().Length + Object.FindObjectsOfType<NewsLoader>().Length
            + Object.FindObjectsOfType<DailyBonus>().Length > 0; i++)
        {
            // Sleeping 10 ms between frames gives the server's answers time to arrive, so the wait
            // lasts at least 5 s before giving up.
            Thread.Sleep(10);
            EngineHost.RunFrames(1);
        }
    }

    // Back in the menu as the iPhone player, where InApp has its store manager.
    private static void StartOnIPhone()
    {
        TestGame.Start();
        // The platform is set after TestGame.Start, so reloading level 0 is what rebuilds the menu
        // under it; three frames let the scene come up.
        EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
        Application.LoadLevel(0);
        EngineHost.RunFrames(3);
    }

    private static NewsDialog News()
    {
        // Throws if the dialog was never created, because Find then returns null.
        return GameObject.Find("GuiManager").transform.Find("NewsDialog(Clone)").GetComponent<NewsDialog>();
    }

    private static string Shown(NewsDialog news)
    {
        string text = news.message.GetComponent<UILabel>().text;
        foreach (var button in new[] { news.buttonLeft, news.buttonCenter, news.buttonRigdth })
        {
            // Each active button appends "|", its pack name and its cost label, e.g.
            // "|PackRocketman $3".
            text += button.gameObject.activeSelf ? "|" + (PackName)button.Enum2Int + " " + button.CostLabel.text : "";
        }
        // Null when the dialog is hidden, so Assert.Null covers both closed and never opened.
        return news.gameObject.activeSelf ? text : null;
    }

    [Fact]
    public void NewsNewerThanTheLastShownOpenTheDialogOnceWithTheirPacks()
    {
        using (var server = new UpdateServer())
        {
            Start(server.Url);
            Assert.Equal("Welcome to the front, commander!\n\nRocketman pack on sale, Gunner pack in the store.\n\n"
                + "|PackRocketman $3|PackGunner $2", Shown(News()));
            TestGame.Ui("click NewsDialog(Clone)/Close");
            Assert.Null(Shown(News()));

            // Restarting with the save kept and the same news shows nothing, because the last
            // shown id is stored.
            Start(server.Url, true);
            Assert.Null(Shown(News()));

            // Only ids above the stored 2 appear: id 3 shows its English text and becomes the
            // stored id.
            server.Files["/news.xml"] = "<u><news><i id='2' English='old'/><i id='3' English='new' Russian='новое'/></news></u>";
            Start(server.Url, true);
            Assert.Equal("new\n\n", Shown(News()));
            Assert.Equal(3, PlayerPrefs.GetInt("news"));
        }
    }

    [Fact]
    public void OnlyIdsAboveEveryEarlierOneShowAndTheLastShownItemsPacksAreOffered()
    {
        using (var server = new UpdateServer())
        {
            // Ids arrive as 3, 5, 4; id 4 is not above 5 and is skipped, and the buttons come from
            // id 5, the last item shown.
            server.Files["/news.xml"] = "<u><news><i id='3' English='three' package='PackNovice'/>"
                + "<i id='5' English='five' package='Pack5000,PackGunner,PackAntitank'/><i id='4' English='four' package='PackDestroyer'/></news></u>";
            Start(server.Url);
            Assert.Equal("three\n\nfive\n\n|Pack5000 $1|PackGunner $2|PackAntitank $3", Shown(News()));
            // Pack5000 on the left button shows the money sprite.
            Assert.Equal("money_pack", News().buttonLeft.ItemSprite.spriteName);
            Assert.Equal(5, PlayerPrefs.GetInt("news"));
        }
    }

    [Fact]
    public void NewsWithAnUnknownPackIsNotShownButCountsAsSeen()
    {
        using (var server = new UpdateServer())
        {
            // An item naming an unknown pack is hidden, yet its id is still stored.
            server.Files["/news.xml"] = "<u><news><i id='7' English='seven' package='PackNovice,NoSuchPack'/></news></u>";
            Start(server.Url);
            Assert.Null(Shown(News()));
            Assert.Equal(7, PlayerPrefs.GetInt("news"));
        }
    }

    [Fact]
    public void PackPricesUpdateFromThePacksXmlUpToAnUnknownPack()
    {
        using (var server = new UpdateServer())
        {
            // Prices are applied in order until NoSuchPack stops the update, so PackArtilleryman
            // keeps 4 instead of 1; the cost "free" leaves PackNovice at 1.
            server.Files["/packs.xml"] = "<u><packs><p id='PackDestroyer' cost='4'/><p id='Pack50000' cost='7'/><p id='PackNovice' cost='free'/>"
                + "<p id='NoSuchPack' cost='1'/><p id='PackArtilleryman' cost='1'/></packs></u>";
            Start(server.Url);
            Assert.Equal(new[] { 4, 7, 1, 4 }, Array.ConvertAll(new[] { PackName.PackDestroyer, PackName.Pack50000, PackName.PackNovice,
                PackName.PackArtilleryman }, PriceManager.GetPackCost));
            Assert.True(PriceManager.IsPackDiscount(PackName.PackDestroyer));
            Assert.False(PriceManager.IsPackDiscount(PackName.Pack50000));
            // The default news was still served and shown, storing its last id of 2.
            Assert.Equal(2, PlayerPrefs.GetInt("news"));
        }
    }

    [Fact]
    public void WithNoServerTheGameStartsWithNoNewsPricesOrBonus()
    {
        string url;
        using (var server = new UpdateServer())
        {
            // Disposing the server before starting leaves a URL nobody answers.
            url = server.Url;
        }
        Start(url);
        Assert.Null(Shown(News()));
        Assert.Equal(3, PriceManager.GetPackCost(PackName.PackAntitank));
        Assert.Equal(PriceManager.InitProfileMoney, Profile.Current.Money);
        // Neither the bonus key nor the news key is written when nothing answers.
        Assert.False(PlayerPrefs.HasKey("dbn") || PlayerPrefs.HasKey("news"));
        Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
    }

    [Fact]
    public void APurchaseIsRefusedByTheStoreAndOnlyATestsPaidAnswerGivesThePack()
    {
        // Without a queued paid answer the store refuses: money stays 1000 and no launcher or
        // modifiers are given.
        StartOnIPhone();
        var profile = Profile.Current;
        GuiManager.ShowNews("Offer", new[] { PackName.PackRocketman });
        TestGame.Ui("click NewsDialog(Clone)/Center");
        Assert.Equal(1000, profile.Money);
        Assert.False(profile.HasWeapon(PlayersWeapons.RocketLauncher, false));
        Assert.Equal(0, profile.GetModifiersCount(ProjectileType.Rocket, ModifierEffect.RocketFurious));
        TestGame.Ui("click NewsDialog(Clone)/Close");
        Assert.Null(Shown(News()));

        // The queued answer covers only the next purchase, which then gives the launcher and 2
        // RocketFurious.
        StoreKit.AnswerNextPurchasePaid(Product.GetPackBundleId(PackName.PackRocketman));
        GuiManager.ShowNews("Offer", new[] { PackName.PackRocketman });
        TestGame.Ui("click NewsDialog(Clone)/Center");
        Assert.True(profile.HasWeapon(PlayersWeapons.RocketLauncher, false));
        Assert.Equal(2, profile.GetModifiersCount(ProjectileType.Rocket, ModifierEffect.RocketFurious));

        // A second click finds no queued answer, so the count stays 2.
        TestGame.Ui("click NewsDialog(Clone)/Center");
        Assert.Equal(2, profile.GetModifiersCount(ProjectileType.Rocket, ModifierEffect.RocketFurious));
        // Restarting with the save kept still shows the launcher, so the purchase was saved.
        TestGame.Start(true);
        Assert.True(Profile.Current.HasWeapon(PlayersWeapons.RocketLauncher, false));
    }

    [Fact]
    public void APaidPackAddsItsMoneyAndModifiersAndKeepsTheLevelOfWeaponsOwned()
    {
        StartOnIPhone();
        var profile = Profile.Current;
        // RPK is raised to level 1 first, to check the pack does not reset a weapon already owned.
        profile.UpgradeWeapon(PlayersWeapons.RPK);
        StoreKit.AnswerNextPurchasePaid(Product.GetPackBundleId(PackName.PackApocalypse));
        InApp.Purchase(Product.GetPackBundleId(PackName.PackApocalypse));
        // 1000 + 20000 from the pack.
        Assert.Equal(21000, profile.Money);
        Assert.Equal(1, profile.WeaponUpgradeLevel(PlayersWeapons.RPK, false));
        Assert.Equal(0, profile.WeaponUpgradeLevel(PlayersWeapons.GaussianGun, false));
        Assert.Equal(5, profile.GetModifiersCount(ProjectileType.Ray, ModifierEffect.RayPlusOne));
        Assert.Equal(3, profile.GetModifiersCount(ProjectileType.FShells, ModifierEffect.FShellFiftyPercent));
    }

    [Fact]
    public void OnlyTheMobilePlayersHaveAStoreAndItCannotBeReachedHere()
    {
        TestGame.Start();
        // The desktop purchase ignores this answer, so it stays queued for the iPhone purchase
        // below: 1000 + 5000 = 6000.
        StoreKit.AnswerNextPurchasePaid(Product.GetPackBundleId(PackName.Pack5000));
        InApp.Purchase(Product.GetPackBundleId(PackName.Pack5000));
        Assert.Equal(1000, Profile.Current.Money);
        Assert.False(InApp.CanMakePurchase());

        StartOnIPhone();
        Assert.NotNull(Object.FindObjectOfType<InAppManagerIOS>());
        InApp.RestoreTransactions();
        InApp.Purchase(Product.GetPackBundleId(PackName.Pack5000));
        Assert.Equal(6000, Profile.Current.Money);
    }

    [Fact]
    public void TheDailyBonusPaysDayOneThenDayTwoTheNextDayAndNothingTwiceADay()
    {
        // The server reports this time; day 1 pays 500, making 1500.
        var day = new DateTime(2024, 3, 1, 9, 0, 0);
        using (var server = new UpdateServer { Time = day })
        {
            Start(server.Url);
            Assert.Equal(GUIScreen.DailyBonusScreen, GuiManager.CurrentScreen);
            Assert.Equal(1, DailyBonus.Days);
            Assert.Equal(1500, Profile.Current.Money);
            Profile.Current.Save(); // the bonus itself leaves saving the profile to the game's next save

            // A day later day 2 pays 600, making 2100, and the first two icons show as done.
            server.Time = day.AddDays(1);
            Start(server.Url, true);
            Assert.Equal(2, DailyBonus.Days);
            Assert.Equal(2100, Profile.Current.Money);
            var bonus = Object.FindObjectOfType<DailyBonusContainer>();
            Assert.Equal("+600 SL\n+Mine", bonus.text.text);
            Assert.Equal(new[] { true, true, false, false, false }, bonus.icons.ConvertAll(i => i.color == DailyBonusContainer.DoneColor));
            Profile.Current.Save();

            // Only 10 hours after the day-2 claim no bonus is paid and the game opens on the main
            // menu.
            server.Time = day.AddDays(1).AddHours(10);
            Start(server.Url, true);
            Assert.Equal(GUIScreen.MainMenuScreen, GuiManager.CurrentScreen);
            Assert.Equal(2100, Profile.Current.Money);
        }
    }

    [Fact]
    public void TheFifthDayCanGiveEveryModifierUpToTheLast()
    {
        TestGame.Start();
        // SetShowBonus is called with 0L and 5; 300 draws are expected to reach every effect
        // except none.
        MethodInfo grant = typeof(DailyBonus).GetMethod("SetShowBonus", BindingFlags.NonPublic | BindingFlags.Static);
        var given = new System.Collections.Generic.HashSet<ModifierEffect>();
        for (int i = 0; i < 300; i++)
        {
            grant.Invoke(null, new object[] { 0L, 5 });
            given.Add(DailyBonus.Effect);
        }
        Assert.Equal(Enum.GetValues(typeof(ModifierEffect)).Length - 1, given.Count);
        Assert.DoesNotContain(ModifierEffect.none, given);
    }

    [Theory]
    [InlineData(4, 20, 5, 1000)]
    [InlineData(5, 44, 1, 1500)]
    [InlineData(2, 45, 1, 1500)]
    [InlineData(3, -1, 1, 1500)]
    [InlineData(3, 19, 0, 1000)]
    public void TheBonusStreakFollowsTheHoursSinceTheLastBonus(int lastDay, int hours, int day, int money)
    {
        var now = new DateTime(2024, 3, 1, 9, 0, 0);
        using (var server = new UpdateServer { Time = now })
        {
            Start(server.Url);
            // "dbn" holds the last bonus's ticks followed directly by its day number.
            PlayerPrefs.SetString("dbn", now.AddHours(-hours).Ticks + lastDay.ToString());
            // Takes the first start's day-1 money back from 1500 to 1000, so the assertion sees
            // only the second start's payout.
            Profile.Current.SubMoney(500);
            Profile.Current.Save();
            // Reset so a start that pays no bonus shows as 0, as in the 19-hour row.
            DailyBonus.Days = 0;
            Start(server.Url, true);
            // Rows: 20 hours after day 4 gives day 5 with no money; 44 hours after day 5 and 45
            // after day 2 give day 1 and 500; a stamp an hour ahead also gives day 1.
            Assert.Equal(day, DailyBonus.Days);
            Assert.Equal(money, Profile.Current.Money);
        }
    }
}
