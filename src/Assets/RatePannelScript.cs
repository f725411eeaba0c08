/*
 * A panel whose button handler hides it; when openRate is true, it first opens the app's store
 * page on Android.
 */
using UnityEngine;

public class RatePannelScript : MonoBehaviour
{
	public static RatePannelScript instance;

	private void Start()
	{
		instance = this;
	}

	public void ButtonClicked(bool openRate)
	{
		if (openRate)
		{
			this.OpenRate();
			base.gameObject.SetActive(false);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	public void OpenRate()
	{
		// On other platforms nothing is opened.
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext"))
					{
						// The package name comes from the current activity's application context
						// through the Java bridge.
						Application.OpenURL("market://details?id=" + context.Call<string>("getPackageName"));
					}
				}
			}
		}
	}
}
