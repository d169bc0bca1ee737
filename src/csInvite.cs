/*
 * Plays a scripted scene in which the player character meets the character picked by
 * csData.Inst.Special, then saves that character into a free roster slot and loads the "setting"
 * scene. Awake chooses both animations and layers a map scene under this one. Start begins a chain
 * of callbacks: each step starts the next through a LeanTween completion or a one-second Invoke,
 * in the order End1, PlayerMove, End2, End3, End4, End5. Every step reads and writes shared state
 * through csData.Inst.
 */
using UnityEngine;

public class csInvite : MonoBehaviour {
    [SerializeField] tk2dSpriteAnimator playerAni, queenAni;
    [SerializeField] tk2dSprite playerEmo, queenEmo;
    [SerializeField] Transform playerTf, queenTf;

	void Awake ()
    {
        // Checks location slots 0 to 5 and uses only the first one holding a positive id; that
        // id's stored class names the player animation, so class 3 plays "3" + csWords.ani.
        for (int i = 0; i < 6; i++)
        {
            int id = csData.Inst.GetInt(csWords.LOCATION + i);
            if (id > 0)
            {
                int cls = csData.Inst.GetInt(csWords.CLASS + id);
                playerAni.Play(cls + csWords.ani);
                break;
            }
        }

        // Special picks the invited character's animation and an additively loaded map, for
        // example 1 plays "-5" and loads map0; the negative ids match the CLASS values End4 saves.
        // Values other than the listed cases play nothing and load no map.
        switch (csData.Inst.Special)
        {
            case 1:
                queenAni.Play("-5" + csWords.ani);
                Application.LoadLevelAdditive("map0");
                break;
            case 2:
                queenAni.Play("-6" + csWords.ani);
                Application.LoadLevelAdditive("map3");
                break;
            case 3:
                queenAni.Play("-7" + csWords.ani);
                Application.LoadLevelAdditive("map4");
                break;
            case 4:
                queenAni.Play("-8" + csWords.ani);
                Application.LoadLevelAdditive("map1");
                break;
            case 6:
                queenAni.Play("-2" + csWords.ani);
                Application.LoadLevelAdditive("map1");
                break;
        }
	}
	
	void Start ()
    {
        // Freezes the animation started in Awake, then places the player at x -6 and the other
        // character at x 1.
        queenAni.Stop();
        playerTf.localPosition = new Vector3(-6, 2, 0);
        queenTf.localPosition = new Vector3(1, 2, 0);
        // Slides the player 4 units right over 1.5 seconds; its completion callback starts the
        // timed chain.
        LeanTween.moveLocalX(playerTf.gameObject, -2, 1.5f).setOnComplete(End1);
	}

    void End1()
    {
        playerEmo.gameObject.SetActive(true);
        playerEmo.SetSprite("icon_important");
        // Invoke finds methods by name string, so renaming PlayerMove or End3 to End5 also means
        // changing these strings.
        Invoke("PlayerMove", 1);
    }

    void PlayerMove()
    {
        // Covers the last 2 units to x 0 in half a second, stopping one unit left of the other
        // character.
        LeanTween.moveLocalX(playerTf.gameObject, 0, 0.5f).setOnComplete(End2);
    }

