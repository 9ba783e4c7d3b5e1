/*
 * Bonus wheel minigame shown between slot spins. While idle, a highlight steps around the items
 * every timerFree seconds and a countdown runs. When the countdown ends, the remaining turns are
 * sent to the server to be converted into a reward. A spin uses one of the controller's
 * timesPlayMiniGame turns and asks the server for a result. The reply (OnSpinSuccess) makes the
 * highlight pass the winning item a random number of times before stopping on it. Afterwards the
 * wheel idles again, or the panel closes if that was the last turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;

public class PanelSlotMiniGame : MonoBehaviour {
	public UILabel MoneyText;
	public ItemPlusMoney PlusMoneyText;
	public UILabel TimesSpinText;
	public UILabel DescText;
	public UILabel CountTimeText;
	public List<UIButton> Buttons;
	/// <summary>
	/// Seconds between highlight steps while idling.
	/// </summary>
	public float timerFree = 0.5f;
	/// <summary>
	/// Seconds between steps while running toward a result; the interval doubles for the final lap.
	/// </summary>
	public float timerRotate = 0.2f;
	/// <summary>
	/// Bounds given to Utils.getRandom for how many times the highlight must arrive on the result
	/// item.
	/// </summary>
	public int minTimesRotate = 3;
	public int maxTimesRotate = 5;
	/// <summary>
	/// Countdown length before the remaining turns are converted automatically.
	/// </summary>
	public float timeAutoChangeReward = 15f; //giay
	
	private List<Slot_MiniItem> itemsList = new List<Slot_MiniItem>();

	/// <summary>
	/// Current step interval of a result spin; it starts at timerRotate.
	/// </summary>
	private float realTimerRotate;
	private bool isSpin;
	/// <summary>
	/// Set by DoSpin. While true, arrivals on indexResult count toward stopping.
	/// </summary>
	private bool isForResult;
	private int indexEffectItem;
	private float countTimerRotate = 0;
	private float countTimerFree = 0;
	private float countTimeAutoChange = 0;
	private int rotateTimes;
	private int indexResult;
	private bool isAutoChange;
	private long reward;
	private long zen;

	void Awake () {
		// Items are collected in hierarchy order; their ids are assigned later in Init.
		Slot_MiniItem[] items = GetComponentsInChildren<Slot_MiniItem>();
		foreach (Slot_MiniItem item in items) {
			itemsList.Add(item);
		}
	}

	public void Show (bool show) {
		this.gameObject.SetActive (show);
		if (show) {
			Init (SlotMachineController.rewardsMinigame);
			isAutoChange = true;
			countTimeAutoChange = timeAutoChangeReward;
			EnableButtons(true);
			PlusMoneyText.gameObject.SetActive(false);
			// The description shows the payout for one unused turn.
			DescText.text =  string.Format(Localization.Get("changeSpinSlotMinigame"), SlotMachineController.instance.GetMinigameRewardForOneSpin());
			ShowRewardForGame();
		}
	}


	void Update () {
		if (isAutoChange) {
			countTimeAutoChange -= Time.deltaTime;
			// The conversion fires once. isAutoChange stays false until ResetInit or the next Show
			// sets it again.
			if (countTimeAutoChange <= 0) {
				this.RequestChangeReward();
				this.isAutoChange = false;
			}
			// The countdown is shown as whole seconds, truncated toward zero.
			CountTimeText.text = string.Empty + (int) countTimeAutoChange;
			if (!CountTimeText.gameObject.activeSelf)
				CountTimeText.gameObject.SetActive(true);
		} else if (CountTimeText.gameObject.activeSelf) {
			CountTimeText.gameObject.SetActive(false);
		}
		if (isSpin) {
			if (isForResult) {
				countTimerRotate -= Time.deltaTime;
				if (countTimerRotate <= 0) {
					NextItem();
					countTimerRotate = realTimerRotate;
				}
			}
			else {
				countTimerFree -= Time.deltaTime;
				if (countTimerFree <= 0) {
					NextItem();
					countTimerFree = timerFree;
				}
			}
		}
	}

	public void Init (float[] configValue)
	{
		// Item i gets id i, so ids match list positions, which NextItem relies on when it wraps by
		// list count. configValue must not be longer than the item list.
		for (int i = 0; i < configValue.Length; i++) {
			itemsList[i].Init (i, configValue[i]);
		}
		// The highlight starts on a random item, and timing restarts in idle mode.
		this.ShowEffect(Utils.getRandom(0, itemsList.Count));
		this.countTimerFree = this.timerFree;
		isSpin = true;
		isForResult = false;
	}
	public void DoSpin(int id) {
		this.indexResult = id;
		// rotateTimes counts the arrivals still needed on the result item. For example, 3 means
		// the highlight passes it twice and stops on the third arrival.
		this.rotateTimes = Utils.getRandom(minTimesRotate, maxTimesRotate);
		this.realTimerRotate = this.timerRotate;
		this.countTimerRotate = this.realTimerRotate;
		this.isForResult = true;
	}

	private void NextItem() {
		// The step wraps from the last item back to 0.
		var newIndex = this.indexEffectItem + 1;
		if (newIndex >= this.itemsList.Count) {
			newIndex = 0;
		}
		this.ShowEffect(newIndex);
	}

	private void ShowEffect(int id) {
		this.indexEffectItem = id;
		foreach (Slot_MiniItem item in itemsList) {
			if (item.id == id) {
				item.ShowTick(true);
			}
			else {
				item.ShowTick(false);
			}
		}
		// With one arrival left, each step takes twice timerRotate, slowing the final lap.
		if (this.isForResult && id == this.indexResult) {
			this.rotateTimes--;
			if (this.rotateTimes == 1) {
				this.realTimerRotate = this.timerRotate * 2;
			}
			if (this.rotateTimes <= 0) {
				EndSpin(id);
			}
		}
	}

	void EndSpin(int id) {
		this.isSpin = false;
		this.isForResult = false;
		ShowRewardForGame();
		// This is read after OnSpinBtnClick has already used the turn, so 0 means that spin was
		// the last one.
		int previousTimesMiniGame = SlotMachineController.instance.timesPlayMiniGame;
		var item = itemsList.Find(v => v.id == id);
		item.ShowResult ();
		this.ShowPlusMoneyText("+"+this.reward);
		// The balance is set to the zen value the server sent with the result.
		Mine.Zen = this.zen;
		if (previousTimesMiniGame > 0) {
			StartCoroutine(ResetInit(1f));
		}
		else {
			StartCoroutine(CloseAfterTime(1f));
		}
	}

	/// <summary>
	/// Restarts idle stepping, the buttons and the auto-change countdown after a spin that still
	/// leaves turns.
	/// </summary>
	IEnumerator ResetInit(float time) {
		yield return new WaitForSeconds(time);
		isSpin = true;
		countTimerFree = timerFree;
		EnableButtons(true);
		isAutoChange = true;
		countTimeAutoChange = timeAutoChangeReward;	
	}

	public void OnSpinBtnClick() {
		// The countdown stops even when no turns remain. The turn is taken locally before the
		// server replies.
		isAutoChange = false;
		if (SlotMachineController.instance.timesPlayMiniGame <= 0)
			return;
		SlotMachineController.instance.timesPlayMiniGame--;
		ShowRewardForGame();
		EnableButtons(false);
		SlotMachineController.instance.SendMsg(SlotMachineTag.M_SPIN_MINIGAME, new  Dictionary<byte, object>());
	}

	public void OnChangeRewardBtnClick() {
		isAutoChange = false;
		// Idle stepping stops and the buttons stay disabled; OnChangeSuccess then closes the
		// panel.
		isSpin = false;
		RequestChangeReward();
		EnableButtons(false);
	}
	public void RequestChangeReward(int value = -1) {
		// -1 means convert every remaining turn.
		if(value == -1)
			value = SlotMachineController.instance.timesPlayMiniGame;
		Dictionary<byte, object> data = new Dictionary<byte, object>();
		data[(byte) 1] = value;
		SlotMachineController.instance.SendMsg(SlotMachineTag.M_CHANGE_REWARD_MINIGAME, data);
		// Local turns are zeroed right after sending, without waiting for the reply.
		SlotMachineController.instance.timesPlayMiniGame = 0;
		ShowRewardForGame();
	}

	IEnumerator CloseAfterTime(float time = 1) {
		yield return new WaitForSeconds(time);
		SlotMachineManager.instance.EndPlayMinigame();
	}

	/// <summary>
	/// Shows the converted amount, then ends the minigame through the manager after one second.
	/// </summary>
	public void OnChangeSuccess(long reward) {
		this.ShowPlusMoneyText("+"+reward);
		StartCoroutine(CloseAfterTime(1f));
	}

	/// <summary>
	/// Stores the payout and new balance until EndSpin applies them, then starts the result run.
	/// </summary>
	public void OnSpinSuccess(int index, long reward, long zen) {
		this.reward = reward;
		this.zen = zen;
		this.DoSpin(index);
	}

	public void EnableButtons(bool enable) {
		foreach (UIButton bts in Buttons) {
			bts.isEnabled = enable;
		}
	}

	private void ShowPlusMoneyText(string content) {
		PlusMoneyText.gameObject.SetActive(true);
		PlusMoneyText.Show(content);
	}

	private void ShowRewardForGame() {
		// The total shown is the payout for all remaining turns, from GetMinigameRewards.
		MoneyText.text = Utils.convertInt2String(SlotMachineController.instance.GetMinigameRewards());
		TimesSpinText.text = string.Format(Localization.Get("youHaveTimesSpin"), SlotMachineController.instance.timesPlayMiniGame);
	}
}
