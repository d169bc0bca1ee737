/*
 * Plays a short chapter cutscene. Awake chooses the animations and additively loads a map scene,
 * and Start walks the player and queen toward each other. The completion callback of each tween
 * starts the next step: End1, then EnemyMove after a second, then End2, End3 and End4. End4
 * records the chapter as seen and loads the battle through "load".
 */
using UnityEngine;

public class csEvent : MonoBehaviour
{
    [SerializeField]
    tk2dSpriteAnimator playerAni;

    [SerializeField]
    tk2dSpriteAnimator queenAni;

    [SerializeField]
    tk2dSpriteAnimator enemy1Ani;

    [SerializeField]
    tk2dSpriteAnimator enemy2Ani;

    [SerializeField]
    tk2dSprite playerEmo;

    [SerializeField]
    tk2dSprite queenEmo;

    [SerializeField]
    Transform playerTf;

    [SerializeField]
    Transform queenTf;

    [SerializeField]
    Transform e1Tf;

    [SerializeField]
    Transform e2Tf;

    void Awake()
    {
        // The player uses the class of the first filled slot; if no slot is filled, the player
        // animation is left unchanged.
        for (var i = 0; i < 6; ++i)
        {
            var trID = csData.Inst.GetInt(csWords.LOCATION + i);
            if (trID > 0)
            {
                var cls = csData.Inst.GetInt(csWords.CLASS + trID);
                playerAni.Play(cls + csWords.ani);
                break;
            }
        }

        // Enemy clip numbers derive from the chapter; chapter 2 gives 1023 and 1029, followed by
        // the ani suffix.
        enemy1Ani.Play((1000 + csData.Inst.Chapter * 10 + 3) + csWords.ani);
        enemy2Ani.Play((1000 + csData.Inst.Chapter * 10 + 9) + csWords.ani);

        // Chapters below 18 use Chapter % 3 (chapter 5 loads "map2"), chapters 18 to 26 use % 4,
        // and later chapters use % 5.
        if (csData.Inst.Chapter < 18) Application.LoadLevelAdditive("map" + csData.Inst.Chapter % 3);
        else if (csData.Inst.Chapter < 27) Application.LoadLevelAdditive("map" + csData.Inst.Chapter % 4);
        else Application.LoadLevelAdditive("map" + csData.Inst.Chapter % 5);
    }

    void Start()
    {
        // Enemies wait off to the right at x 12 until EnemyMove walks them in.
        playerTf.localPosition = new Vector3(-6f, 2f, 0f);
        queenTf.localPosition = new Vector3(6f, 2f, 0f);
        e1Tf.localPosition = new Vector3(12f, 2f, 0f);
        e2Tf.localPosition = new Vector3(12f, 2f, 0f);

        LeanTween.moveLocalX(playerTf.gameObject, -1f, 1.5f);
        LeanTween.moveLocalX(queenTf.gameObject, 1f, 1.5f).setOnComplete(End1);
    }

    void End1()
    {
        playerEmo.gameObject.SetActive(true);
        queenEmo.gameObject.SetActive(true);

        playerEmo.SetSprite("icon_blush");
        queenEmo.SetSprite("icon_blush");

        Invoke("EnemyMove", 1f);
    }

    void EnemyMove()
    {
        LeanTween.moveLocalX(e1Tf.gameObject, 0f, 3f);
        LeanTween.moveLocalX(e2Tf.gameObject, 2f, 3f).setOnComplete(End2);
    }

    void End2()
    {
        playerEmo.SetSprite("icon_important");
        queenEmo.SetSprite("icon_important");

        LeanTween.rotateY(queenTf.gameObject, 0f, 0.5f);
        LeanTween.rotateY(e1Tf.gameObject, 0f, 0.5f);
        LeanTween.rotateY(e2Tf.gameObject, 0f, 0.5f).setOnComplete(End3);

    }

    void End3()
    {
        playerEmo.SetSprite("icon_angry");
        LeanTween.moveLocalX(queenTf.gameObject, 8, 1.5f);
        LeanTween.moveLocalX(e1Tf.gameObject, 8, 1.5f);
        LeanTween.moveLocalX(e2Tf.gameObject, 8, 1.5f).setOnComplete(End4);
    }

    void End4()
    {
        // Setting EVENT to Chapter + 1 makes csDeployBoxManager's EVENT == Chapter check fail for
        // this chapter afterwards.
        csData.Inst.Set(csWords.EVENT, csData.Inst.Chapter + 1);
        csData.Inst.sceneName = "battle";
        Application.LoadLevel("load");
    }
}
