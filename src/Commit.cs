/*
 * Runs the rate-the-game prompt and its 2000-coin reward, keeping the rated and rewarded flags in
 * PlayerPrefs. CommitGame marks the game rated, hides the panel, opens the rating and grants the
 * reward after 600 seconds. If the app closes before then, Start grants the reward on a later run
 * because rated is set but rewarded is not.
 */
using UnityEngine;
using System.Collections;
public class Commit : MonoBehaviour
{
	public static Commit instance;

	public GameObject CommitPanel;

	/// <summary>
	/// Stored as a PlayerPrefs int of 1 or 0; any other stored value reads as false.
	/// </summary>
	public static bool HasCommit{
		set{
			if(value){
				PlayerPrefs.SetInt ("HasCommit", 1);
			}else{
				PlayerPrefs.SetInt ("HasCommit", 0);
			}
		}
		get{
			return PlayerPrefs.GetInt ("HasCommit", 0) == 1;
		}
	}


	public static bool HasGetReward{
		set{
			if(value){
				PlayerPrefs.SetInt ("HasGetReward", 1);
			}else{
				PlayerPrefs.SetInt ("HasGetReward", 0);
			}
		}
		get{
			return PlayerPrefs.GetInt ("HasGetReward", 0) == 1;
		}
	}

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		if(HasCommit&&!HasGetReward){
			Player.instance.AddCoin(2000);
			HasGetReward = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	//评论功能回调处理事件

	public void CommitGame()
	{
		Debug.Log("立即评论");
	
		StartCoroutine (GetReward());
		HasCommit = true;
		CommitPanel.SetActive (false);
		RateApp.RateGame ();
	}

	public void CanncelCommit()
	{
		Debug.Log("暂不评论");
		CommitPanel.SetActive (false);
	}


	//评论功能展示
	public void CommitShow()
	{
		Debug.Log("评论功能展示");
		//可以调用评论功能界面
		if (TJCfg.adOpen && !HasCommit) {
			CommitPanel.SetActive (true);
		}
	}

	public void CommitCannel()
	{
		Debug.Log("评论功能隐藏");
		CommitPanel.SetActive (false);
	}

    /// <summary>
    /// 获取到评论道具奖励
    /// </summary>
    /// <returns></returns>
	public IEnumerator GetReward()
	{
		yield return new WaitForSeconds (600);
		Debug.Log ("获得到奖励");
		Player.instance.AddCoin (2000);
		HasGetReward = true;
	}
}
