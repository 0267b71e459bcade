/*
 * Lazily created holder for a gold total kept in memory. AddGold adds any amount, so negative
 * amounts subtract, and Gold reads the total back.
 */
using UnityEngine;

public class GoldSystem : MonoBehaviour
{
    private static GoldSystem goldSystem = null;
    public static GoldSystem instance
    {
        get
        {
            if(goldSystem == null)
            {
                goldSystem = new GameObject("GoldSystem").AddComponent<GoldSystem>();
            }

            return goldSystem;
        }
    }

    private int gold;

    public void AddGold(int addGold)
    {
        gold += addGold;
    }

    public int Gold
    {
        get { return gold; }
    }
}
