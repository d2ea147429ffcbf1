// Jobs 34-38: the GameCards the game sets up at its start, the offers it schedules and the coins the cards give at the next start.
using System;
using System.Linq;
using System.Reflection;
using TalviTec.GameCardSdk;
using TalviTec.GameCardSdk.Offers;
using TalviTec.GameCardSdk.Rewards;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class GameCardTests
{
	static GameCardSdk Sdk { get { return GameCardSdk.Instance; } }

	// What the game sent to the library (the device reads it when it draws a card).
	static java.util.HashMap Sent(string field)
	{
		// Reads a private instance field of the options object by reflection. A missing field
		// makes GetField return null and the GetValue call throw, and a field of another type
		// fails the cast.
		object options = com.talvitec.gamecard.GameCardSdk.getInstance().getOptions();
		return (java.util.HashMap)options.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(options);
	}

	// As the two tutorials' ends and the room autosave after them leave it.
	static void FinishTutorials(GameFixture g)
	{
		// Both the running game and its saved data get the flags. Later frames in the same fixture
		// see the change, and so does a later fixture on the same data path.
		g.Game.DidMeleeTutorial = g.Game.DidItemTutorial = true;
		g.Data.DidMeleeTutorial = g.Data.DidItemTutorial = true;
	}

	[Fact] // 34
	public void Start_InitialisesGameCardsAndSendsTheCardResources()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Boot());
			Assert.True(g.Find<GameCardsController>().HasInit);
			// Boot alone must initialise the controller and set the test-mode time scale to one
			// minute; the event-offer test relies on that scale.
			Assert.Equal(TimeScale.OneMinute, Sdk.Options.TestModeTimeScale);
			// Each resource map is keyed by resource name and holds a title string, an asset path
			// for the slot image, and a raw path for the sound.
			Assert.Equal("SellaTix", Sent("stringResources")["gamecard_app_title"]);
			Assert.Equal("assets/gamecard_slot0.png", Sent("drawableResources")["gamecard_slot0"]);
			Assert.Equal("raw/gamecard_chime", Sent("soundResources")["gamecard_chime"]);
		}
	}

	[Fact] // 35
	public void OptIn_UnsubscribedDuringTutorials_UnknownAfterThem()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play());
			// While the tutorials are due, the opt-in stays Unsubscribed. 0.2 s after
			// FinishTutorials it must be Unknown, with an opt-in offer ranging from 500 to 3000.
			Assert.Equal(OptInStatus.Unsubscribed, Sdk.Options.OptInStatus);
			FinishTutorials(g);
			g.Run(0.2f);
			Assert.Equal(OptInStatus.Unknown, Sdk.Options.OptInStatus);
			Assert.Equal(500, Sdk.Options.OptInRewardOffer.MinRewardValue);
			Assert.Equal(3000, Sdk.Options.OptInRewardOffer.MaxRewardValue);
			g.Quit();
			// The next start, after the player subscribed on the device: the game leaves the status alone.
			using (GameFixture again = new GameFixture(g.DataPath)) {
				Sdk.Options.OptInStatus = OptInStatus.Subscribed;
				Assert.True(again.Boot());
				Assert.Equal(OptInStatus.Subscribed, Sdk.Options.OptInStatus);
			}
		}
	}

	[Fact] // 36
	public void DailyOffers_EveryVariantIsScheduledWithItsSpinner()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Boot());
			GameCardsController cards = g.Find<GameCardsController>();
			// Six calls but seven expected offers: the first, (BeforeVideo, 500, 3000, 2000), is
			// already present after Boot, and each call appends one offer in call order.
			cards.ShowSpinnerBeforeVideoDaily();
			cards.ShowSpinnerAfterVideoDaily(1, 2, 3);
			cards.ShowSpinnerAfterVideoDaily();
			cards.ShowNoSpinnerDaily(7, 8);
			cards.ShowNoSpinnerDaily();
			cards.customFunction();
			var got = Sdk.GetScheduledRewardOffers().Cast<DailyRewardOffer>().Select(o => Tuple.Create(o.SpinnerMode, o.MinBonusValue, o.BonusValue, o.RewardValue));
			// Tuples are (spinner mode, min bonus, bonus, reward). Calls without arguments give 5,
			// 30, 20; (1, 2, 3) maps straight through; ShowNoSpinnerDaily(7, 8) gives a min bonus
			// of 0.
			Assert.Equal(new[] {
				Tuple.Create(SpinnerMode.BeforeVideo, 500, 3000, 2000), Tuple.Create(SpinnerMode.BeforeVideo, 5, 30, 20),
				Tuple.Create(SpinnerMode.AfterVideo, 1, 2, 3), Tuple.Create(SpinnerMode.AfterVideo, 5, 30, 20),
				Tuple.Create(SpinnerMode.NoSpinner, 0, 7, 8), Tuple.Create(SpinnerMode.NoSpinner, 0, 30, 20),
				Tuple.Create(SpinnerMode.BeforeVideo, 1, 99, 50) }, got);
			// All seven scheduled offers must be collected by CollectDueCards(86400).
			Assert.Equal(7, com.talvitec.gamecard.GameCardSdk.CollectDueCards(86400));
			Assert.Contains(15, Sdk.ReceiveRewards().Values.Select(r => ((DailyReward)r).TotalRewardValue));
		}
	}

	[Fact] // 37
	public void GameEventOffers_ShowAfterADayOfTestTime()
	{
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Boot());
			// Clearing the daily offers first, including the one present after Boot, leaves only
			// the three event offers for the type-order check.
			Sdk.ClearDailyRewardOffers(null);
			GameCardsController cards = g.Find<GameCardsController>();
			cards.ScheduleTimeReduction();
			cards.ScheduleTurnReminder();
			cards.ScheduleResourceReward();
			RewardOffer[] offers = Sdk.GetScheduledRewardOffers().ToArray();
			Assert.Equal(new[] { typeof(TimeReductionRewardOffer), typeof(TurnReminderRewardOffer), typeof(ResourceRewardOffer) }, offers.Select(o => o.GetType()));
			// The time-reduction offer expires 72 hours ahead. The lower bound of 71.9 allows for
			// time spent during the test.
			Assert.InRange((offers[0].ExpirationTime - DateTime.UtcNow).TotalHours, 71.9, 72);
			ResourceRewardOffer res = (ResourceRewardOffer)offers[2];
			Assert.Equal(new[] { 100, 200, 50 }, new[] { res.Item1RewardValue, res.Item2RewardValue, res.BonusValue });
			// A day is one minute in the settings' test mode.
			Assert.Equal(0, com.talvitec.gamecard.GameCardSdk.CollectDueCards(50));
			// With a day lasting one test minute, 50 collects nothing and 61 collects all three
			// cards.
			Assert.Equal(3, com.talvitec.gamecard.GameCardSdk.CollectDueCards(61));
			Assert.True(cards.CollectRescueRewards());
			Assert.InRange(cards.CollectResourceRewards(), 100, 250);
			// The two Collect calls must have taken every reward, leaving nothing to receive.
			Assert.Empty(Sdk.ReceiveRewards());
			// Two resource cards taken together give the sum of both.
			cards.ScheduleResourceReward();
			cards.ScheduleResourceReward();
			Assert.Equal(2, com.talvitec.gamecard.GameCardSdk.CollectDueCards(61));
			// The range 200 to 500 is twice the single-card range of 100 to 250, as a sum of two
			// cards gives.
			Assert.InRange(cards.CollectResourceRewards(), 200, 500);
		}
	}

	[Fact] // 38
	public void DailyCardTakenOnTheDevice_GivesCoinsAtTheNextStart()
	{
		// Declared outside the first fixture so the nested second fixture can compare its popup
		// against the coins received in the first run.
		int coins;
		using (GameFixture g = new GameFixture()) {
			Assert.True(g.Play());
			FinishTutorials(g);
			// Only one card is due, the daily offer present since Boot. Its range of 2500 to 5000
			// matches that offer's reward of 2000 plus a bonus between its 500 and 3000.
			Assert.Equal(1, com.talvitec.gamecard.GameCardSdk.CollectDueCards(86400));
			coins = ((DailyReward)Sdk.ReceiveRewards().Values.Single()).TotalRewardValue;
			Assert.InRange(coins, 2500, 5000);
			g.Quit();
			using (GameFixture again = new GameFixture(g.DataPath)) {
				Assert.True(again.Play());
				PlayerRewardView view = again.Find<PlayerRewardView>();
				Assert.True(again.RunUntil(() => view.RewardWindow.activeSelf, 10));
				// At the next Play the received coins must appear in the reward popup. Claiming
				// them adds exactly that many coins and leaves nothing more to receive.
				Assert.Equal("x" + coins, view.RewardCountLabel.text);
				int cash = again.Game.Cash;
				again.Click("PlayerRewardView", "OnClaimClicked");
				Assert.Equal(cash + coins, again.Game.Cash);
				Assert.Empty(Sdk.ReceiveRewards());
			}
		}
	}
}
