using UnityEngine;

public class RatePannelScript : MonoBehaviour
{
	public static RatePannelScript instance;

	private void Start()
	{
		RatePannelScript.instance = this;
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
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaObject androidJavaObject2 = androidJavaObject.Call<AndroidJavaObject>("getApplicationContext", new object[0]))
					{
						string text = androidJavaObject2.Call<string>("getPackageName", new object[0]);
						string url = "market://details?id=" + text;
						Application.OpenURL(url);
					}
				}
			}
		}
	}
}
