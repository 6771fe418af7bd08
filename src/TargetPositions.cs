/*
 * Hands out slot positions, relative to this transform, to objects and tracks which object holds
 * each slot. Slots come from the inspector or, for slots left at zero, from a four-by-two grid
 * built in Start. findObjectPosition takes the first free slot, and the remove methods free slots
 * again.
 */
using UnityEngine;

public class TargetPositions : MonoBehaviour
{
    public Vector2Int generationParameters = new Vector2Int(0,0); //positioningPattern

    [Header("Manual Positioning [set genParams to 0,0 before]")]
    [Space]
    public Vector2Int[] positions;
    public GameObject[] objects;

    private void Start()
    {
        // Fewer than four slots are replaced by eight zero slots, which a non-zero
        // generationParameters grid then fills.
        if (positions.Length < 4)
            positions = new Vector2Int[8];

        objects = new GameObject[positions.Length];

        if (generationParameters.x != 0 || generationParameters.y != 0)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                // Four columns and two rows: with generationParameters (100, 50), slot 5 is column
                // 1, row 1, giving (100, 50), while slot 0 stays at (0, 0).
                int column = i < 4 ? i : i - 4;
                int row = i > 3 ? 1 : 0;
                // Only slots left at (0,0) are generated, so manually set slots win; like them, the
                // generated value is an offset, and findObjectPosition adds this transform's position.
                if (positions[i].x == 0 && positions[i].y == 0)
                    positions[i] = new Vector2Int(column * generationParameters.x, row * generationParameters.y);
            }
        }
    }

    private Vector3Int getFreePosition()
    {
        Vector3Int v = new Vector3Int();
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i] == null)
            {
                Debug.Log("Step: " + i);
                v.x = positions[i].x;
                v.y = positions[i].y;
                v.z = i;
                return v;
            }
            Debug.Log(objects[i].name);
        }
        // When all slots are taken, z is -1, so findObjectPosition needs a free slot.
        return new Vector3Int(-1, -1, -1);
    }

    public Vector3 findObjectPosition(GameObject go)
    {
        Vector3Int v = getFreePosition();
        objects[v.z] = go;
        Debug.Log(objects[v.z].name);
        Debug.Log(new Vector3(v.x, v.y, go.transform.position.z));
        return transform.position + new Vector3(v.x, v.y, go.transform.position.z);
    }

    public void removeObjectFromPosition(GameObject go)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            // Every slot holding go is freed.
            if (go.Equals(objects[i]))
                objects[i] = null;
        }
    }

    public void removeAllObjectsFromPosition()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i] = null;
        }
    }

}
