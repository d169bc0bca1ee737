using UnityEngine;

/// <summary>
/// The sample battle's grid: 12 cells of csSampleUnit, 0..5 the players and 6..11 the enemies.
/// </summary>
public class csSampleGrid : MonoBehaviour
{
    [SerializeField]
    csSampleUnit[] gridUnits = new csSampleUnit[12];

    static csSampleGrid inst;

    public csSampleUnit[] GridUnits { get { return gridUnits; } }

    public static csSampleGrid Inst
    {
        get
        {
            if (inst == null) inst = FindObjectOfType<csSampleGrid>();
            return inst;
        }
    }
}
