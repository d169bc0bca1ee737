/*
 * Shows the tutorial text while TUTORIAL state blocks battle input and time is almost stopped.
 * After the first mouse click or tap, it restores time, clears the TUTORIAL flag so the tutorial
 * does not show again, sets MOVE state and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class csBattleTutorial : MonoBehaviour {

	[SerializeField]
	private UILabel tutorLbl;

	private IEnumerator Start () {
		csBattleStat.Inst.gState = csBattleStat.GAME_STATE.TUTORIAL;
		// The loop below yields once per frame, so clicks are still read while game time is nearly
		// stopped.
		Time.timeScale = 0.001f;
		tutorLbl.text = " 허허 어쩌다보니 여기까지 따라 왔군 \r\n 앞으로 생길 두개의 블럭이 자네가 공격을 명령할 용사들일세 \r\n 건투를 비네";
		while(true) {
			if(Input.GetMouseButtonDown(0)) {
				csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;
				break;
			}
			yield return null;
		}
		Time.timeScale = 1;
		csData.Inst.Set(csWords.TUTORIAL, 0);
		csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;
		yield return new WaitForEndOfFrame();
		Destroy(gameObject);
	}
}
