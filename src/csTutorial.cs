/*
 * Runs a scripted first-play tutorial on top of the lobby, mercenary and deploy managers. Start
 * writes a fixed starting mercenary into slot 1 of csData, then pages through dialogue on mouse-up
 * clicks. Each public method then hides the current tutorWindows entry, does its lobby action and
 * shows the next entry. The order is MercBtn, Select, LevelUp five times, Evolve, Transform,
 * Transform2, WaitForEscape, Chapter, Stage, Stage2, FingerSet, DeploySelect, DeployChara and
 * StartBtn. Select stores the template that GemTransformed later edits through csMercManager's
 * cache.
 */
using UnityEngine;
using System.Collections;

public class csTutorial : MonoBehaviour 
{
	/// <summary>
	/// Counts LevelUp calls. Only the fifth and later calls pass the check that opens the evolution
	/// dialogue.
	/// </summary>
	private int lvNum;

	/// <summary>
	/// Indexed by tutorial step rather than in order. Indices up to 15 are used, so the array needs
	/// at least 16 entries.
	/// </summary>
	[SerializeField] private GameObject[] tutorWindows;
	[SerializeField] private Transform finger8;
	[SerializeField] private Transform button8;
	[SerializeField] private UILabel[] tutorLbls;
	[SerializeField] private UISprite develSprite;

