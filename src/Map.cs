using System.Collections.Generic;
using UnityEngine;

public enum SquareType
{
    block,
    block_boss,
    block_BigBoss1
}

public class Square
{
    public SquareType type;
    // The objects standing on the square; a boss square's first one is the boss.
    public List<GameObject> blockObjects = new List<GameObject>();
}

/// <summary>
/// The board of maxRow x maxCol squares; its objects go under a "Board" object.
/// </summary>
public class Map
{
    public static int maxRow = 9, maxCol = 8;
    public static Map Instance;

    public GameObject board;
    Square[,] squares = new Square[maxRow, maxCol];

    /// <summary>
    /// Builds the board from maxRow lines of maxCol codes starting at lines[first]:
    /// '.' a plain block, 'B' a boss (named Boss1, Boss2, Boss3 in row-major order), 'G' the big boss.
    /// </summary>
    public Map(string[] lines, int first, int stage)
    {
        Instance = this;
        board = new GameObject("Board");
        int nBoss = 0;
        for (int i = 0; i < maxRow; i++)
        {
            for (int j = 0; j < maxCol; j++)
            {
                Square square = new Square();
                squares[i, j] = square;
                GameObject prefab = null;
                char code = lines[first + i][j];
                if (code == 'B')
                {
                    square.type = SquareType.block_boss;
                    prefab = (GameObject)Resources.Load("Prefabs/Squares/Boss");
                }
                else if (code == 'G')
                {
                    square.type = SquareType.block_BigBoss1;
                    prefab = Loader.StageResourcesLoader.Instance.GetBigBossPrefab(stage, "Prefabs/Squares/BigBoss{0}{1}", "Prefabs/Squares/BigBoss");
                }

                if (prefab != null)
                {
                    GameObject go = Object.Instantiate(prefab);
                    go.SetParent(board);
                    go.transform.localPosition = GetPosition(i, j);
                    if (code == 'B')
                    {
                        nBoss++;
                        go.name = "Boss" + nBoss;
                    }
                    square.blockObjects.Add(go);
                }
            }
        }
    }

    public Vector3 GetPosition(int row, int col)
    {
        return new Vector3(col * 80f, -row * 80f, 0f);
    }

    /// <summary>
    /// The square, or null off the board (an unset slot of -1).
    /// </summary>
    public Square GetSquare(int row, int col)
    {
        if (row < 0 || row >= maxRow || col < 0 || col >= maxCol)
        {
            return null;
        }
        return squares[row, col];
    }
}
