/*
 * Drives the market and the no-ads offers from a menu that Menu builds for every scene name. A
 * coin-priced speed pack is granted on the spot. Real-money products only log an unpaid store
 * purchase, and a later delivery of the same product grants nothing. A restart on the same save
 * folder shows what was kept. The premium banner appears only after a certain number of
 * full-screen ads.
 */
using System.Linq;
using Market.UI;
using UI.Buttons;
using UI.Menu.Banner;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.RosterScenes;
using static UnityEngine.Object;

namespace Game.Tests
{
    public class MarketAndPurchases
    {
        /// <summary>
        /// This exact log line is counted in the second test, once per unpaid no_ads attempt.
        /// </summary>
        private const string Unpaid = "Store: purchase of no_ads not paid";

        /// <summary>A menu with the market button, the no-ads button and the premium banner.</summary>
        private static void Menu(string name)
        {
            // Canvas comes from RosterScenes and brings the loader, modal service, coin text and
            // back button.
            Transform canvas = Canvas();
            Host.Set(Scenes.Add("ButtonMarket", canvas, typeof(Button), typeof(ButtonMarket)).GetComponent<ButtonMarket>(), "_prefabBodyMarket", MarketBody());
            // The no-ads button and the banner get plain modal bodies, while the market button
            // gets the two-tab market body.
            Host.Set(Scenes.Add("ButtonNoAds", canvas, typeof(Button), typeof(ButtonNoAds)).GetComponent<ButtonNoAds>(), "_prefabBodyNoAds", Scenes.Body());
            Host.Set(Scenes.Add("BannerPremium", canvas, typeof(BannerPremiumController)).GetComponent<BannerPremiumController>(), "_prefabBodyModal", Scenes.Body());
        }

        private static Button Buy(ItemCard card)
        {
            // A card's own object has no Button, so this returns the Buy child's button.
            return card.GetComponentInChildren<Button>();
        }

        [Fact]
        public void CoinSpeedPackIsBoughtAtOnceAndRealMoneyIsNeverGranted()
        {
            string saves = World.NewSaveFolder();
            Start(saves, Menu);
            // 300 - 50 = 250, exactly the first pack's price, so buying it leaves the balance at
            // 0.
            GameData.Instance.playerAchievement.AddCoin(-50);
            Host.Load("Menu");
            Host.Step();

            Assert.True(Host.Press("ButtonMarket"));
            Host.Step();
            Assert.Equal("Market", ModalTitle());
            // The speed tab opens already selected, shown green.
            Assert.Equal(Color.green, GameObject.Find("TabSpeed").GetComponent<Image>().color);
            FullCard[] speeds = FindObjectsOfType<FullCard>();
            Assert.Equal(new[] { "10 x2 speed", "speed_x2_50", "speed_x2_unlimited" }, speeds.Select(c => c.GetComponentInChildren<Text>().text));
            Assert.Equal("250", Buy(speeds[0]).GetComponentInChildren<Text>().text);

            Assert.True(Host.Press(Buy(speeds[0])));
            Host.Step();
            // The pack is granted at once with no store round trip. Its Purchase completed modal
            // replaces the market until OK returns to it.
            Assert.Equal(20, GameData.Instance.playerAchievement.speed_x2);
            Assert.Equal("0", Caption("Coin"));
            Assert.Equal("Purchase completed", ModalTitle());
            Assert.True(PressModalButton("OK"));
            Host.Step();
            Assert.Equal("Market", ModalTitle());
            Assert.False(Buy(speeds[0]).interactable);

            Assert.True(Host.Press("TabMoney"));
            Host.Step();
            // Switching tabs replaces the full cards with lite ones.
            Assert.Empty(FindObjectsOfType<FullCard>());
            LiteCard[] coins = FindObjectsOfType<LiteCard>();
            Assert.Equal(new[] { "10,000", "50,000", "200,000" }, coins.Select(c => c.GetComponentInChildren<Text>().text));
            Assert.True(Host.Press(Buy(coins[0])));
            // A coin pack goes to the store, which only logs an unpaid purchase. Delivering
            // coins_10000 still returns Complete, but it logs an InvalidReceipt event and leaves
            // the balance at 0.
            Assert.Contains("Store: purchase of coins_10000 not paid", Host.Log);
            Assert.Equal(PurchaseProcessingResult.Complete, UnityEngine.Purchasing.Store.Deliver("coins_10000"));
            Assert.Contains(AppMetrica.Events, e => e.StartsWith("InvalidReceipt"));
            Assert.Equal(0, GameData.Instance.playerAchievement.Coin);
            Assert.Empty(Host.Exceptions);

            // Restarting on the same folder shows that both the 20 speed boosts and the 0 balance
            // were saved.
            Start(saves, Menu);
            Assert.Equal(20, GameData.Instance.playerAchievement.speed_x2);
            Assert.Equal(0, GameData.Instance.playerAchievement.Coin);
        }

        [Fact]
        public void NoAdsButtonAndThePremiumBannerAfterTheThirdAdGoToTheStoreUnpaid()
        {
            Start(World.NewSaveFolder(), Menu);
            // One full video is shown before the menu loads, so the ad count starts at 1.
            GameAds.Instance.ShowFullVideo();
            Host.Load("Menu");
            Host.Step();

            Assert.True(Host.Press("ButtonNoAds"));
            Host.Step();
            Assert.Equal("no_ads", ModalTitle());
            // The no-ads body's buy button has an empty caption.
            Assert.True(PressModalButton(""));
            Host.Step();
            Assert.Null(ModalTitle());
            Assert.Single(Host.Log, Unpaid);
            // Delivering no_ads after the unpaid attempt leaves ads on and the no-ads button in
            // place.
            UnityEngine.Purchasing.Store.Deliver("no_ads");
            Assert.False(GameAds.Instance.IsDisableAds());
            Assert.NotNull(GameObject.Find("ButtonNoAds"));

            GameAds.Instance.ShowFullVideo();
            Host.Step();
            Assert.Null(ModalTitle());
            // The third video raises the premium banner. Its Take button logs a second unpaid
            // no_ads purchase.
            GameAds.Instance.ShowFullVideo();
            Host.Step();
            Assert.Equal("Tired of ads?", ModalTitle());
            Assert.True(PressModalButton("Take"));
            Host.Step();
            Assert.Null(ModalTitle());
            Assert.Equal(2, Host.Log.Count(line => line == Unpaid));
            Assert.False(GameAds.Instance.IsDisableAds());

            // A fourth video shows no banner.
            GameAds.Instance.ShowFullVideo();
            Host.Step();
            Assert.Null(ModalTitle());
            Assert.Empty(Host.Exceptions);
        }
    }
}
