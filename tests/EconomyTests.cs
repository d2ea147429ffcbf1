// Jobs 23-27: the in-game store, the gem packs, the rewarded video, the reward popup, the lifetime statistics.
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[Collection("Game")]
public class EconomyTests
{
	/// <summary>
	/// Passing true includes inactive children. First throws when no component has that name, which
	/// fails the calling test.
	/// </summary>
	static T Child<T>(Component root, string name) where T : Component
	{
		return root.GetComponentsInChildren<T>(true).First(c => c.name == name);
	}

	/// <summary>
	/// Finds the store entry that lists the named item, also among inactive objects.
	/// </summary>
	static StoreEntryGUI Entry(GameFixture g, string item)
	{
		return g.Find<GameStoreView>().GetComponentsInChildren<StoreEntryGUI>(true).First(e => e.ListedItem.Name == item);
	}

	// The game as a player who finished the tutorials (the melee one keeps the player unhurt) plays it: in the first room.
	static void PlayPastTutorials(GameFixture g)
	{
		Assert.True(g.Play(tutorialsDone: true));
		Assert.True(g.RunUntil(() => g.Game.GameStarted, 30f));
	}

	/// <summary>
	/// Callers run PlayPastTutorials first, because during the melee tutorial the player takes no
	/// harm.
	/// </summary>
	static void Die(GameFixture g)
	{
		g.PlayerView.ReceiveHit(100000, Affinity.Physical, true);
	}

	static AchievementsViewModel Stats(GameFixture g) { return g.Manager.AchievementsController.Achievements; }

