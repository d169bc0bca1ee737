/*
 * At Start, converts this UI element's position from the UI camera into main-camera world space
 * with z set to 0, giving coins a shared target.
 */
using UnityEngine;

public class csCoinDestination : MonoBehaviour {
	public static Vector3 desti;

	private void Start () {
		Transform myTr = transform;
		Vector3 myVec = Vector3.zero;
		myVec = UICamera.mainCamera.WorldToViewportPoint(myTr.position);
		myVec = Camera.main.ViewportToWorldPoint(myVec);
		myVec.z = 0;
		desti = myVec;
	}
}
