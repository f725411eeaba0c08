/*
 * Holds the level number and horizontal bounds, published through instance on Awake.
 */
using UnityEngine;

public class Soman : MonoBehaviour
{
    public static Soman instance;
    public int Somanlv;
    public float xtrai, xphai;

    void Awake()
    {
        instance = this;
    }
}
