/*
 * Timerun sets Time.timeScale back to 1, undoing a pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Moman : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void Timerun()
    {
        Time.timeScale = 1;
    }
}
