using Crystal;
using UnityEngine;

// ----------------------------------------------------------------------------

// This class acts as a wrapper to all the C# events
// Instead of firing the events directly, we invoke by using this class
// So if we want to debug/check when methods are called then we
// have a central location for that

public static class EventManager
{
	// ------------------------------------------------------------------------
	
	// Valid delegate types used for events
	
	public delegate void AvatarAction(AvatarEventArgs e); // player purchased/owns avatar item
	/// <summary>
	/// Every event goes through a Fire method, which checks for null so that firing with no
	/// subscribers does nothing.
	/// </summary>
	public delegate void ChallengeAction(ChallengeEventArgs e); // challenge mode completed
	public delegate void ChunkAction(ChunkEventArgs e); // forced chunk before a challenge mode chunk
	public delegate void CoinShowerAction(CoinShowerEventArgs e); // coin shower event
	public delegate void DetailAction(DetailEventArgs e); // main or UI detail level changed by user
	public delegate void FoeAction(FoeEventArgs e); // global foe status has changed
	/// <summary>
	/// GenericAction events carry no data, and the event itself is the whole signal.
	/// </summary>
	public delegate void GenericAction(); // all callbacks use presence to indicate status
	public delegate void KnockoutAction(KnockoutEventArgs e); // player knocked-out
	public delegate void MatchmakeAction(MatchmakeEventArgs e); // Matchmake screen shown with specified ante option
	public delegate void ModalMsgAction(ModalMsgEventArgs e); // need to display a dialog info modal
	public delegate void ModalMsgClosedAction(ModalMsgClosedEventArgs e); // modal message closed so can continue
	public delegate void ModeAction(ModeEventArgs e); // user selected game mode
	public delegate void MuteAction(MuteEventArgs e); // audio category muted/unmuted
	public delegate void NotifyAction(NotifyEventArgs e); // notifications toggled
	public delegate void OfferAction(OfferEventArgs e); // offer has been shown to player
	public delegate void OfferwallAction(OfferwallEventArgs e); // offer-wall result
	public delegate void PermitAction(PermitEventArgs e); // callback to user permission response
	public delegate void PrizeAction(PrizeEventArgs e); // premium prize state changed
	public delegate void PurchasedAction(PurchasedEventArgs e); // player bought item
	public delegate void RewardAction(RewardEventArgs e); // player could be rewarded with something
	public delegate void ScoreAction(ScoreEventArgs e); // points rewarded due to some action
	public delegate void ShieldAction(ShieldEventArgs e); // shield activation changed
	public delegate void ShieldShowerAction(ShieldShowerEventArgs e); // shield shower event
	public delegate void ShopAction(ShopEventArgs e); // In-game store open
	public delegate void TimeScaleAction(TimeScaleEventArgs e); // timeScale has been changed
	public delegate void UnpauseAction(UnpauseEventArgs e); // game resume requested
	public delegate void VideoEndAction(VideoEndEventArgs e); // allows monitoring the end of a video
	public delegate void WaitAction(WaitEventArgs e); // need to display a waiting modal
	
	// ------------------------------------------------------------------------
	// C# Events

	public static event GenericAction On3dTouch; // player has touched screen with multitouch enabled
	public static event GenericAction OnAnte; // select an ante level
	public static event GenericAction OnAvatarInfo; // we need to display avatar info including ownership status
	public static event GenericAction OnCompete; // game has been completed
	public static event GenericAction OnCredits; // display the end-game credits
	public static event GenericAction OnDragStop; // ignore/stop-responding to drag events
	public static event GenericAction OnFanout;
	public static event GenericAction OnGame; // game begins to play
	public static event GenericAction OnGameOver; // fire just prior to game over screen shown
	public static event GenericAction OnIntro; // intro has finished
	public static event GenericAction OnJump; // jump key pressed
	public static event GenericAction OnKnockout; // player has been knocked out
	public static event GenericAction OnLanguage; // in-game language has been changed
	public static event GenericAction OnModeMenu; // display the mode menu for selecting the game mode
	public static event GenericAction OnOptions; // switch to the options screen
	public static event GenericAction OnPause; // the game is being paused
	public static event GenericAction OnPrePlay; // about to play
	public static event GenericAction OnPlay; // commence the game
	public static event GenericAction OnPostPlay; // just finished playing
	public static event GenericAction OnQuit; // player quit
	public static event GenericAction OnRecord;
	public static event GenericAction OnRestart; // reset everything for a fresh game
	public static event GenericAction OnReviveOffer; // signal an offer for reviving the player
	public static event GenericAction OnRevive; // player has been revived
	public static event GenericAction OnShare; // share an image or other media
	public static event GenericAction OnShareSocial; // share an image or other media online
	public static event GenericAction OnShopClose; // close the in-app purchases store
	public static event GenericAction OnSignIn; // player has signed-in
	public static event GenericAction OnSignOut; // player signed-out
	public static event GenericAction OnStats; // open up the stats overlay from main menu
	public static event GenericAction OnStatsTotal; // stats total loaded
	/// <summary>
	/// Revive listens to this event and moves the player to the position stored with SetPos.
	/// </summary>
	public static event GenericAction OnTeleport; // teleport the player (see Revive)
	public static event GenericAction OnVictory; // victory achieved

