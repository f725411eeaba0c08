/*
 * Keeps the list of MoveEmnemy1 enemies and switches them together between their normal and
 * flipped states. AllEmnemy toggles each enemy and Alltrolai restores all of them. While isdem is
 * true, Update restores every enemy after timedelay seconds and sets
 * ControlPlayer.instance.ispower; enemies remove themselves from the list in their OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerMoveEmnemy : MonoBehaviour
{
    public static ManagerMoveEmnemy instance;
    private float counttimer;
    public bool isdem;
    public List<GameObject> Emnemy = new List<GameObject>();
    /// <summary>
    /// The number of seconds counted while isdem is true before every enemy is restored.
    /// </summary>
    private float timedelay = 15;
    private bool islan;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }
    void Update()
    {
        if (isdem)
        {
            counttimer += Time.deltaTime;
            if (counttimer >= timedelay)
            {
                counttimer = 0;
                Alltrolai();
                ControlPlayer.instance.ispower = true;
            }
        }
        else
        {
            // Resetting here means the full 15 seconds start over each time counting resumes.
            counttimer = 0;
        }
    }
    public void AllEmnemy()
    {
        // islan stays true for the whole loop, so both ispower branches always run, and the last
        // non-null enemy decides the final ispower value.
        islan = true;
        for (int i = 0; i < Emnemy.Count; ++i)
        {
            if (Emnemy[i] != null)
            {
                if (Emnemy[i].GetComponent<MoveEmnemy1>().istrangthai)
                {
                    Emnemy[i].GetComponent<MoveEmnemy1>().Trolai();
                    if (islan)
                    {
                        ControlPlayer.instance.ispower = true;
                        isdem = false;
                    }
                }
                else
                {
                    if (islan)
                    {
                        ControlPlayer.instance.ispower = false;

                    }
                    Emnemy[i].GetComponent<MoveEmnemy1>().VachamPlayer();

                }
            }
        }
    }
    public void Alltrolai()
    {
        for (int i = 0; i < Emnemy.Count; ++i)
        {
            if (Emnemy[i] != null)
            {
                Emnemy[i].GetComponent<MoveEmnemy1>().Trolai();
            }
        }
    }
    public void DestroyAll()
    {
        for (int i = 0; i < Emnemy.Count; ++i)
        {
            if (Emnemy[i] != null)
            {
                // Destroy takes effect after the current frame, so the removals in OnDestroy do
                // not shift indexes during this loop.
                Destroy(Emnemy[i].gameObject);
            }
        }
    }
}
