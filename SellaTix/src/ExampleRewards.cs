using UnityEngine;
using UnityEngine.UI;

public class ExampleRewards : MonoBehaviour {
	public int myTotalCoins;
	public int myTotalResourceRewards;
	public bool rescueReward;
	public GameCardsController gameCardsController;
	public Text textCoins;
	public Text textRescueRewardValue;
	public Text textResourceRewardValue;

	/// <summary>
	/// Collect all rewards and updates text variables that shows 
	/// the player how much rewards he got.
	/// </summary>
	public void CollectAllRewards() {
		CollectDailyRewards();
		CollectRescueRewards();
		CollectResourceRewards();
	}

	/// <summary>
	/// Collect daily cards.
	/// </summary>
	public void CollectDailyRewards() {
		int coins = gameCardsController.CollectDailyRewards();
		// Adds to the running total instead of replacing it, so earlier coins are kept; the int
		// sum wraps past int.MaxValue.
		myTotalCoins += coins;
		// Concatenating with an empty string turns the total into its decimal text.
		textCoins.text = string.Empty + myTotalCoins;
	}

	/// <summary>
	/// Collect rescue cards.
	/// </summary>
	public void CollectRescueRewards() {
		bool result = gameCardsController.CollectRescueRewards();

		// Show user his card is rescued.
		if(result) {
			// Shows only this call's result; unlike coins and resources, nothing accumulates here.
			textRescueRewardValue.text = "True";
		}
		// In this case, user's card is not rescued.
		else {
			textRescueRewardValue.text = "False";
		}
	}

	/// <summary>
	/// Collect resource cards.
	/// </summary>
	public void CollectResourceRewards() {
		int resourceRewards = gameCardsController.CollectResourceRewards();
		myTotalResourceRewards += resourceRewards;
		textResourceRewardValue.text = string.Empty + myTotalResourceRewards;
	}
}