	public static event AvatarAction OnAvatar;
	public static event ChallengeAction OnChallenge;
	public static event ChunkAction OnChunk;
	public static event CoinShowerAction OnCoinShower;
	public static event DetailAction OnDetail;
	public static event FoeAction OnFoe;
	/// <summary>
	/// This is sent alongside OnKnockout and carries the source that AnalyticsManager records.
	/// </summary>
	public static event KnockoutAction OnKnockoutDetailed;
	public static event OfferAction OnOffer;
	public static event OfferwallAction OnOfferwall;
	public static event MatchmakeAction OnMatchmake;
	public static event ModalMsgAction OnModalMsg;
	public static event ModalMsgClosedAction OnModalMsgClosed;
	public static event ModeAction OnMode;
	public static event MuteAction OnMute;
	public static event NotifyAction OnNotify;
	public static event PermitAction OnPermit;
	public static event PurchasedAction OnPurchased;
	public static event PrizeAction OnPrize;
	public static event RewardAction OnReward;
	public static event ScoreAction OnScore;
	public static event ShieldAction OnShield;
	public static event ShieldShowerAction OnShieldShower;
	public static event ShopAction OnShop;
	public static event TimeScaleAction OnTimeScale;
	public static event UnpauseAction OnUnpause;
	public static event VideoEndAction OnVideoEnd;
	public static event WaitAction OnWait;
	
	// ------------------------------------------------------------------------
	// Fire methods
	
	public static void Fire3dTouch()
	{
		// The null check skips the call when no handler is attached, since invoking a null
		// delegate throws.
		if(On3dTouch != null) On3dTouch();
	}
	
	public static void FireAnte()
	{
		if(OnAnte != null) OnAnte();
	}
	
	public static void FireAvatar(AvatarEventArgs e)
	{
		if(OnAvatar != null) OnAvatar(e);
	}
	
	public static void FireAvatarInfo()
	{
		if(OnAvatarInfo != null) OnAvatarInfo();
	}

	public static void FireChallenge(ChallengeEventArgs e)
	{
		if(OnChallenge != null) OnChallenge(e);
	}
	
	public static void FireChunk(ChunkEventArgs e)
	{
		if(OnChunk != null) OnChunk(e);
	}
	
	public static void FireCoinShower(CoinShowerEventArgs e)
	{
		if(OnCoinShower != null) OnCoinShower(e);
	}

	public static void FireCompete()
	{
		if(OnCompete != null) OnCompete();
	}

	public static void FireCredits()
	{
		if(OnCredits != null) OnCredits();
	}

	public static void FireDetail(DetailEventArgs e)
	{
		if(OnDetail != null) OnDetail(e);
	}

	public static void FireDragStop()
	{
		if(OnDragStop != null) OnDragStop();
	}

	public static void FireFanout()
	{
		if(OnFanout != null) OnFanout();
	}

	public static void FireFoe(FoeEventArgs e)
	{
		if(OnFoe != null) OnFoe(e);
	}

	public static void FireGame()
	{
		if(OnGame != null) OnGame();
	}

	public static void FireGameOver()
	{
		// AnalyticsManager sends the game over event from this call, so the run stats should be
		// final before it fires.
		if(OnGameOver != null) OnGameOver();
	}

	public static void FireIntro()
	{
		if(OnIntro != null) OnIntro();
	}

	public static void FireJump()
	{
		if(OnJump != null) OnJump();
	}

	public static void FireKnockout()
	{
		if(OnKnockout != null) OnKnockout();
	}
	
	public static void FireKnockoutDetailed(KnockoutEventArgs e)
	{
		if(OnKnockoutDetailed != null) OnKnockoutDetailed(e);
	}

	public static void FireLanguage()
	{
		if(OnLanguage != null) OnLanguage();
	}

	public static void FireMatchmake(MatchmakeEventArgs e)
	{
		if(OnMatchmake != null) OnMatchmake(e);
	}
	
