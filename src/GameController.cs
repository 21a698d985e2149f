/*
 * Holds shared round state, which other scripts reach through the static instace assigned in
 * Start. Update counts timeFase down by game time, and UIManager ends the round once it drops
 * below zero.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController instace;

    public int EnemyCount;

    public SpriteRenderer[] sprits;
    public bool colorChanged;

    public int Score = 0;
    public int burned = 0;
    public bool paused = false;
    public bool playerHide = true;

    public float timeFase = 60;

    void Start()
    {
        instace = this;
    }

    void Update()
    {
        // deltaTime is zero while timeScale is 0, so pausing or game over freezes the timer.
        timeFase -= 1 * Time.deltaTime;
        if (playerHide)
        {
            if (colorChanged == false)
            {
                // Setting colorChanged true makes each playerHide toggle, which resets it, get
                // handled once.
                colorChanged = true;
                for (int i = 0; i < sprits.Length; i++)
                {
                }
            }

        }
        else
        {
            if (colorChanged == false)
            {
                colorChanged = true;
                for (int i = 0; i < sprits.Length; i++)
                {
                }
            }
        }
    }
}
