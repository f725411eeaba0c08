/*
 * Runs the level's HUD: a countdown in timetxt, the player's min count, and which panels show
 * during play, pause, win and game over. The timer loses 3 units per scaled second, so 900 lasts
 * 300 seconds and freezes while Pause holds Time.timeScale at 0. Near the end it pulses the timer
 * text. At zero it stops the music, plays the game-over sound and calls
 * ControlPlayer.instance.DiePlayer once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerWPO : MonoBehaviour
{
    /// <summary>
    /// Counts down in display units, not in seconds.
    /// </summary>
    private float timer = 900f;
    private bool isdongho = true;
    private bool isnhay;
    public Text mintxt, timetxt;
    public GameObject Texttimer;
    public static ManagerWPO instance;
    public GameObject PanelWingame;
    public GameObject PanelGameOver;
    public GameObject PanelPause;
    public GameObject PanelControl;
    public GameObject PanelTimerandBom;
    public GameObject ButtonPause;
    // Use this for initialization
    void Start()
    {
        instance = this;
        PanelWingame.SetActive(false);
        PanelGameOver.SetActive(false);
        PanelPause.SetActive(false);
        PanelControl.SetActive(true);
        PanelTimerandBom.SetActive(true);
        ButtonPause.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape goes to the menu from any state, even while paused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
        mintxt.text = ControlPlayer.instance.min.ToString();
        if (isdongho)
        {
            timer -= Time.deltaTime * 3;
            // The cast truncates toward zero, so 39.7 shows as 39.
            timetxt.text = ((int)timer).ToString();
            // Below 40 units, about 13 seconds before the end, the pulse starts; isnhay keeps it
            // from being scheduled twice.
            if (timer < 40 && !isnhay)
            {
                isnhay = true;
                InvokeRepeating("DelayTimeOurt", 0f, 0.4f);
            }
            if (timer <= 0)
            {
                SoundManager.instance.mfxbackgroud.Stop();
                SoundManager.instance.Gameover.Play();
                // Cancels every Invoke on this component, the pulse included.
                CancelInvoke();
                // Clearing isdongho makes this branch run only once.
                isdongho = false;
                ControlPlayer.instance.DiePlayer();
            }
        }

    }
    public void DelayTimeOurt()
    {
        StartCoroutine(delaytimer(Texttimer));
    }
    IEnumerator delaytimer(GameObject delay)
    {
        int i = 0;
        // Eight steps: four grow each axis by 0.03 and four shrink it by the same amount, bringing
        // the scale back to where it started.
        while (i < 8)
        {
            yield return new WaitForSeconds(0.01f);
            if (i < 4)
                delay.transform.localScale += new Vector3(0.03f, 0.03f, 0.03f);
            else
                delay.transform.localScale += new Vector3(-0.03f, -0.03f, -0.03f);
            ++i;
        }
        // Set to exactly 1 to remove any drift left by the steps.
        delay.transform.localScale = new Vector3(1, 1, 1);
    }

    public void WinGame()
    {
        ButtonPause.SetActive(false);
        PanelWingame.SetActive(true);
        PanelGameOver.SetActive(false);
        PanelPause.SetActive(false);
        PanelControl.SetActive(false);
        PanelTimerandBom.SetActive(false);
    }

    public void GameOver()
    {
        ButtonPause.SetActive(false);
        PanelWingame.SetActive(false);
        PanelGameOver.SetActive(true);
        PanelPause.SetActive(false);
        PanelControl.SetActive(false);
        PanelTimerandBom.SetActive(false);

    }
    public void Pause()
    {
        SoundManager.instance.button.Play();
        ButtonPause.SetActive(false);
        // Freezes scaled time; Continue sets it back to 1.
        Time.timeScale = 0f;
        PanelWingame.SetActive(false);
        PanelGameOver.SetActive(false);
        PanelPause.SetActive(true);
        PanelControl.SetActive(false);
        PanelTimerandBom.SetActive(false);

    }

    public void Continue()
    {
        SoundManager.instance.button.Play();
        ButtonPause.SetActive(true);
        Time.timeScale = 1f;
        PanelWingame.SetActive(false);
        PanelGameOver.SetActive(false);
        PanelPause.SetActive(false);
        PanelControl.SetActive(true);
        PanelTimerandBom.SetActive(true);


    }
    public void LoadLevel(string Level)     
    {
        SoundManager.instance.button.Play();
        SceneManager.LoadScene(Level);
    }
    public void BackHome()
    {
        SoundManager.instance.button.Play();
        SceneManager.LoadScene("Menu");        
    }

}
