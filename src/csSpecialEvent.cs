/*
 * Plays a short scripted scene picked by csData.Inst.Special, values 1 to 7, then leaves for
 * another scene. Awake chooses the hero, sets the player and boss animations and additively loads
 * a map. Start places the three actors and starts the first LeanTween move. Each later step is
 * started by the one before it, through a tween completion callback, Invoke or a coroutine: cases
 * 1 to 4 run End1, EnemyMove, End2, End3 and End4; cases 5 and 6 run their own Case steps into
 * End4; case 7 runs the Case7 steps into End5. Every step rereads Special, so it must not change
 * while the scene plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSpecialEvent : MonoBehaviour 
{
	[SerializeField]
	tk2dSpriteAnimator playerAni, queenAni, bossAni;
	[SerializeField]
	tk2dSprite playerEmo, queenEmo, boosEmo;
	[SerializeField]
	Transform playerTf, queenTf, bossTf;

	/// <summary>
	/// Slot id of the hero shown as the player; case 7 reads it again to skip that hero when
	/// cloning companions.
	/// </summary>
	int heroID;

	void Awake()
	{
		// Takes the first of the six location slots holding an id above zero; if none does, heroID
		// stays 0 and the player animation is left as the scene set it.
		for (int i=0; i<6; i++)
		{
			int id = csData.Inst.GetInt (csWords.LOCATION + i);
			if (id>0)
			{
				heroID = id;

				int temp = csData.Inst.GetInt (csWords.CLASS+id);
				// Int plus string concatenates, so class 2 plays the clip named "2" followed by
				// csWords.ani.
				playerAni.Play (temp+csWords.ani);
				// Only case 5 gives the player a weapon: the prefab matching the hero's weapon
				// sprite number is parented to the right-hand point and zeroed onto it.
				if(csData.Inst.Special==5){
					int wp = csData.Inst.GetInt(csWords.WEAPON_SPRITE+id);
					Transform pos = playerTf.Find("Body/swordpos/righthand");
					GameObject weapon = Instantiate(Resources.Load("Weapon/w_"+wp)) as GameObject;
					Transform weaponTf = weapon.transform;
					weaponTf.parent = pos;
					weaponTf.localPosition = Vector3.zero;
				}
				break;
			}
		}
		if (csData.Inst.GetInt (csWords.IS_THERE_KING) == 1)			// 대박사님 데려와서 협력하는 상황이면
		{
			// Replaces heroID with the first slot from 0 to MaxChar inclusive that matches; the
			// class -1 animation below plays even if no slot matched.
			for (int i=0; i<=csData.Inst.MaxChar; i++)
			{
				int temp = csData.Inst.GetInt( csWords.TRUE_ID +i);
				if (temp == 1)			// 대박사님 순번이면
				{
					int clas = csData.Inst.GetInt (csWords.CLASS + i);
					if(clas == -1)		// 대박사님인가
					{
						heroID = i;
						break;
					}
				}
			}
			
			playerAni.Play ((-1)+csWords.ani);
		}

		// The boss clip name is 3000 plus Special, so Special 3 plays "3003" followed by
		// csWords.ani.
		bossAni.Play ((3000+ csData.Inst.Special)+csWords.ani);

		// Additive loading keeps this scene's actors and adds the map to them. Cases 5 and 6 also
		// place a foundation prefab, at x 7 and x 6. A Special outside 1 to 7 loads no map.
		switch (csData.Inst.Special) 
		{
		case 1:
			Application.LoadLevelAdditive("map0");
			break;
		case 2:
			Application.LoadLevelAdditive("map3");
			break;
		case 3:
			Application.LoadLevelAdditive("map4");
			break;
		case 4:
			Application.LoadLevelAdditive("map0");
			break;
		case 5:
			Application.LoadLevelAdditive("map1");
			GameObject foundation = Instantiate(Resources.Load("Prefabs/foundation")) as GameObject;
			Transform foundationTf = foundation.transform;
			foundationTf.position = new Vector3(7f,8f,0f);
			break;
		case 6:
			Application.LoadLevelAdditive("map1");
			// foundation and foundationTf are the variables declared in case 5, because all
			// sections of a switch share one scope.
			foundation = Instantiate (Resources.Load ("Prefabs/foundation")) as GameObject;
			foundationTf = foundation.transform;
			foundationTf.position = new Vector3 (6f, 8f, 0f);
			break;
		case 7:
			Application.LoadLevelAdditive("map0");
				break;
		default:
			break;
		}
	}

	/// <summary>
	/// Runs after Awake, so the hero and animations are already set. Each case sets the starting
	/// positions, and a tween's completion callback starts the chain. Cases 1 to 4 share the same
	/// walk-in and differ only in where the boss waits.
	/// </summary>
	void Start()
	{
		switch (csData.Inst.Special) 
		{
		case 1:
			playerTf.localPosition = new Vector3(-6f,2f,0f);
			queenTf.localPosition = new Vector3(6f,2f,0f);
			bossTf.localPosition = new Vector3(6.0f,6f,0f);
			LeanTween.moveLocalX(this.playerTf.gameObject, -1f, 1.5f);
			LeanTween.moveLocalX(this.queenTf.gameObject, 1f, 1.5f).setOnComplete(End1);
			break;
		case 2:
			playerTf.localPosition = new Vector3(-6f,2f,0f);
			queenTf.localPosition = new Vector3(6f,2f,0f);
			bossTf.localPosition = new Vector3(12.5f,2f,0f);
			LeanTween.moveLocalX(this.playerTf.gameObject, -1f, 1.5f);
			LeanTween.moveLocalX(this.queenTf.gameObject, 1f, 1.5f).setOnComplete(End1);
			break;
		case 3:
			playerTf.localPosition = new Vector3(-6f,2f,0f);
			queenTf.localPosition = new Vector3(6f,2f,0f);
			bossTf.localPosition = new Vector3(1.3f,6f,0f);
			LeanTween.moveLocalX(this.playerTf.gameObject, -1f, 1.5f);
			LeanTween.moveLocalX(this.queenTf.gameObject, 1f, 1.5f).setOnComplete(End1);
			break;
		case 4:
			playerTf.localPosition = new Vector3(-6f,2f,0f);
			queenTf.localPosition = new Vector3(6f,2f,0f);
			bossTf.localPosition = new Vector3(12.5f,2f,0f);
			LeanTween.moveLocalX(this.playerTf.gameObject, -1f, 1.5f);
			LeanTween.moveLocalX(this.queenTf.gameObject, 1f, 1.5f).setOnComplete(End1);
			break;
		case 5:
			playerTf.localPosition = new Vector3(-6f,2f,0f);
			queenTf.localPosition = new Vector3(1f,3f,0f);
			// The queen starts rotated 90 degrees on z with her animation stopped; cases 5 and 6
			// both build on this pose.
			queenTf.localEulerAngles = new Vector3(0f,180f,90f);
			bossTf.localPosition = new Vector3(0f,2f,0f);
			queenAni.Stop();
			LeanTween.moveLocalX(this.playerTf.gameObject,-1f, 1.5f).setOnComplete(Case5_1);
			break;
		case 6:
			playerTf.localPosition = new Vector3(-6f,2f,0f);
			queenTf.localPosition = new Vector3(0f,3f,0f);
			queenTf.localEulerAngles = new Vector3(0f,180f,90f);
			bossTf.localPosition = new Vector3(13f,2f,0f);
			queenAni.Stop();
			tk2dSprite bossSpr = bossTf.GetComponentInChildren<tk2dSprite>();
			// Doubles the boss sprite; case 7 sets it back to 1 through the same lookup.
			bossSpr.scale = Vector3.one*2f;
			LeanTween.moveLocalX(this.playerTf.gameObject,-1f, 1.5f).setOnComplete(Case6_1);
			break;
		case 7:
			playerTf.localPosition = new Vector3(0f,3f,-1f);
			queenTf.localPosition = new Vector3(0f,2f,-1f);
			queenTf.localEulerAngles = new Vector3(0f,0f,0f);
			bossTf.localPosition = new Vector3(15f,2.5f,-1f);
			bossSpr = bossTf.GetComponentInChildren<tk2dSprite>();
			bossSpr.scale = Vector3.one*1f;
			// Clones the player once for each other slot with TRUE_ID 1 whose class is not -1 or
			// -2. The clones are placed right to left from x 12, turned to face back, and each
			// gets a csEnding pointing at the player.
			int posX = 12;
			for(int i=1; i<=csData.Inst.MaxChar; i++)
			{
				if(heroID == i) continue;
				if(csData.Inst.GetInt(csWords.TRUE_ID+i) == 1)
				{
					int clas = csData.Inst.GetInt(csWords.CLASS+i);
					if(clas == -1 || clas == -2) continue;
					GameObject go2 = Instantiate(this.playerTf.gameObject) as GameObject;
					Transform tf2 = go2.transform;
					tk2dSpriteAnimator ani = go2.GetComponentInChildren<tk2dSpriteAnimator>();
					ani.Play(clas+csWords.ani);
					csEnding ending = go2.AddComponent<csEnding>();
					ending.chara = this.playerTf;
					tf2.parent = this.playerTf.parent;
					tf2.localPosition = new Vector3(posX, 3.5f, 0f);
					tf2.localEulerAngles = Vector3.up*180f;
					posX--;
				}
			}
			// Builds two rows of 16 clones. i 0 to 15 fill y 2 at x 31 to 46; at i 15 the row
			// moves to y 3 and x restarts at 31. Animation ids step down by 10 from 1329, so the
			// last clone, i 31, plays 1019.
			posX = 31;
			int posY = 2;
			int aniID = 1329;
			int count = 32;
			for(int i=0; i<count; i++)
			{
				GameObject go2 = Instantiate(this.playerTf.gameObject) as GameObject;
				Transform tf2 = go2.transform;
				tf2.parent = this.playerTf.parent;
				tf2.localPosition = new Vector3(posX, posY, 0f);
				tf2.localEulerAngles = Vector3.up*180f;
				tk2dSpriteAnimator ani = tf2.GetComponentInChildren<tk2dSpriteAnimator>();
				ani.Play(aniID.ToString()+csWords.ani);
				aniID -= 10;
				posX++;
				if(i == count/2 - 1)
				{
					posY++;
					posX = 31;
				}
			}
			// The camera follows the player during the 13-second walk to x 13.5; Case7_2 clears
			// the target afterwards.
			csFollowCamera cam3 = Camera.main.gameObject.AddComponent<csFollowCamera>();
			cam3.target = this.playerTf;
			LeanTween.moveLocalX(this.playerTf.gameObject, 13.5f, 13f);
			LeanTween.moveLocalX(this.queenTf.gameObject, 13.5f, 13f).setOnComplete(Case7_1);
			GameObject soundObj = this.gameObject;
			csSoundManager sound = soundObj.AddComponent<csSoundManager>();
			sound.channelCount = 1;
			sound.clips = new AudioClip[1];
			sound.clips[0] = Resources.Load("ending") as AudioClip;
			// AddComponent already ran Awake before channelCount and clips were set, so Awake is
			// called again to set up with the single looping clip.
			sound.Awake();
			sound.PlaySound(0, true, 1f);
			break;
		default:
			break;
		}
	}


	void Case7_1()
	{
		// Hands over from the tween callback, which takes a plain method, to the coroutine.
		StartCoroutine ("Case7_2");
	}
	
	/// <summary>
	/// Four one-second emotion beats. Then the camera is released, so it stays put while the pair
	/// step to x 13.2 and x 13.8 to meet.
	/// </summary>
	IEnumerator Case7_2()
	{
		boosEmo.gameObject.SetActive (true);
		boosEmo.SetSprite ("icon_cool");
		yield return new WaitForSeconds (1f);
		
		boosEmo.SetSprite ("icon_bigsmile");
		queenEmo.gameObject.SetActive (true);
		queenEmo.SetSprite ("icon_cry");
		yield return new WaitForSeconds (1f);
		
		boosEmo.SetSprite ("icon_lol");
		queenEmo.SetSprite ("icon_blush");
		yield return new WaitForSeconds (1f);
		
		boosEmo.SetSprite ("icon_wink");
		yield return new WaitForSeconds (1f);
		
		queenEmo.gameObject.SetActive (false);
		boosEmo.gameObject.SetActive (false);
		
		queenTf.localEulerAngles = new Vector3 (0f, 180f, 0f);
		csFollowCamera cam = Camera.main.GetComponent<csFollowCamera> ();
		cam.target = null;
		
		LeanTween.moveLocal (this.playerTf.gameObject, new Vector3 (13.2f, 2.5f, -1f), 1f);
		LeanTween.moveLocal (this.queenTf.gameObject, new Vector3 (13.8f, 2.5f, -1f), 1f).setOnComplete(Case7_3);
	}
	
	/// <summary>
	/// Shows kisses and a heart above the pair, then waits 5 seconds before the closing pan.
	/// </summary>
	void Case7_3()
	{
		queenEmo.gameObject.SetActive (true);
		playerEmo.gameObject.SetActive (true);
		queenEmo.SetSprite ("icon_kiss");
		playerEmo.SetSprite ("icon_kiss");
		GameObject heart = Instantiate(Resources.Load ("Prefabs/heart")) as GameObject;
		Transform heartTf = heart.transform;
		heartTf.parent = playerTf.parent;
		heartTf.localPosition = new Vector3(13.5f,4.5f,-1f);
		Invoke ("Case7_4", 5f);
	}
	
	/// <summary>
	/// Sends the object tagged Map to the right over 100 seconds while the camera moves to x 29 and
	/// then to x 45. End5 fires when the camera arrives, well before the map tween would finish.
	/// </summary>
	void Case7_4()
	{
		GameObject map = GameObject.FindWithTag("Map");
		LeanTween.moveLocalX(map, 100f, 100f);
		LeanTween.moveLocalX(Camera.main.gameObject, 29f, 1f).setOnComplete(Case7_5);
	}
	
	void Case7_5()
	{
		LeanTween.moveLocalX(Camera.main.gameObject, 45f, 2f).setOnComplete(End5);
	}
	
	/// <summary>
	/// Marks the ending as reached and goes to the setting scene, not to the load scene that End4
	/// uses.
	/// </summary>
	void End5()
	{
		csData.Inst.Set (csWords.ENDING, 1);
		Application.LoadLevel("setting");
	}
	
	/// <summary>
	/// Turns the queen's Body child upright over 2 seconds while she slides to x 0.5; Case6_2
	/// starts when the rotation finishes.
	/// </summary>
	void Case6_1()
	{
		playerAni.Stop();
		LeanTween.moveLocalX (this.queenTf.gameObject, 0.5f, 2f);
		Transform heartTf = queenTf.FindChild("Body");
		LeanTween.rotateZ (heartTf.gameObject, 0, 2f).setOnComplete (Case6_2);
		playerEmo.gameObject.SetActive (true);
		playerEmo.SetSprite ("icon_important");
	}
	
	/// <summary>
	/// Hides the queen and moves the boss onto her spot, so Case6_3 can swap the two.
	/// </summary>
	void Case6_2()
	{
		queenTf.gameObject.SetActive (false);
		bossTf.localPosition = new Vector3 (0.5f, 3f, 0f);
		StartCoroutine ("Case6_3");
	}
	
	/// <summary>
	/// Flickers between queen and boss for 1.6 seconds in total. Each pair of lines sets opposite
	/// states, so only one of them is visible at a time. It ends with the boss shown and the queen
	/// hidden before End4.
	/// </summary>
	IEnumerator Case6_3()
	{
		yield return new WaitForSeconds (0.1f);
		queenTf.gameObject.SetActive (true);
		bossTf.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		queenTf.gameObject.SetActive (false);
		bossTf.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		queenTf.gameObject.SetActive (true);
		bossTf.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.3f);
		queenTf.gameObject.SetActive (false);
		bossTf.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		queenTf.gameObject.SetActive (true);
		bossTf.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		queenTf.gameObject.SetActive (false);
		bossTf.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		queenTf.gameObject.SetActive (true);
		bossTf.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		queenTf.gameObject.SetActive (false);
		bossTf.gameObject.SetActive (true);
		playerEmo.SetSprite ("icon_angry");
		yield return new WaitForSeconds (0.1f);
		End4 (); 
	}
	
	/// <summary>
	/// Shows an angry emote; one second later Case5_2 plays the player's Animation and a quick
	/// 0.1-second lunge to x -0.5.
	/// </summary>
	void Case5_1()
	{
		playerEmo.gameObject.SetActive (true);
		playerEmo.SetSprite ("icon_angry");
		Invoke ("Case5_2", 1f);
	}
	
	void Case5_2()
	{
		playerEmo.gameObject.SetActive (false);
		Animation ani = playerTf.GetComponent<Animation>();
		ani.Play ();
		
		LeanTween.moveLocalX (this.playerTf.gameObject, -0.5f, 0.1f).setEase (LeanTweenType.easeInOutQuad);
		Invoke ("Case5_3_1", 0.3f);
	}
	
	/// <summary>
	/// Steps back to x -1. The coroutine then switches the boss between its two clips every 0.1
	/// seconds, ending on "3005_0", before the player is pushed to x -3 and End4 runs.
	/// </summary>
	void Case5_3_1()
	{
		LeanTween.moveLocalX (this.playerTf.gameObject, -1f, 0.1f).setEase (LeanTweenType.easeOutQuad);
		StartCoroutine ("Case5_3_2");
	}
	
	IEnumerator Case5_3_2()
	{
		bossAni.Play ("3005_0" + csWords.ani);
		yield return new WaitForSeconds (0.1f);
		bossAni.Play ("3005" + csWords.ani);
		playerEmo.SetSprite ("icon_important");
		yield return new WaitForSeconds (0.1f);
		bossAni.Play ("3005_0" + csWords.ani);
		yield return new WaitForSeconds (0.1f);
		bossAni.Play ("3005" + csWords.ani);
		yield return new WaitForSeconds (0.1f);
		bossAni.Play ("3005_0" + csWords.ani);
		LeanTween.moveLocalX (this.playerTf.gameObject, -3f, 1f).setOnComplete(End4);	
	}
	
	/// <summary>
	/// Shared by cases 1 to 4: both actors blush, and EnemyMove starts a second later.
	/// </summary>
	void End1()
	{
		playerEmo.gameObject.SetActive (true);
		queenEmo.gameObject.SetActive (true);
		playerEmo.SetSprite ("icon_blush");
		queenEmo.SetSprite ("icon_blush");
		Invoke ("EnemyMove", 1f);
	}
	
	/// <summary>
	/// Moves the boss next to the couple in half a second; case 3 adds a spring ease. For any other
	/// value nothing is started, and the chain stops here.
	/// </summary>
	void EnemyMove()
	{
		switch (csData.Inst.Special)
		{
		case 1:
			LeanTween.moveLocal (this.bossTf.gameObject, new Vector3 (1.25f, 2.5f, 0f), 0.5f).setOnComplete(End2);
			break;
		case 2:
			LeanTween.moveLocal (this.bossTf.gameObject, new Vector3 (1f, 2f, 0f), 0.5f).setOnComplete(End2);
			break;
		case 3:
			LeanTween.moveLocal (this.bossTf.gameObject, new Vector3 (1.3f, 2f, 0f), 0.5f).setOnComplete (End2).setEase (LeanTweenType.easeSpring);
			break;
		case 4:
			LeanTween.moveLocal (this.bossTf.gameObject, new Vector3 (1f, 2f, 0f), 0.5f).setOnComplete(End2);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Reparenting the queen to the boss makes her move with the boss tween in End3. All four cases
	/// do the same thing here.
	/// </summary>
	void End2()
	{
		switch (csData.Inst.Special)
		{
		case 1:
			playerEmo.SetSprite ("icon_important");
			queenEmo.SetSprite ("icon_important");
			queenTf.parent = bossTf;
			End3();
			break;
		case 2:
			playerEmo.SetSprite ("icon_important");
			queenEmo.SetSprite ("icon_important");
			queenTf.parent = bossTf;
			End3();
			break;
		case 3:
			playerEmo.SetSprite ("icon_important");
			queenEmo.SetSprite ("icon_important");
			queenTf.parent = bossTf;
			End3();
			break;
		case 4:
			playerEmo.SetSprite ("icon_important");
			queenEmo.SetSprite ("icon_important");
			queenTf.parent = bossTf;
			End3();
			break;
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// The boss carries the queen off, left to x -6 in cases 1, 2 and 4 and straight up to y 6 in
	/// case 3, and then End4 runs.
	/// </summary>
	void End3()
	{
		switch (csData.Inst.Special)
		{
		case 1:
			playerEmo.SetSprite ("icon_angry");
			LeanTween.moveLocal (this.bossTf.gameObject, new Vector3 (-6f, 6f, 0f), 1f).setOnComplete (End4);
			break;
		case 2:
			playerEmo.SetSprite ("icon_angry");
			LeanTween.moveLocal (this.bossTf.gameObject, new Vector3 (-6f, 2f, 0f), 0.5f).setOnComplete (End4);
			break;
		case 3:
			playerEmo.SetSprite ("icon_angry");
			LeanTween.moveLocal (this.bossTf.gameObject, new Vector3 (1.3f, 6f, 0f), 1f).setOnComplete (End4);
			break;
		case 4:
			playerEmo.SetSprite ("icon_angry");
			LeanTween.moveLocal (this.bossTf.gameObject, new Vector3 (-6f, 2f, 0f), 0.5f).setOnComplete (End4);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Stores the event that was seen under SPECIAL_EVENT and sets sceneName to "special" before
	/// loading the load scene.
	/// </summary>
	void End4()
	{
		csData.Inst.Set (csWords.SPECIAL_EVENT, csData.Inst.Special);
		csData.Inst.sceneName = "special";
		Application.LoadLevel("load");
	}
}
