/*
 * Connects the BattleSP countdown to whichever screens are open and refreshes their SP display
 * each time the countdown completes. Play can be called on every screen entry. It always rebinds
 * the callback, but it restarts the timer only once until Dispose clears the flag.
 * TimeCompleteHandler finds the screens by GameObject name.
 */
using UnityEngine;
using Game.Main.MyPage;
using Game.Common.Data;
using Game.Api.Model.PlayerSignIn;
using Game.Events.MyPage;
using Game.Events.Battle;
using Game.Common.Sound;
using Game.Common.ConstDef;
using Game.Common.Module;

public class BattleSPTimer
{
	static BattleSPTimer BATTLEAPTIMER;
	static BattleSPPosition battleAppPosition;


	/// <summary>
	/// Static, so it is shared across instances. It stays false after the first Play until Dispose
	/// sets it back.
	/// </summary>
	static bool isFirstTime = true;
	public static BattleSPTimer GetInstance()
	{
		if (BATTLEAPTIMER == null) {
			BATTLEAPTIMER = new BattleSPTimer ();
		}	
		return BATTLEAPTIMER;
	}



	public void Play()
	{
		Player p = PlayerDataGetter.GetPlayer ();
		BattleSP battleSP = BattleSP.GetInstance ();
		// Init runs on every call, so the latest handler is bound even when the timer is not
		// restarted.
		battleSP.Init (TimeCompleteHandler);

		if (isFirstTime == true) {
			battleSP.RestartTime ();
			isFirstTime = false;
		}
	}

	public void Dispose()
	{
		isFirstTime = true;
	}

	public void TimeCompleteHandler()
	{
		GameObject myPage = GameObject.Find ("MyPage");
		GameObject eventMyPage = GameObject.Find ("EventMyPage");
		GameObject battle = GameObject.Find ("Battle");
		GameObject eventBattle = GameObject.Find ("EventBattle");
		GameObject battleResult = GameObject.Find ("BattleResult");
		GameObject eventBattleResult = GameObject.Find ("EventBattleResult");
		GameObject header = GameObject.Find ("Header");


		// The header is refreshed whenever it exists, separately from the screen-specific updates
		// below.
		if (header != null) {
			header.GetComponent<Header> ().SPUpdate ();
		}

		// Only one screen is updated. The order of priority is event my page, then event battle,
		// then event battle result.
		if (eventMyPage != null) {
			eventMyPage.GetComponent<EventMyPage> ().UpdateAP();
		} else if (eventBattle != null && eventBattle.GetComponent<EventBattle>() != null) {
			eventBattle.GetComponent<EventBattle> ().SetAPValue ();
		} else if (eventBattleResult != null && eventBattleResult.GetComponent<EventBattleResult>() != null) {
			eventBattleResult.GetComponent<EventBattleResult>().SetSPValue ();
		}
	}

}
