using System.Collections.Generic;
using System.Linq;
using Crystal;
using UnityEngine;
using UnityEngine.Analytics;

// ----------------------------------------------------------------------------

// Listens to a wide variety of events and uses the Unity Analytics service
// to send the events for further processing
// All the messages to and from the Analytics object are wrapped here for
// easier debugging/error checking/processing

public static class AnalyticsManager
{
	// ------------------------------------------------------------------------
	
	// Custom event names used by the game (they all start "ob.")
	
	const string Prefix = "ob.";
	
	/// <summary>
	/// All custom event names share the "ob." prefix, for example "ob.gameover".
	/// </summary>
	private const string EvtGameOver = Prefix + "gameover";
	private const string EvtOffer = Prefix + "offer";
	private const string EvtPurchase = Prefix + "purchase";
	private const string EvtReward = Prefix + "reward";

	// ------------------------------------------------------------------------
	
	// Used with the game over details
	static bool UsedShield;
	/// <summary>
	/// KoSource holds the latest knockout source and is sent with the next game over, and it is
	/// null if no detailed knockout fired.
	/// </summary>
	static string KoSource;
	
	// ------------------------------------------------------------------------

	#region Interface

	public static void Init()
	{
		// Init subscribes without removing earlier handlers, so calling it twice sends every
		// analytics event twice.
		EventManager.OnKnockoutDetailed += OnKnockoutDetailed;
		EventManager.OnGameOver += OnGameOver;
		EventManager.OnOffer += OnOffer;
		EventManager.OnPrePlay += OnPrePlay;
		EventManager.OnReward += OnReward;
	}
	
	// ------------------------------------------------------------------------
	
	private static void Log(string eventName, Dictionary<string, object> eventData, AnalyticsResult result)
	{
		// Building the text is skipped unless game debug logging is on, which avoids string work
		// in normal play.
		if(LogWrap.DbgGame)
		{
			// Null values are written out as "null" so that logging never throws on a missing
			// field.
			string eventDataStr = string.Join(", ", 
				eventData.Select(d => d.Key + "=" + (d.Value != null ? d.Value.ToString() : "null")).ToArray()
			);
			
			LogWrap.LogFormat(LogCat.Game, "Analytics event {0} result was {1} with data {2}", 
				eventName, result.ToString(), eventDataStr);
		}
	}

	// ------------------------------------------------------------------------
	
	// Update KO source when knock-out is registered
	
	static void OnKnockoutDetailed(KnockoutEventArgs e)
	{
		// Only the latest knockout source is stored, so any earlier knockouts in the same run are
		// overwritten.
		KoSource = e.Source;
	}

	// ------------------------------------------------------------------------

	// Send event with details of this run when the game is over

	static void OnGameOver()
	{
		// The values are read when game over fires, so the Stats figures for the last run must
		// already be updated by then.
		Dictionary<string, object> eventData = new Dictionary<string, object>
		{ 
			{ "avataridx", Avatars.Idx }, // selected avatar idx
			{ "reason", KoSource }, // source of knocked-out event
			{ "run", Stats.LastRun }, // points scored in last run
			{ "victories", Stats.LastVictory }, // victories scored in last run
			{ "usedshield", UsedShield }, // whether used a shield or not
			{ "time", Stats.LastTime }, // time lasted in last run
			{ "mode", Settings.Mode.ToString().ToLower() } // game mode
		};

		AnalyticsResult result = Analytics.CustomEvent(EvtGameOver, eventData);
		Log(EvtGameOver, eventData, result);
	}

	// ------------------------------------------------------------------------

	// OnOffer is when an offer is shown to the player

	static void OnOffer(OfferEventArgs e)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>
		{
			{ "source", e.Source } // analytics source of the offer
		};
		
		AnalyticsResult result = Analytics.CustomEvent(EvtOffer, eventData);
		Log(EvtOffer, eventData, result);
	}
	
	// ------------------------------------------------------------------------
	
	// Keep a record of Shields.UseShield before play starts
	
	static void OnPrePlay()
	{
		// Shields.UseShield is captured before play starts because it may change during the run.
		UsedShield = Shields.UseShield;
	}
	
	// ------------------------------------------------------------------------

	// Sends the whole purchased productId to analytics

	public static void Purchase(string productId)
	{
		// The owned counts record the state when Purchase is called, which may be before or after
		// the purchase is granted.
		Dictionary<string, object> eventData = new Dictionary<string, object>
		{
			{ "productid", productId }, // purchased product id
			{ "platform", Application.platform.ToString() }, // the platform name (e.g. Android, IPhonePlayer)
			{ "ownedcoins", Coins.Total }, // how many coins did the player have when making the purchase
			{ "ownedshields", Shields.Total }, // how many shields did the player have when making the purchase
			{ "ownedavatars", Avatars.UnlocksOwned } // how many unlockable avatars did the player own
		};
		
		AnalyticsResult result = Analytics.CustomEvent(EvtPurchase, eventData);
		Log(EvtPurchase, eventData, result);
	}

	// ------------------------------------------------------------------------

	// A reward is when the player earns something (e.g. after watching a video)
	// Records where the reward came from

	static void OnReward(RewardEventArgs e)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>
		{
			{ "source", e.Source } // analytics source of the reward
		};
		
		AnalyticsResult result = Analytics.CustomEvent(EvtReward, eventData);
		Log(EvtReward, eventData, result);
	}

	#endregion
}
