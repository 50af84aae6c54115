using UnityEngine;

/// <summary>
/// Scene object for the device's services (found by the asset download screen and the home screen).
/// </summary>
public class SdkController : MonoBehaviour {

	//push notifications are a device service (Google Cloud Messaging); there is no such service here,
	//so registering is a stand-in that does nothing
	public void registerPushNotification(){
	}
}
