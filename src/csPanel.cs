/*
 * On each enable, picks a random side for the block and shows class icons for up to two units
 * chosen at random from the first half of the grid. Icons 0–1 serve the left side and 2–3 the
 * right; the other side's pair is hidden, and playerScs keeps the chosen units.
 */
using UnityEngine;

public class csPanel : MonoBehaviour
{
	public enum BLOCKLOC
	{
		LEFT,
		RIGHT
	}

	public BLOCKLOC blockLoc;
	public Transform panelTf;
	public UISprite[] unitIcons = new UISprite[4];
	public BetterList<csUnit> playerScs = new BetterList<csUnit>();

	void Awake()
	{
		panelTf = transform;
	}

	void OnEnable()
	{
		//블락이 어디에 있는지
		playerScs.Clear();
		int rand = Random.Range(0, 2);
		blockLoc = (BLOCKLOC)rand;

		if(rand == 0){
			DrawUnit(0, 1);
		}else{
			DrawUnit(2, 3);
		}
	}

	void DrawUnit(int a, int b)
	{
		//패널에 그리기 // 01: 왼 // 23: 오
		BetterList<csUnit> ucList = new BetterList<csUnit>();
		// Unity's implicit check on csUnit skips empty or destroyed cells.
		for(int i=0 ; i<csGrid.Inst.GridUnits.Length * 0.5f ; i++){
			if(csGrid.Inst.GridUnits[i]){
				ucList.Add(csGrid.Inst.GridUnits[i]);
			}
		}

		// With no units found, the icons keep whatever state they already had.
		if(ucList.size == 0){
			return;
		}

		if(ucList.size > 1){
			GetPlayerBlocks(ucList);
			
			unitIcons[a].gameObject.SetActive(true);
			unitIcons[a].spriteName = csWords.clsStr + playerScs[0].classID;
			unitIcons[b].gameObject.SetActive(true);
			unitIcons[b].spriteName = csWords.clsStr + playerScs[1].classID;

			// a is 0 or 2, so this hides the pair on the other side.
			if(a < 1){
				unitIcons[a+2].gameObject.SetActive(false);
				unitIcons[b+2].gameObject.SetActive(false);
			}else{
				unitIcons[a-2].gameObject.SetActive(false);
				unitIcons[b-2].gameObject.SetActive(false);
			}
		}else{
			// With a single unit, the scanned list itself becomes playerScs and only one icon
			// shows.
			playerScs = ucList;

			unitIcons[a].gameObject.SetActive(true);
			unitIcons[a].spriteName = csWords.clsStr + playerScs[0].classID;
			unitIcons[b].gameObject.SetActive(false);
			
			if(a < 1){
				unitIcons[a+2].gameObject.SetActive(false);
				unitIcons[b+2].gameObject.SetActive(false);
			}else{
				unitIcons[a-2].gameObject.SetActive(false);
				unitIcons[b-2].gameObject.SetActive(false);
			}
		}
	}

	void GetPlayerBlocks(BetterList<csUnit> ucList)
	{
		// Picks two distinct units: choose an index, swap it to the end, then choose again from
		// the remaining slots. Example with three units: picking 1 gives [0,2,1], so the second
		// pick is 0 or 2.
		int[] array = new int[ucList.size];
		
		for(int i=0 ; i<array.Length ; i++){
			array[i] = i;
		}
		
		int rand = array[Random.Range(0, array.Length)];
		playerScs.Add(ucList[rand]);
		
		int temp = array[array.Length-1];
		array[array.Length-1] = array[rand];
		array[rand] = temp;
		
		rand = array[Random.Range(0, array.Length-1)];
		playerScs.Add(ucList[rand]);
	}
}
