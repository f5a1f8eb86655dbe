/*
 * After StartTimer, counts remainTime down once a second. When it reaches zero or below, it resets
 * to interval and passes that value to callback, then counts down again.
 */
using UnityEngine;
using static Game.Common.Delegate.DelegateConstant;

/// <summary>
/// 残り秒数を数え、0になるたびにcallbackを呼んで間隔から数え直す
/// </summary>
public class TimeUpdate : MonoBehaviour
{
	int remainTime;
	int interval;
	IntDelegate callback;

	public void Init (int time, int interval, IntDelegate callback)
	{
		remainTime = time;
		this.interval = interval;
		this.callback = callback;
	}

	public void StartTimer ()
	{
		CancelInvoke ("CountDown");
		InvokeRepeating ("CountDown", 1f, 1f);
	}

	void CountDown ()
	{
		remainTime--;
		if (remainTime <= 0) {
			remainTime = interval;
			if (callback != null) {
				callback (remainTime);
			}
		}
	}
}
