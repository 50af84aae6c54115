using UnityEngine;
using WyrmTale;

/// <summary>
/// Scene object for the daily login bonus: asks the server once a session, and on the first login
/// of a day shows the seven days' rewards (Panel_DailyLoginPopup) with a tick on each day logged in,
/// today's tick stamped in when the popup has slid in.
/// </summary>

public class DailyLoginController : MonoBehaviour {

	private ViewController viewController;
	private NetworkController networkController;
	private CommonScreenObject commonScreenObject;
	private DailyLogin dailyLogin;
	private bool dailyLoginShowed;
	private GameObject todayTick;

	void Start () {
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		dailyLoginShowed = false;
	}

	public bool getDailyLoginShowed(){
		return dailyLoginShowed;
	}

	public void getDailyLoginInfo(){
		networkController.getDailyLoginInfo();
	}

	//called by NetworkController with the answer; a day with status NEW is today's first login
	public void setDailyLoginInfo(string aBody){
		JSON body = new JSON();
		body.serialized = aBody;
		dailyLogin = new DailyLogin(body.ToJSON("value").ToJSON("DailyLogin"));
		dailyLoginShowed = true;
		if(dailyLogin.findStatusNew() != -1){
			viewController.showDailyLoginPopup();
		}
	}

	//the rewards of the seven days; the days before today ticked
	public void setText(){
		int today = dailyLogin.findStatusNew();
		for(int day = 1; day <= 7; day++){
			GameObject.Find("dailyLogin_reward" + day).GetComponent<UILabel>().text = dailyLogin.getDayData(day).getDailyLoginText();
			GameObject tick = GameObject.Find("dailyLogin_tick" + day);
			if(day == today){
				todayTick = tick;
			}
			tick.SetActive(day < today);
		}
	}

	//the popup is in: today's tick is stamped on
	public void animateTick(){
		todayTick.SetActive(true);
		commonScreenObject.tweenScale(todayTick.GetComponent<TweenScale>(), new Vector3(3f, 3f, 1f), Vector3.one, 0.3f);
	}
}
