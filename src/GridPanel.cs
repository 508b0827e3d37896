/*
 * Builds the board's background cells. Each cell is a copy of a prefab under root, placed girdSize
 * local units apart, with cell (0,0) at root's origin. CreateAllGrid fills width × height normal
 * cells, and CreateBlockGrid places the blocked-cell prefab at one position.
 */
using UnityEngine;

public class GridPanel : MonoBehaviour
{
    public int girdSize = 100;
    public int width = 6;
    public int height = 9;
    public Transform root;
    public GameObject gridPrefab;
    public GameObject blockGridPrefab;

    public void CreateAllGrid()
    {
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                CreateGrid(x, y);
            }
        }
    }


    public void CreateBlockGrid(int x, int y)
    {
        var gridObj = Instantiate(blockGridPrefab);
        gridObj.gameObject.SetActive(true);
        gridObj.transform.parent = root;
        // Setting transform.parent keeps the world position, so the local position is set
        // afterwards. Example: girdSize 100 places cell (2,3) at (200,300).
        gridObj.transform.localPosition = new Vector2(x * girdSize, y * girdSize);
    }

    public void CreateGrid(int x, int y)
    {
        var gridObj = Instantiate(gridPrefab);
        gridObj.gameObject.SetActive(true);
        gridObj.transform.parent = root;
        gridObj.transform.localPosition = new Vector2(x * girdSize, y * girdSize);
    }
}
