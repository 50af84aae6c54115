/*
 * Hides the event, friends and mail "new" badges on wake, then asks the NetworkController for
 * notifications. setNewLabels reads a JSON reply and turns the mail badge back on when any entry
 * has status NEW and type INBOX.
 */
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

public class NotificationController : MonoBehaviour
{
	GameObject event_new;
	GameObject friends_new;
	GameObject mail_new;
	
	static Dictionary<string, int> kt;
	
	// Use this for initialization
	void Awake ()
	{
		//request notification
	
		event_new = GameObject.Find("event_new");
		friends_new = GameObject.Find("friends_new");
		mail_new = GameObject.Find("mail_new");
		
		// The badges are found and hidden before the request goes out, so a reply handled by
		// setNewLabels always finds the fields set.
		event_new.GetComponent<UISprite>().enabled = false;
		friends_new.GetComponent<UISprite>().enabled = false;
		mail_new.GetComponent<UISprite>().enabled = false;
				
		GameObject.Find("NetworkController").GetComponent<NetworkController>().sendNotificationReq();
	}
	
	public void setNewLabels(string encodedString)
	{
		JSON json = new JSON(); 
		JSON jsonValue = new JSON();
		json.serialized = encodedString;
		// The list sits inside a "value" object, so that object is re-wrapped on its own before
		// the "NotificationList" array is read from it.
		jsonValue.serialized = json.ToJSON("value").serialized;
		JSON[] data = jsonValue.ToArray<JSON>("NotificationList");
		
		foreach(JSON item in data)
		{
			if(item.ToString("status")=="NEW")
			{
				switch(item.ToString("type"))
				{
					case "INBOX": 
							mail_new.GetComponent<UISprite>().enabled = true;
							break;
				}
			}
		}
	}
	
	public void updateNotification(string type)
	{
	}
		
}
