/*
 * Scrolls the map and background to the left at separate speeds. Start finds both by the tags Map
 * and Background; MapMove is an endless coroutine another script must start after Start has run,
 * moving the map by speed and the background by backSpeed units per second.
 */
using UnityEngine;
using System.Collections;

public class csMapManager : MonoBehaviour {
    public float speed = 2f, backSpeed = 1f;
    private Transform mapTf;
    private Transform backTf;
    private static csMapManager inst;

    // 프로퍼티
    public Transform MapTf
    {
        get{ return mapTf; }
    }

    public static csMapManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csMapManager>();
            }
            return inst;
        }
    }

    void Start()
    {
        mapTf = GameObject.FindWithTag("Map").transform;
        backTf = GameObject.FindWithTag("Background").transform;
    }

    /// <summary>
    /// Yields first, so the first movement happens on the frame after the coroutine starts; it
    /// never ends on its own and must be stopped by its owner.
    /// </summary>
    public IEnumerator MapMove()
    {
        do
        {
            yield return null;
            if( mapTf != null )
            {
                mapTf.Translate( Vector3.left * Time.deltaTime * speed );
            }
            if( backTf != null )
            {
                backTf.Translate( Vector3.left * Time.deltaTime * backSpeed );
            }
        } while( true );
    }
}
