/*
 * Fills a one-second progress bar. Then it either shows the version panel with a message, or waits
 * for the version check and shows the panel when an update exists, otherwise loading the setting
 * scene.
 */
using UnityEngine;

public class csSplash : MonoBehaviour 
{
	[SerializeField]

	GameObject version;
	[SerializeField]
	UISprite barSpr;
	[SerializeField]
	UILabel versionLbl;

	float fTime =0f;
	bool isOver =false;

	void Update()
	{
		if(isOver) return;
		fTime += Time.deltaTime;
		barSpr.fillAmount = fTime/1f;
		if(fTime >= 1f)
		{
			// Returns without setting isOver, so this branch runs again every frame.
			if(csVersion.isGajja)
			{
				versionLbl.text = (int)Linguist.instance.currentLanguage==0?"Get Genuine Noname Yonsa":"진짜 노나메 용사를 만나보세요";
				version.SetActive(true);
				return;
			}
			if(csVersion.isCheckComplete)
			{
				isOver = true;
				if(csVersion.currentCode < csVersion.updateCode) version.SetActive(true);
				else Application.LoadLevel("setting");
			}
		}
		
	}

	public void Download()
	{
		string url = "market://details?id=com.bririfen.nnmfghtr1";
		Application.OpenURL(url);
	}

	public void Quit()
	{
		Application.Quit();
	}

}
