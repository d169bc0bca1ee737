using UnityEngine;

/// <summary>
/// The "load" scene's script: loads the scene that csData.sceneName names ("battle" or "special"),
/// set by whoever loaded "load".
/// </summary>
public class csLoad : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevel(csData.Inst.sceneName);
	}
}