	public static void FireModalMsg(ModalMsgEventArgs e)
	{
		if(OnModalMsg != null) OnModalMsg(e);
	}

	public static void FireModalMsgClosed(ModalMsgClosedEventArgs e)
	{
		if(OnModalMsgClosed != null) OnModalMsgClosed(e);
	}

	public static void FireModeMenu()
	{
		if(OnModeMenu != null) OnModeMenu();
	}

	public static void FireMode(ModeEventArgs e)
	{
		if(OnMode != null) OnMode(e);
	}
	
	public static void FireMute(MuteEventArgs e)
	{
		if(OnMute != null) OnMute(e);
	}
	
	public static void FireNotify(NotifyEventArgs e)
	{
		if(OnNotify != null) OnNotify(e);
	}
	
	public static void FireOffer(OfferEventArgs e)
	{
		if(OnOffer != null) OnOffer(e);
	}

	public static void FireOfferwall(OfferwallEventArgs e)
	{
		if(OnOfferwall != null) OnOfferwall(e);
	}

	public static void FireOptions()
	{
		if(OnOptions != null) OnOptions();
	}

	public static void FirePause()
	{
		if(OnPause != null) OnPause();
	}

	public static void FirePermit(PermitEventArgs e)
	{
		if(OnPermit != null) OnPermit(e);
	}

	public static void FirePrePlay()
	{
		if(OnPrePlay != null) OnPrePlay();
	}

	public static void FirePlay()
	{
		if(OnPlay != null) OnPlay();
	}

	public static void FirePostPlay()
	{
		if(OnPostPlay != null) OnPostPlay();
	}

	public static void FirePrize(PrizeEventArgs e)
	{
		if(OnPrize != null) OnPrize(e);
	}
	
	public static void FirePurchased(PurchasedEventArgs e)
	{
		if(OnPurchased != null) OnPurchased(e);
	}

	public static void FireQuit()
	{
		if(OnQuit != null) OnQuit();
	}

	public static void FireRecord()
	{
		if(OnRecord != null) OnRecord();
	}

	public static void FireRestart()
	{
		// Revive clears its stored position and claim count on restart.
		if(OnRestart != null) OnRestart();
	}
	
	public static void FireReward(RewardEventArgs e)
	{
		if(OnReward != null) OnReward(e);
	}
	
	public static void FireReviveOffer()
	{
		if(OnReviveOffer != null) OnReviveOffer();
	}

	public static void FireRevive()
	{
		if(OnRevive != null) OnRevive();
	}

	public static void FireScore(ScoreEventArgs e)
	{
		if(OnScore != null) OnScore(e);
	}

	public static void FireShare()
	{
		if(OnShare != null) OnShare();
	}

	public static void FireShareSocial()
	{
		if(OnShareSocial != null) OnShareSocial();
	}

	public static void FireShield(ShieldEventArgs e)
	{
		if(OnShield != null) OnShield(e);
	}
	
	public static void FireShieldShower(ShieldShowerEventArgs e)
	{
		if(OnShieldShower != null) OnShieldShower(e);
	}
	
	public static void FireShop(ShopEventArgs e)
	{
		if(OnShop != null) OnShop(e);
	}
	
	public static void FireShopClose()
	{
		if(OnShopClose != null) OnShopClose();
	}

	public static void FireSignIn()
	{
		if(OnSignIn != null) OnSignIn();
	}

	public static void FireSignOut()
	{
		if(OnSignOut != null) OnSignOut();
	}
	
	public static void FireStats()
	{
		if(OnStats != null) OnStats();
	}

	public static void FireStatsTotal()
	{
		if(OnStatsTotal != null) OnStatsTotal();
	}

	public static void FireTeleport()
	{
		// The teleport is a coroutine with a delay of about 1.15 seconds, and OnRevive fires when
		// it ends.
		if(OnTeleport != null) OnTeleport();
	}

	public static void FireTimeScale(TimeScaleEventArgs e)
	{
		if(OnTimeScale != null) OnTimeScale(e);
	}
	
	public static void FireUnpause(UnpauseEventArgs e)
	{
		if(OnUnpause != null) OnUnpause(e);
	}
	
	public static void FireVictory()
	{
		if(OnVictory != null) OnVictory();
	}
	
	public static void FireVideoEnd(VideoEndEventArgs e)
	{
		// AdManager fires this event from the ad result callback once for each ShowVideo call.
		if(OnVideoEnd != null) OnVideoEnd(e);
	}
	
	public static void FireWait(WaitEventArgs e)
	{
		if(OnWait != null) OnWait(e);
	}

	// ------------------------------------------------------------------------
}
