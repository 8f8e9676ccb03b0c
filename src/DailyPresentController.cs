/*
 * Keeps one persistent daily-present controller that computes the time left on the saved cooldown.
 * When that time has run out, it pays out diamonds and sets the next cooldown from how many
 * presents were opened. Each payout saves, logs an analytics event and replaces all local
 * notifications, which are scheduled relative to the new time left. The present timer object is
 * reused and refreshed by every UpdatePresentTimer call.
 */
using Firebase.Analytics;
using SA.Common.Pattern;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyPresentController : MonoBehaviour
{
	/// <summary>
	/// Snapshot of the cooldown, where isReady is true once no whole seconds remain.
	/// </summary>
	public class PresentTimer
	{
		public int hours;
		public int minutes;
		public int seconds;
		public int totalSeconds;
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isReady = false;
		public override string ToString()
		{
			return string.Format("isReady ({0}) / {1:00}:{2:00}:{3:00}", isReady, this.hours, this.minutes, this.seconds);
		}
	}

	public static DailyPresentController instance;
	private PresentTimer presentTimer;
	private TimeSpan timeLeft;

	public GameObject alertWindow;
	public Text alertTitle;
	public Text alertMsg;

	void Start()
	{
		// The first instance survives scene loads and starts the timer and notifications, and
		// later copies destroy themselves.
		if (instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
			presentTimer = new PresentTimer();
			UpdatePresentTimer();
			CancelAllNotifications();
			SetAllNotifications();
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	public PresentTimer UpdatePresentTimer()
	{
		this.timeLeft = PlayerDataControll.instance.dailyPresentCooldown - System.DateTime.Now;
		// Hours are the whole hours left, floored at zero, and minutes and seconds come from the
		// TimeSpan components; with 3 h 20 m left this shows 3 h 20 m.
		this.presentTimer.hours = (int)this.timeLeft.TotalHours;
		this.presentTimer.hours = this.presentTimer.hours > 0 ? this.presentTimer.hours : 0;
		this.presentTimer.minutes = this.timeLeft.Minutes;
		this.presentTimer.seconds = this.timeLeft.Seconds;
		// totalSeconds is clamped at zero, so an expired cooldown reads 0 and sets isReady.
		this.presentTimer.totalSeconds = Mathf.Clamp((int)this.timeLeft.TotalSeconds, 0, int.MaxValue);

		if (this.presentTimer.totalSeconds <= 0f)
		{
			this.presentTimer.isReady = true;
		}
		else
		{
			this.presentTimer.isReady = false;
		}

		Debug.Log(this.presentTimer.ToString());
		return this.presentTimer;
	}

	public void GetPresentReward()
	{
		UpdatePresentTimer();

		// Calls made before the cooldown ends do nothing.
		if (this.presentTimer.isReady)
		{
			// The cooldown depends on the count before this opening: counts 1 to 5 give 5 min, 30
			// min, 1 h, 2 h and 4 h, while 0 or 6 and above give 6 h.
			if (PlayerDataControll.instance.totalDailyPresentsOpened == 1)
			{
				PlayerDataControll.instance.dailyPresentCooldown = DateTime.Now.AddMinutes(5);
			}
			else if (PlayerDataControll.instance.totalDailyPresentsOpened == 2)
			{
				PlayerDataControll.instance.dailyPresentCooldown = DateTime.Now.AddMinutes(30);
			}
			else if (PlayerDataControll.instance.totalDailyPresentsOpened == 3)
			{
				PlayerDataControll.instance.dailyPresentCooldown = DateTime.Now.AddHours(1);
			}
			else if (PlayerDataControll.instance.totalDailyPresentsOpened == 4)
			{
				PlayerDataControll.instance.dailyPresentCooldown = DateTime.Now.AddHours(2);
			}
			else if (PlayerDataControll.instance.totalDailyPresentsOpened == 5)
			{
				PlayerDataControll.instance.dailyPresentCooldown = DateTime.Now.AddHours(4);
			}
			else
			{
				PlayerDataControll.instance.dailyPresentCooldown = DateTime.Now.AddHours(6);
			}
			PlayerDataControll.instance.diamonds += NewPresent.presentCost;
			PlayerDataControll.instance.totalDiamonds += NewPresent.presentCost;
			// The count is raised only after the cooldown is chosen, so the next present uses the
			// next step.
			PlayerDataControll.instance.totalDailyPresentsOpened++;
			PlayerDataControll.instance.SaveData();
			if (GameServicesManager.instance != null)
			{
				GameServicesManager.instance.SaveGame();
			}

			FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Diamonds"), new Parameter(FirebaseAnalytics.ParameterValue, NewPresent.presentCost));
			// Recomputing before rescheduling makes the notifications use the new cooldown.
			UpdatePresentTimer();
			// Cancelling first keeps repeated payouts from stacking duplicate notifications.
			CancelAllNotifications();
			SetAllNotifications();
			alertTitle.text = MultipleLanguageDatabase.database.presentsTitle;
			alertMsg.text = string.Format(MultipleLanguageDatabase.database.dailyPresentMsg, NewPresent.presentCost);
			alertWindow.SetActive(true);
		}
	}

	public void SetAllNotifications()
	{
		if (PlayerDataControll.instance.notification)
		{
			UpdatePresentTimer();

			// A ready-now notification is scheduled only while the cooldown is running, while the
			// other notifications are scheduled whenever notifications are enabled.
			if (!this.presentTimer.isReady)
			{
				Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, string.Format(MultipleLanguageDatabase.database.notificationMsgs[0], NewPresent.presentCost), this.presentTimer.totalSeconds);
			}
			// Reminders follow the time left by one, three, seven, fourteen and thirty days,
			// expressed in seconds.
			Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, string.Format(MultipleLanguageDatabase.database.notificationMsgs[1], NewPresent.presentCost), this.presentTimer.totalSeconds + 86400);
			Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, string.Format(MultipleLanguageDatabase.database.notificationMsgs[1], NewPresent.presentCost), this.presentTimer.totalSeconds + 259200);
			Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, string.Format(MultipleLanguageDatabase.database.notificationMsgs[1], NewPresent.presentCost), this.presentTimer.totalSeconds + 604800);
			Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, string.Format(MultipleLanguageDatabase.database.notificationMsgs[1], NewPresent.presentCost), this.presentTimer.totalSeconds + 1209600);
			Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(Application.productName, string.Format(MultipleLanguageDatabase.database.notificationMsgs[1], NewPresent.presentCost), this.presentTimer.totalSeconds + 2592000);
		}
	}

	public void CancelAllNotifications()
	{
		Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();
	}
}
