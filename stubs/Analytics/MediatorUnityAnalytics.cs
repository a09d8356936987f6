// Stand-in for the analytics service: each event is written with its values through Debug.Log.
using UnityEngine;

public static class MediatorUnityAnalytics
{
	/// <summary>Writes "Analytics: name key=value ..." from alternating keys and values.</summary>
	static void Send(string eventName, params object[] keyValues)
	{
		string line = "Analytics: " + eventName;
		for (int i = 0; i + 1 < keyValues.Length; i += 2) line += " " + keyValues[i] + "=" + keyValues[i + 1];
		Debug.Log(line);
	}

	public static void CustomEvent(string eventName) { Send(eventName); }
	public static void ClickButton(string button) { Send("click_button", "button", button); }
	public static void GetOutOfTheCar(string car) { Send("get_out_of_the_car", "car", car); }
	public static void TimeInCar(int seconds) { Send("time_in_car", "seconds", seconds); }
	public static void ShowInterstitialAds() { Send("show_interstitial_ads"); }
	public static void OfferRewardedVideo() { Send("offer_rewarded_video"); }
	public static void ShowRewardedVideo() { Send("show_rewarded_video"); }
	public static void OpenCasino(int level, int gold) { Send("open_casino", "level", level, "gold", gold); }
	public static void OpenGunshop(int level, int gold) { Send("open_gunshop", "level", level, "gold", gold); }
	public static void OpenHotdog(int health, int stamina) { Send("open_hotdog", "health", health, "stamina", stamina); }
	public static void OpenIcecream(int health, int stamina) { Send("open_icecream", "health", health, "stamina", stamina); }
	public static void ActiveBotQuestKillMan() { Send("active_bot_quest_kill_man"); }
	public static void CreateMoney() { Send("create_money"); }
	public static void MoneyReceived() { Send("money_received"); }
	public static void MissingMoney() { Send("missing_money"); }
	public static void LevelUp(int level) { Send("level_up", "level", level); }
	public static void BuyItem(string item) { Send("buy_item", "item", item); }
	public static void TimeOpeningQuestPanel(int seconds) { Send("time_opening_quest_panel", "seconds", seconds); }
	public static void TimeCompletionOfTheFirstQuest(int seconds) { Send("time_completion_of_the_first_quest", "seconds", seconds); }
	public static void QuestAccept(string quest) { Send("quest_accept", "quest", quest); }
	public static void QuestComplete(string quest) { Send("quest_complete", "quest", quest); }
	public static void QuestFailed(string quest) { Send("quest_failed", "quest", quest); }
	public static void AcceptQuest(int quest) { Send("accept_quest", "quest", quest); }
	public static void CompleteQuest(int quest, int seconds, int attempts) { Send("complete_quest", "quest", quest, "seconds", seconds, "attempts", attempts); }
	public static void FailedQuest(int quest, int seconds) { Send("failed_quest", "quest", quest, "seconds", seconds); }
}
