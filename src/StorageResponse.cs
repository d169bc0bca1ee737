/*
 * Handles the reply of an App42 storage query. Either outcome sets csVersion.isCheckComplete; on
 * success each JSON document is parsed into csVersion.updateCode, so the last document's value
 * wins.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

public class StorageResponse : App42CallBack {
	public StorageResponse() { }
	
	public void OnSuccess(System.Object obj) {
		csVersion.isCheckComplete = true;
		if (obj is Storage)
		{
			Storage storageObj = (Storage)obj;

			IList<Storage.JSONDocument> jsonDocList = storageObj.GetJsonDocList();
			for (int i = 0; i < storageObj.GetJsonDocList().Count; i++)
			{
				string s = jsonDocList[i].GetJsonDoc();
				// For a document such as {"code":"12"}, splitting on ':' gives "\"12\"}" and
				// splitting that on '"' gives "12", which int.Parse turns into 12.
				s = s.Split(':')[1];
				s = s.Split('"')[1];
				csVersion.updateCode = int.Parse(s);
			}
		}
	}
	
	public void OnException(Exception e) {
		csVersion.isCheckComplete = true;
	}
}
