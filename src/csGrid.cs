/*
 * Holds gridWidth * gridHeight unit slots, 18 by default, and a matching array of fixed world
 * positions built in Awake.
 */
using UnityEngine;

public class csGrid : MonoBehaviour
{
    [SerializeField]
    csUnit[] gridUnits;

    [SerializeField]
    Vector3[] gridVecs;

    public int gridWidth = 3;
    public int gridHeight = 6;

    static csGrid inst;

    public csUnit[] GridUnits { get { return gridUnits; } }
    public Vector3[] GridVecs { get { return gridVecs; } }

    public static csGrid Inst
    {
        get
        {
            if (inst == null) inst = FindObjectOfType<csGrid>();
            return inst;
        }
    }

    void Awake()
    {
        // Replaces both arrays at Awake, discarding any serialized contents.
        gridUnits = new csUnit[gridWidth * gridHeight];
        gridVecs = new Vector3[gridUnits.Length];

        var gridX = 3f;
        var gridY = 8f;

        // Cell 0 is at (3, 8) and cell 1 at (3, 9.25); the next step to 10.5 passes 10, so cell 2
        // starts x 4 at y 8, giving two cells per x value.
        for (var i = 0; i < gridVecs.Length; i++)
        {
            gridVecs[i] = new Vector3(gridX, gridY, -0.1f);
            gridY += 1.25f;
            if (gridY > 10f)
            {
                gridY = 8f;
                gridX++;
            }
        }
    }

    public int GetTotalGrid()
    {
        return gridWidth * gridHeight;
    }
}
