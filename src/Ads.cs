/*
 * Wraps the TJ SDK's ads and analytics in one Unity component. A lazily created singleton decides
 * whether ads are available once the SDK config data arrives. It forwards interstitial and
 * rewarded-video requests to TJAds with per-event callbacks. The static Event helper sends an
 * analytics event with at most one key/value pair.
 */
using UnityEngine;
using System;

using TJ.DevKit;
using DG.Tweening;
public class Ads : MonoBehaviour
{
	private static Ads Ins;
	[HideInInspector]
	public bool HasAds=false;
	private bool colding = false;//冷却时间
	private float interval = 0;//插屏间隔时间

	/// <summary>
	/// Returns the registered instance. If none exists yet, it creates a GameObject named "Ads" and
	/// adds this component, whose Awake already sets Ins.
	/// </summary>
	public static Ads ins {
		get {
			if (Ins == null) {
				GameObject g = new GameObject ("Ads");
				Ins = g.AddComponent<Ads> ();
			}
			return Ins;
		}
	}

	private static bool HasChannelAD(){
		return TJAds.tags.Contains (TJAds.Tag.channel);
	}

	private static bool HasSelfAD(){
		return TJAds.tags.Contains (TJAds.Tag.gdt) || TJAds.tags.Contains (TJAds.Tag.ttad);
	}

	void Awake(){
		if (Ins == null || Ins != this) {
			Ins = this;
		}

		TJCfg.WaitForData(()=>{
			// && binds tighter than ||, so this reads as (self ad tag and adOpen) or channel tag;
			// a channel ad counts even when adOpen is false. HasAds stays false until this
			// callback runs.
			HasAds = HasSelfAD()&&TJCfg.adOpen || HasChannelAD();
		});


	}


	//显示插屏广告和横幅（屏幕底部）
	public void ShowNormal(){
		TJAds.ShowNormal(new TJAds.Param());
	}

	void Update(){
	}


	/// <summary>
	/// 显示奖励视频
	/// </summary>
	/// <param name="OnShowRewardSuccessEvent">On show reward success event.</param>
	public void ShowReward(System.Action OnShowRewardSuccessEvent=null){
		TJAds.Param param = new TJAds.Param ();
		// The caller's action runs only on the 发放奖励 event. The 关闭 and 不发奖励 events grant nothing,
		// and 没有广告 only shows a toast.
		param.cbi.Add(TJ.DevKit.EventType.发放奖励,()=>{
			if(OnShowRewardSuccessEvent!=null)
				OnShowRewardSuccessEvent();
		});

		param.cbi.Add(TJ.DevKit.EventType.关闭,()=>{
		});

		param.cbi.Add(TJ.DevKit.EventType.没有广告,()=>{
			TJApp.ShowToast("暂无广告");
		});

		param.cbi.Add (TJ.DevKit.EventType.不发奖励, () => {

		});

		TJAds.ShowReward(param);
		Debug.Log("调用ShowReward方法");
	}

	//事件封装

	/// <summary>
	/// 日志
	/// </summary>
	/// <param name="id">事件id.</param>
	/// <param name="key">附加数据的键.</param>
	/// <param name="value">附加数据的值.</param>

	public static void Event(string id, string key = "", string value = "")
	{
		//日志（必填参数：日志名，出现的页面）
		TJGsa.Param userAction = new TJGsa.Param();
		userAction.id = id;
		// Extra data is attached only when a key is given, so the default empty key sends the id
		// alone.
		if (key != string.Empty) {
			userAction.dic [key] = value;
		}
		TJGsa.Event(userAction);
	}
}