	private IEnumerator Start()
	{
        tutorWindows[11].SetActive(true);

		// Seeds slot 1 with base stats HP 55, ATK 10, DEF 3 and LCK 5. GemTransformed rebuilds
		// from these same four numbers, so change both places together.
		int id = 1;
		csData.Inst.Set(csWords.LOCATION+5, id);
		csData.Inst.Set(csWords.TRUE_ID+id, 1);
		csData.Inst.Set(csWords.CLASS+id, 0);
		csData.Inst.Set(csWords.LEVEL+id, 1);
		csData.Inst.Set(csWords.HP+id, 55f);
		csData.Inst.Set(csWords.ATK+id, 10f);
		csData.Inst.Set(csWords.DEF+id, 3f);
		csData.Inst.Set(csWords.LCK+id, 5f);
		csData.Inst.Set(csWords.WEAPON_SPRITE+id, 1);
		csData.Inst.Set(csWords.WEAPON_LEVEL+id, 1);
		csData.Inst.Set(csWords.WEAPON_ATK+id, 5f);
		csData.Inst.Set(csWords.WEAPON_DEF+id, 1f);
		csData.Inst.Set(csWords.LOCATION+4, 0);

		tutorLbls[0].text = " 왕국을 수호하느라 바쁜 와중에도 짐의 호출에 대답해주어 고맙네.\r\n  다름이 아니라 이번에 내 딸이 몬스터에게 납치당해서 자네 용사단의 도움이 절실히 필요하네.";
		// Polls once per frame until a left-click or tap is released. Each later page uses the
		// same loop to advance the dialogue.
		while(true)
		{
			if(Input.GetMouseButtonUp(0)) break;
			yield return null;
		}
		tutorLbls[0].text = " 만약 자네가 공주를 구해준다면 왕의 자리를 약속하지\r\n  아! 물론 이번 사건과 같이 사라진 왕가의 보석들을 찾아서 왕의 자격을 증명할 수도 있네";
		// The half-second pause comes before each later wait loop. A release in that window is
		// ignored, so fast repeated taps cannot skip pages.
		yield return new WaitForSeconds(0.5f);		
		while(true)
		{
			if(Input.GetMouseButtonUp(0)) break;
			yield return null;
		}
		
		tutorLbls[0].text = " 그럼 자네 용사들 좀 볼까";
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			if(Input.GetMouseButtonUp(0)) break;
			yield return null;
		}
		tutorWindows[11].SetActive(false);
		tutorWindows[0].SetActive(true);
	}

	// 메롹버튼
	public void MercBtn()
	{	
		csLobbyManager.Inst.MercBox.SetActive(true);		
		int count = 0;
		// Counts hired slots, 1 through MaxChar inclusive, as those whose TRUE_ID is 1. The hire
		// price is 500 per hired unit, so with only slot 1 hired the label reads 500.
		for(int i=1; i<=csData.Inst.MaxChar; i++)
		{
			if(csData.Inst.GetInt(csWords.TRUE_ID+i)==1)
			count++;
		}
		switch(Linguist.instance.currentLanguage)
		{
		case LanguageUID.KOREAN:
			csLobbyManager.Inst.addUnitGoldLbl.text = count>=csData.Inst.MaxChar ? "MAX" : "고용 [ffff00]"+(count*500).ToString("0")+"[-]";
			break;
		case LanguageUID.ENGLISH:
			csLobbyManager.Inst.addUnitGoldLbl.text = count>=csData.Inst.MaxChar ? "MAX" : "hire [ffff00]"+(count*500).ToString("0")+"[-]";
			break;
		}
		csMercManager.Inst.ArrangeCharaInMrcBox();
		
		tutorWindows[0].SetActive(false);
		tutorLbls[1].text = " 가능성이 충만한 용사들이 보이는 구만 허허... \r\n 첫번째 용사를 터치해보게나";
		tutorWindows[1].SetActive(true);
	}
	public void Select()
	{		
		csMercTemplate[] csmt = FindObjectsOfType<csMercTemplate>();										
		// Takes the fourth template found, so at least four csMercTemplate objects must exist at
		// this point.
		csMercTemplate tmplt = csmt[3];

		Debug.Log(System.Reflection.MethodBase.GetCurrentMethod()+" : " + tmplt.GetID());
		
		// MercManager에 전달할 캐쉬 세팅
		csMercManager.Inst.SetCashe(tmplt);
		
		csMercManager.Inst.CharaInfoBox.SetActive(true);
		
		csMercManager.Inst.SetLevel(tmplt.GetLevel());
		csMercManager.Inst.SetClass(tmplt.GetClass());
		csMercManager.Inst.SetStar(tmplt.GetStar());			
		csMercManager.Inst.SetWeaponSprite(tmplt.GetWeaponSprite());
		csMercManager.Inst.SetWeaponLevel(tmplt.GetWeaponLevel());
		csMercManager.Inst.SetWeaponStar(tmplt.GetWeaponStar());
		
		// Stats are read back from the cached template set just above, which gives the six display
		// values.
		float[] stats = csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats();
		csMercManager.Inst.SetStat(stats[0], stats[1], stats[2], stats[3], stats[4], stats[5]);
		
		csMercManager.Inst.SetUnitCost(tmplt.GetLevel());
		csMercManager.Inst.SetWeaponCost(tmplt.GetWeaponLevel());
		
		tutorWindows[1].SetActive(false);
		tutorLbls[2].text = " 짐이 골드를 하사했으니 레벨업을 시켜보게나. 레벨업 할 때마다 체력, 공격력, 방어력이 무작위로 올라가네. \r\n 퍼펙트로 성장한다면 최고의 용사가 될 것일세";
		tutorWindows[2].SetActive(true);

		// Gold is overwritten rather than added to, so the tutorial always starts level-ups from
		// exactly 460.
		csData.Inst.Gold = 460;
		csLobbyManager.Inst.GoldUpdate();
	}
	public void LevelUp()
	{
		csMercManager.Inst.Promote();
		lvNum++;
		tutorWindows[12].SetActive(false);
		// lvNum is incremented before the check, so the fifth call, where lvNum becomes 5, starts
		// the evolution dialogue.
		if(lvNum>4)
		{
			tutorWindows[2].SetActive(false);
			tutorLbls[3].text = " 오! 마침내 용사가 진화할 단계에 도달했군. \r\n 진화하기 위해서는 [ffff00]룬[-]과 [ffff00]골드[-]가 모두 있어야 하네";
			tutorWindows[13].SetActive(true);		
			// Coroutines here are started by name string, so renaming Evolve, Transform2,
			// WaitForEscape, SetTutor or FingerSet breaks the flow without a compile error.
			StartCoroutine("Evolve");
		}

		csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
	}
	private IEnumerator Evolve()
	{
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			if(Input.GetMouseButtonUp(0)) break;
			yield return null;
		}
		tutorLbls[3].text = "하지만 [ff0000]붉은 보석[-]만 있다면 쉽게 진화할 수 있지. 결과도 항상 퍼펙트를 보장하네. \r\n 하나 더 새로운 [00BFFF]진화[-]를 발견할 했을 때, 새로운 [00BFFF]스킬[-]도 배울 수 있다네";
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			if(Input.GetMouseButtonUp(0)) break;
			yield return null;
		}
		// Grants 10 gems on top of the current balance and shows the award, ahead of the evolve
		// step.
		csLobbyManager.Inst.GemUpdate(csData.Inst.Gem+10);
		csLobbyManager.Inst.DisplayAward(10);
		tutorLbls[3].text = " 스킬은 [ffff00]방어력 무시[-]라는 점 잊지 말게나. \r\n 짐이 소중히 여기는 나만의 [ff0000]붉은 보석[-]을 하사할테니 진화시켜보게나. 하나도 아깝지 않네...";
		yield return new WaitForSeconds(0.5f);		
		while(true)
		{
			if(Input.GetMouseButtonUp(0)) break;
			yield return null;
		}
		tutorWindows[13].SetActive(false);
		
		tutorWindows[3].SetActive(true);
	}
	public void Transform()
	{
		// The king's red gem pays for this promotion, so it runs here rather than through the gem
		// balance; GemTransformed also moves on to the next window.
		GemTransformed();
		csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
	}
	private IEnumerator Transform2()
	{
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			if(Input.GetMouseButtonUp(0)) break;
			yield return null;
		}

		// Swaps the speaker portrait after the developer's note from GemTransformed has been
		// clicked past.
		develSprite.spriteName = "oldking";
		tutorLbls[4].text = " 여기가 어느 안전이라고 감히 건방지게. 각설하고 훌륭한 진화였네. \r\n [ffff00]뒤로가기 버튼[-]을 눌러서 뒤로 가보세";
		tutorWindows[4].SetActive(true);

		StartCoroutine("WaitForEscape");
	}
	
	private IEnumerator WaitForEscape()
	{
		while(true)
		{
			// Unity reports the Android back button as the Escape key. This loop closes the info
			// and merc boxes and then ends the coroutine.
			if(Input.GetKeyDown("escape"))
			{
				csMercManager.Inst.CharaInfoBox.SetActive(false);
				csLobbyManager.Inst.MercBox.SetActive(false);
				
				tutorWindows[4].SetActive(false);
				tutorWindows[14].SetActive(false);
				
				
				tutorLbls[5].text = " 이제 공주를 구출하러 갈 시간이네.";
				tutorWindows[5].SetActive(true);
				
				yield break;
			}
			
			yield return null;
		}
	}
	public void Chapter()
	{
		csLobbyManager.Inst.ChapterBox.SetActive(true);
		
		tutorWindows[5].SetActive(false);
		tutorWindows[6].SetActive(true);
		
		csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
	}
	private IEnumerator SetTutor()
	{
		// Yielding a plain value waits one frame, so the TUTORIAL state is set after the work done
		// this frame by SelectStage.
		yield return 1;
		csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TUTORIAL;
	}
	public void Stage()
	{	
		// A new GameObject named "0" is created only to be passed to SelectStage.
		GameObject gObj = new GameObject("0");
		
		csLobbyManager.Inst.SelectStage(gObj);
		
		tutorWindows[6].SetActive(false);
		tutorWindows[7].SetActive(true);
		
		StartCoroutine("SetTutor");	
	}
	public void Stage2()
	{
		csData.Inst.Stage = 0;
		
		csLobbyManager.Inst.StageBox.gameObject.SetActive(false);
		csLobbyManager.Inst.ChapterBox.SetActive(false);
		csLobbyManager.Inst.Ready();
		
		StartCoroutine("FingerSet");
		tutorLbls[6].text = " 이미 출발을 준비하고 있는 용사가 있군. 용감하군 \r\n 한 명 더 준비시켜보게나 ";
		tutorWindows[15].SetActive(true);						
	}
	private IEnumerator FingerSet()
	{
		// Waits one frame after Ready before searching for deploy templates. Index 2 requires at
		// least three of them.
		yield return 1;
		
		csDeployTemplate[] csdts = FindObjectsOfType<csDeployTemplate>();
		
		finger8.localPosition = csdts[2].TmpltTf.localPosition;
		// The button marker sits 60 local units above the highlighted template, and the finger
		// sits directly on it.
		button8.localPosition = csdts[2].TmpltTf.localPosition + new Vector3(0, 60f, 0);
		
		tutorWindows[7].SetActive(false);
		tutorWindows[8].SetActive(true);
	}
	public void DeploySelect()
	{
		csDeployBoxManager.Inst.HighlightBox.SetActive(true);
		
		tutorWindows[8].SetActive(false);
		tutorLbls[6].text = " 전투를 하기 위해서는 [ffff00]최소 2명[-]이상이 있어야 하네. \r\n 그리고 [ffff00]최대 6명[-]까지 참가할 수 있지";
		tutorWindows[9].SetActive(true);
	}
	public void DeployChara()
	{
		csDeployTemplate[] csdts = FindObjectsOfType<csDeployTemplate>();
		csDeployTemplate csdt = csdts[2];
		
		// Writes slot 4 of the deploy box directly instead of going through a deploy call.
		csDeployBoxManager.Inst.Locs[4] = 2;
		csDeployBoxManager.Inst.IconSprites[4].spriteName = "ch_0";
		csdt.highlightGo.SetActive(true);
		
		csDeployBoxManager.Inst.HighlightBox.SetActive(false);
		
		tutorWindows[9].SetActive(false);
		tutorLbls[6].text = " 6명이 참가해도 한 번에 공격을 할 수 있는 용사는 두명 뿐이네. \r\n 하지만 방어적인 측면을 고려하면 용사가 많을 수록 타격이 분산되니까 이득일 수도 있네";
		tutorWindows[10].SetActive(true);
	}
	public void StartBtn()
	{
		csDeployBoxManager.Inst.StartBtn();
	}
	public void GemTransformed()
	{			
		csLobbyManager.Inst.GemUpdate(csData.Inst.Gem);		
		
		// The integer Random.Range excludes its maximum, so the new class is 10 or 11. That class
		// is marked discovered, its skill is unlocked and it is written to slot 1.
		int rnd = Random.Range(10, 12);
		csData.Inst.Set(csWords.CLASS_DISCV + rnd, 1);
		csData.Inst.DiscoverSkill(rnd);
		csData.Inst.Set(csWords.CLASS+1, rnd);	
		
		csMercManager.Inst.SetClass(rnd);					
		csMercManager.Inst.CasheMrcTmplt.SetClass(rnd);					
		csMercManager.Inst.SetStar(1);
		csMercManager.Inst.CasheMrcTmplt.SetStar(1);
		csMercManager.Inst.SetLevel(1);
		csMercManager.Inst.CasheMrcTmplt.SetLevel(1);
		csData.Inst.Set(csWords.LEVEL+1, 1);
		
		// Gives a trait from 1 to 35. Traits are stored as a '/'-joined string, so an empty value
		// with a roll of 17 becomes "17", and "3" becomes "3/17".
		int randomTrait = UnityEngine.Random.Range(1, 36);				
		string str = csData.Inst.GetString(csWords.TRAIT+1);
		str = (str==string.Empty) ? randomTrait.ToString() : str+"/"+randomTrait.ToString();
		csData.Inst.Set(csWords.TRAIT+1, str);				
		string[] traitArray = str.Split('/');				
		traitArray = csData.Inst.GetTraitString(traitArray);
		
		csMercManager.Inst.SetTraitString(traitArray);			
		csMercManager.Inst.SetResultLabel(0, Color.yellow, "perfect");
		csMercManager.Inst.SetResultLabel(1, Color.yellow, "perfect");
		csMercManager.Inst.SetResultLabel(2, Color.yellow, "perfect");
		csMercManager.Inst.SetResultLabel(3, Color.yellow, "perfect");			
		
		// Scales the seeded base stats. 55, 10 and 3 become 52.25, 9.5 and 2.85, and luck goes
		// from 5 to 10. These values are saved and also pushed into the cached template.
		float[] trueStats = new float[]{55f, 10f, 3f, 5f};
		
		trueStats[0] *= 0.95f;
		trueStats[1] *= 0.95f;
		trueStats[2] *= 0.95f;
		trueStats[3] += 5;
		
		csData.Inst.Set(csWords.HP+1, trueStats[0]);
		csData.Inst.Set(csWords.ATK+1, trueStats[1]);
		csData.Inst.Set(csWords.DEF+1, trueStats[2]);
		csData.Inst.Set(csWords.LCK+1, trueStats[3]);
		csData.Inst.Set(csWords.CHARA_STAR+1, 1);
		
		csMercManager.Inst.CasheMrcTmplt.SetTraits();
		csMercManager.Inst.CasheMrcTmplt.SetCharaStat(trueStats[0], trueStats[1], trueStats[2], trueStats[3]);
		csMercManager.Inst.CasheMrcTmplt.SetDisplay();
		
		trueStats = csMercManager.Inst.CasheMrcTmplt.GetDisplayedStats();
		csMercManager.Inst.SetStat(trueStats[0], trueStats[1], trueStats[2], trueStats[3], trueStats[4], trueStats[5]);
		
		csMercManager.Inst.TransformerBox.Box.SetActive(false);
		
		csMercManager.Inst.SetUnitCost(90);
		// Switches to MERC_VIEW and reports it as a view. Transform then sets the state back to
		// TUTORIAL after this method returns.
		csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(csLobbyManager.Inst.uiState.ToString());
		
		csMercManager.Inst.StartCoroutine("ResultLblStoper");
		
		tutorWindows[3].SetActive(false);
		
		tutorLbls[4].text = " 이 게임에서는 창을 끄고 싶으면 폰의 [ffff00]뒤로가기 버튼[-]을 눌러야 합니다.\r\n -개발자-";
		tutorWindows[14].SetActive(true);
		
		StartCoroutine("Transform2");
	}
}