	[Fact]
	public void StoreSellsAnItemForCoins()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play());
			StoreEntryGUI potion = Entry(g, "Health Potion");
			// The coin label is red while the potion is unaffordable and turns white at 100 cash.
			// The purchase then leaves 50 cash and 50 gold spent, so the potion costs 50.
			Assert.Equal(Color.red, Child<UILabel>(potion, "coins").color);
			g.Game.Cash = 100;
			Assert.Equal(Color.white, Child<UILabel>(potion, "coins").color);
			g.Tap(potion);
			// Buying takes two steps: queueing opens the purchase, and confirming pays for it.
			g.Click("GameStoreView", "QueueCoinPurchase");
			g.Click("GameStoreView", "ConfirmPurchase");
			Assert.Equal(50, g.Game.Cash);
			Assert.Equal(50, Stats(g).GoldSpent);
			Assert.Equal(1, g.Player.GetStack("Health Potion").Quantity);
			Assert.Equal("Thank you for your purchase!", Child<UILabel>(g.Find<GameStoreView>(), "InfoMessage").text);
		}
	}

	[Fact]
	public void StoreRefusesASecondCopyOfAnOwnedWeapon()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play());
			g.Game.Cash = 500;
			// Swordfish is already owned at the start (the reward test expects it in the inventory
			// too). The queue step refuses it before the dialog opens, and all 500 cash stays.
			g.Tap(Entry(g, "Swordfish"));
			g.Click("GameStoreView", "QueueCoinPurchase");
			Assert.False(Child<Transform>(g.Find<GameStoreView>(), "PurchaseDialog").gameObject.activeSelf);
			Assert.Equal("You already own this.", Child<UILabel>(g.Find<GameStoreView>(), "InfoMessage").text);
			Assert.Equal(500, g.Game.Cash);
		}
	}

	[Fact]
	public void GemPackFailsUnpaidAndCreditsGemsWhenPaid()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play());
			UILabel alert = Child<UILabel>(g.Find<IAPView>(), "IAPAlert");
			// The first attempt has no FakeStore.ApproveNextPurchase before it and must fail with
			// 0 gems. After approval, the same two clicks must credit 100 gems and leave the alert
			// showing.
			g.Click("IAPView", "BuyGemPack01");
			g.Click("IAPView", "ConfirmIAP");
			Assert.Equal("The purchase of 100 gems failed.", alert.text);
			Assert.Equal(0, g.Game.Gems);
			FakeStore.ApproveNextPurchase();
			g.Click("IAPView", "BuyGemPack01");
			g.Click("IAPView", "ConfirmIAP");
			Assert.Equal("You got 100 gems!", alert.text);
			Assert.True(alert.gameObject.activeSelf);
			Assert.Equal(100, g.Game.Gems);
		}
	}

	[Fact]
	public void DeathOffersAVideoAndWatchingItGivesThreeGems()
	{
		using (GameFixture g = new GameFixture()) {
			PlayPastTutorials(g);
			Die(g);
			// Death must bring up the ad offer within 10 seconds. Watching closes it, counts one
			// rewarded video, and raises the gems from 0 to 3.
			Assert.True(g.RunUntil(() => OfferAdView.Inst.AdOfferRoot.activeSelf, 10f));
			UICamera.Click(OfferAdView.Inst.WatchButton.gameObject);
			Assert.True(g.RunUntil(() => !OfferAdView.Inst.AdOfferRoot.activeSelf, 5f));
			Assert.Equal(1, Appodeal.RewardedVideosShown);
			Assert.Equal(3, g.Game.Gems);
			// A later offer whose video the player closes before its end gives nothing.
			bool rewarded = false;
			// With VideoClosedEarly set, the count still rises to 2, but the callback passed to
			// TryAds must not run.
			Appodeal.VideoClosedEarly = true;
			HBAdManager.TryAds(() => rewarded = true);
			Assert.True(g.RunUntil(() => OfferAdView.Inst.AdOfferRoot.activeSelf, 5f));
			UICamera.Click(OfferAdView.Inst.WatchButton.gameObject);
			Assert.True(g.RunUntil(() => !OfferAdView.Inst.AdOfferRoot.activeSelf, 5f));
			Assert.Equal(2, Appodeal.RewardedVideosShown);
			Assert.False(rewarded);
		}
	}

	[Fact]
	public void RewardPopupClaimGivesWhatItShows()
	{
		using (GameFixture first = new GameFixture()) {
			PlayPastTutorials(first);
			PlayFabManager.SetHasReward(true);
			using (GameFixture g = new GameFixture(first.DataPath)) {
				// The item path: the shown potion or castable, as many as shown, and no coins.
				PlayPastTutorials(g);
				PlayerRewardView view = g.Find<PlayerRewardView>();
				Assert.True(g.RunUntil(() => view.RewardWindow.activeSelf, 5f));
				// The label reads "x" followed by the count (x500 below), so Substring(1) drops
				// the "x" before parsing. Cash is taken before the claim to prove that the item
				// path pays no coins.
				int count = int.Parse(view.RewardCountLabel.text.Substring(1)), cash = g.Game.Cash;
				g.Click("PlayerRewardView", "OnClaimClicked");
				// Single fails unless exactly one non-Swordfish stack exists, so the claim must
				// add a single stack.
				ItemStackViewModel given = g.Player.Inventory.Single(s => s.TheItem.Name != "Swordfish");
				Assert.Equal(view.RewardIcon.spriteName, given.TheItem.UISpriteName);
				Assert.Equal(count, given.Quantity);
				Assert.Equal(cash, g.Game.Cash);
				// The window must have closed by itself within 2.5 seconds after the claim.
				g.Run(2.5f);
				Assert.False(view.RewardWindow.activeSelf);
				// The GameCards coin path, later in the same run: the coins, counted acquired, and no item.
				PlayerRewardView.CoinsToGive = 500;
				PlayerRewardView.DisplayCoinReward = true;
				Assert.True(g.RunUntil(() => view.RewardWindow.activeSelf, 5f));
				Assert.Equal("x500", view.RewardCountLabel.text);
				g.Click("PlayerRewardView", "OnClaimClicked");
				// The second click must not pay again: cash ends 500 above the earlier value, not
				// 1000, and the saved data agrees.
				g.Click("PlayerRewardView", "OnClaimClicked");
				Assert.Equal(cash + 500, g.Game.Cash);
				Assert.Equal(cash + 500, g.Data.Cash);
				// The coins count as acquired, not spent, so GoldSpent stays 0 and the item
				// quantity is unchanged.
				Assert.Equal(500, Stats(g).GoldAcquired);
				Assert.Equal(0, Stats(g).GoldSpent);
				Assert.Equal(count, given.Quantity);
			}
		}
	}

	[Fact]
	public void PlayTimeAndDeathsAreSavedAndLoadedWithThePlayerData()
	{
		using (GameFixture g = new GameFixture()) {
			PlayPastTutorials(g);
			// The start is read after the tutorials, so only the 3 seconds run before the death
			// should count. The range allows 0.05 s either way.
			float start = Stats(g).TimePlayed;
			g.Run(3f);
			Die(g);
			Assert.True(g.RunUntil(() => g.Game.GameState == GameStates.Shutdown, 5f));
			float played = Stats(g).TimePlayed;
			// One more second after Shutdown must add nothing, so the clock stops once that state
			// is reached.
			g.Run(1f);
			Assert.Equal(played, Stats(g).TimePlayed);
			Assert.InRange(played - start, 2.95f, 3.05f);
			// No Quit precedes this reload, so the play time and the one death must already have
			// been saved by the death and its shutdown.
			using (GameFixture again = new GameFixture(g.DataPath)) {
				Assert.True(again.Boot());
				Assert.Equal(played, Stats(again).TimePlayed);
				Assert.Equal(1, Stats(again).Deaths);
			}
		}
	}
}
