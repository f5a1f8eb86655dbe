/*
 * Runs one shared countdown for the player's SP recovery and passes each completion to a single
 * stored callback. Init must be called first: it stores the callback and finds or adds a
 * TimeUpdate component on SceneConstant.coroutine. RestartTime then starts that timer from server
 * time.
 */
using UnityEngine;
using static Game.Common.Delegate.DelegateConstant;
using Game.Util;
using Game.Common.Data;
using Game.Common.Scene;
using Game.Api.Model.PlayerSignIn;

public class BattleSP
{
	public VoidDelegate timeComplete;
	public int SP;

	/// <summary>
	/// Lazily created shared instance returned by GetInstance.
	/// </summary>
	static BattleSP BATTLESP;
		
	TimeUpdate timeUpdate;

	int nextTime;
	bool timeHasChanged = false;

	public static BattleSP GetInstance()
	{
		if (BATTLESP == null)
		{
			BATTLESP = new BattleSP();
		}	
		return BATTLESP;
	}


	public void Init (VoidDelegate voidDelegate )
	{
		timeComplete = voidDelegate;
		// Reuses an existing TimeUpdate so that repeated Init calls do not stack components on the
		// same object.
		timeUpdate = SceneConstant.coroutine.GetComponent<TimeUpdate>();
		if (timeUpdate == null) {
			timeUpdate = SceneConstant.coroutine.AddComponent<TimeUpdate>();
		}
	}
	
	public void RestartTime (){
		// Built from the server's current_time and the player's recover_sp_start_at, not from the
		// device clock.
		nextTime = DateTimeUtil.GetNextTime (PlayerDataGetter.GetSystemInfo ().current_time, PlayerDataGetter.GetPlayer().player_login_info.recover_sp_start_at);

		// If Init has not run yet, timeUpdate is still null and no timer starts.
		if (timeUpdate != null) {
			timeUpdate.Init (nextTime, 60, TimeCompleteHandler);
			timeUpdate.StartTimer();
		}
	}

	void TimeCompleteHandler (int time)
	{
		// Keeps the time value reported by the timer before it notifies the stored callback.
		nextTime = time;
		if (timeComplete != null) {
			timeComplete();
		}
	}
}
