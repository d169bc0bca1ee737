/*
 * Gathers version data at startup. It asks the Android app info loader for the installed package
 * info and, separately, requests one document from App42 storage by database, collection and id.
 * OnPackageInfoLoaded stores the version code in currentCode and sets isGajja when the package
 * name differs from a fixed value. Because these fields are static, other code can read them
 * without a reference to this component.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

public class csVersion : MonoBehaviour
{
	ServiceAPI sp = null;
	StorageService storageService = null;

	[HideInInspector][SerializeField]
	public string apiKey = "YOUR_APP42_API_KEY";
	[HideInInspector][SerializeField]
	public string secretKey = "YOUR_APP42_SECRET_KEY";
	[HideInInspector][SerializeField]
	public string dbName = "UPDATOR";
	[HideInInspector][SerializeField]
	public string collectionName = "Check";
	[HideInInspector][SerializeField]
	public string docId = "556653d0e4b095cfd2f01cbf";
	public static int currentCode = -1;
	public static int updateCode = -1;
	public static bool isCheckComplete = false;
	public static bool isGajja = false;

	void Start()
	{
		// The handler is subscribed before LoadPackageInfo is called, so the loaded event is not
		// missed.
		AndroidAppInfoLoader.ActionPacakgeInfoLoaded += OnPackageInfoLoaded;
		SA_Singleton<AndroidAppInfoLoader>.Instance.LoadPackageInfo();
		
		sp = new ServiceAPI(apiKey,secretKey);
		storageService = sp.BuildStorageService();
		StorageResponse response = new StorageResponse();
		// The result goes to the StorageResponse callback object, and Start does not wait for it.
		storageService.FindDocumentById(dbName, collectionName, docId, (App42CallBack)response);
	}

	void OnPackageInfoLoaded(PackageAppInfo PacakgeInfo){
		// Unsubscribing here makes the handler run only once.
		AndroidAppInfoLoader.ActionPacakgeInfoLoaded -= OnPackageInfoLoaded;

		
		string code = SA_Singleton<AndroidAppInfoLoader>.Instance.PacakgeInfo.versionCode;
		// int.Parse throws FormatException when versionCode is not numeric, and currentCode then
		// stays at -1.
		currentCode = int.Parse(code);
		
		code = SA_Singleton<AndroidAppInfoLoader>.Instance.PacakgeInfo.packageName;
		if (code != "com.bririfen.nnmfghtr1")
		{
			isGajja = true;
		}
	}
}