    void End2()
    {
        playerEmo.SetSprite("icon_surprised");
        Invoke("End3", 1);

    }
    void End3()
    {
        // Spawns the prefab loaded from the Resources path Skill/skl_33 half a unit to the right
        // of the other character.
        GameObject obj = Instantiate(Resources.Load("Skill/skl_33")) as GameObject;
        Transform tf = obj.transform;
        tf.position = queenTf.position + Vector3.right * 0.5f;
        playerEmo.gameObject.SetActive(false);
        Invoke("End4", 1);
    }
    void End4()
    {
        // A 180 degree turn about Y mirrors the other character horizontally.
        queenTf.localEulerAngles = Vector3.up * 180;
        playerEmo.gameObject.SetActive(true);
        queenEmo.gameObject.SetActive(true);
        playerEmo.SetSprite("icon_bigsmile");
        queenEmo.SetSprite("icon_bigsmile");
        // Stores the current Special value under SPECIAL_INVITE before End5 resets Special to 0.
        csData.Inst.Set(csWords.SPECIAL_INVITE, csData.Inst.Special);

        // Invoke fires no sooner than a later frame, so the save writes below finish before End5
        // runs.
        Invoke("End5", 1);
        // Raises the count in the saved data and in the cached MaxChar, so the scan below reaches
        // the new slot; with a count of 3 it becomes 4 and slots 1 to 4 are checked.
        int maxChar = csData.Inst.GetInt(csWords.MAX_CHAR);
        csData.Inst.Set(csWords.MAX_CHAR, maxChar + 1);
        csData.Inst.MaxChar = maxChar + 1;
        int index = 0;
        // The first slot whose TRUE_ID is 0 becomes the new character's slot; if every slot is
        // taken, index stays 0.
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 0)
            {
                index = i;
                break;
            }
        }
        // Clears both accessories so nothing left in a reused slot carries over; each case below
        // then sets exactly one of them.
        csData.Inst.Delete(csWords.RING + index);
        csData.Inst.Delete(csWords.NECKLACE + index);
        // Every case saves the same set of keys. Only the class, weapon sprite and accessory
        // change, and ATK/DEF rise per case: 20/6, 30/9, 40/12, 50/15, 60/18.
        switch (csData.Inst.Special)
        {
            case 1:
                csData.Inst.Set(csWords.CLASS + index, -5);
                csData.Inst.Set(csWords.HP + index, 55f);
                csData.Inst.Set(csWords.ATK + index, 20f);
                csData.Inst.Set(csWords.DEF + index, 6f);
                csData.Inst.Set(csWords.LCK + index, 10f);
                csData.Inst.Set(csWords.WEAPON_SPRITE + index, 1);
                csData.Inst.Set(csWords.NECKLACE + index, 112);

                // TRUE_ID 1 marks the slot as taken, so the next scan for a free slot passes over
                // it.
                csData.Inst.Set(csWords.TRUE_ID + index, 1);
                csData.Inst.Set(csWords.LEVEL + index, 1);
                csData.Inst.Set(csWords.CHARA_STAR + index, 0);

                csData.Inst.Set(csWords.WEAPON_LEVEL + index, 1);
                csData.Inst.Set(csWords.WEAPON_ATK + index, 5f);
                csData.Inst.Set(csWords.WEAPON_DEF + index, 1f);

                csData.Inst.Delete(csWords.TRAIT + index);
                csData.Inst.Delete(csWords.WEAPON_TRAIT + index);
                break;
            case 2:
                csData.Inst.Set(csWords.CLASS + index, -6);
                csData.Inst.Set(csWords.HP + index, 55f);
                csData.Inst.Set(csWords.ATK + index, 30f);
                csData.Inst.Set(csWords.DEF + index, 9f);
                csData.Inst.Set(csWords.LCK + index, 10f);
                csData.Inst.Set(csWords.WEAPON_SPRITE + index, 6);
                csData.Inst.Set(csWords.RING + index, 74);

                csData.Inst.Set(csWords.TRUE_ID + index, 1);
                csData.Inst.Set(csWords.LEVEL + index, 1);
                csData.Inst.Set(csWords.CHARA_STAR + index, 0);

                csData.Inst.Set(csWords.WEAPON_LEVEL + index, 1);
                csData.Inst.Set(csWords.WEAPON_ATK + index, 5f);
                csData.Inst.Set(csWords.WEAPON_DEF + index, 1f);

                csData.Inst.Delete(csWords.TRAIT + index);
                csData.Inst.Delete(csWords.WEAPON_TRAIT + index);
                break;
            case 3:
                csData.Inst.Set(csWords.CLASS + index, -7);
                csData.Inst.Set(csWords.HP + index, 55f);
                csData.Inst.Set(csWords.ATK + index, 40f);
                csData.Inst.Set(csWords.DEF + index, 12f);
                csData.Inst.Set(csWords.LCK + index, 10f);
                csData.Inst.Set(csWords.WEAPON_SPRITE + index, 7);
                csData.Inst.Set(csWords.NECKLACE + index, 113);

                csData.Inst.Set(csWords.TRUE_ID + index, 1);
                csData.Inst.Set(csWords.LEVEL + index, 1);
                csData.Inst.Set(csWords.CHARA_STAR + index, 0);

                csData.Inst.Set(csWords.WEAPON_LEVEL + index, 1);
                csData.Inst.Set(csWords.WEAPON_ATK + index, 5f);
                csData.Inst.Set(csWords.WEAPON_DEF + index, 1f);

                csData.Inst.Delete(csWords.TRAIT + index);
                csData.Inst.Delete(csWords.WEAPON_TRAIT + index);
                break;
            case 4:
                csData.Inst.Set(csWords.CLASS + index, -8);
                csData.Inst.Set(csWords.HP + index, 55f);
                csData.Inst.Set(csWords.ATK + index, 50f);
                csData.Inst.Set(csWords.DEF + index, 15f);
                csData.Inst.Set(csWords.LCK + index, 10f);
                csData.Inst.Set(csWords.WEAPON_SPRITE + index, 5);
                csData.Inst.Set(csWords.NECKLACE + index, 110);

                csData.Inst.Set(csWords.TRUE_ID + index, 1);
                csData.Inst.Set(csWords.LEVEL + index, 1);
                csData.Inst.Set(csWords.CHARA_STAR + index, 0);

                csData.Inst.Set(csWords.WEAPON_LEVEL + index, 1);
                csData.Inst.Set(csWords.WEAPON_ATK + index, 5f);
                csData.Inst.Set(csWords.WEAPON_DEF + index, 1f);

                csData.Inst.Delete(csWords.TRAIT + index);
                csData.Inst.Delete(csWords.WEAPON_TRAIT + index);
                break;
            case 6:
                csData.Inst.Set(csWords.CLASS + index, -2);
                csData.Inst.Set(csWords.HP + index, 55f);
                csData.Inst.Set(csWords.ATK + index, 60f);
                csData.Inst.Set(csWords.DEF + index, 18f);
                csData.Inst.Set(csWords.LCK + index, 10f);
                csData.Inst.Set(csWords.WEAPON_SPRITE + index, 8);
                csData.Inst.Set(csWords.NECKLACE + index, 109);

                csData.Inst.Set(csWords.TRUE_ID + index, 1);
                csData.Inst.Set(csWords.LEVEL + index, 1);
                csData.Inst.Set(csWords.CHARA_STAR + index, 0);

                csData.Inst.Set(csWords.WEAPON_LEVEL + index, 1);
                csData.Inst.Set(csWords.WEAPON_ATK + index, 5f);
                csData.Inst.Set(csWords.WEAPON_DEF + index, 1f);

                csData.Inst.Delete(csWords.TRAIT + index);
                csData.Inst.Delete(csWords.WEAPON_TRAIT + index);
                break;
        }
    }

    void End5()
    {
        // Resetting Special keeps later scenes from treating the invite as pending; LoadLevel then
        // replaces all loaded scenes, the additive map included.
        csData.Inst.Special = 0;
        Application.LoadLevel("setting");
    }
}
