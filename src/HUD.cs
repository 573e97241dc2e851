/*
 * Drives the on-screen prompt, the score readout, the discontent meter and the game-over popup.
 * Every frame, Update reads the pending-order pressure from ShopCounter and raises or lowers a
 * 0..1 discontent value. While cool-off time granted through AddDiscontentCoolOffTime remains, the
 * value drains instead of growing. When it reaches 1, Update shows the final score taken from
 * ShopCounter, freezes time and disables itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class HUD : Singleton<HUD>
{
    [SerializeField]
    private Animation messagePromptAnim;
    [SerializeField]
    private Text messagePromptText;
    [SerializeField]
    private AudioSample messagePromptSFX;
    [Space]
    [SerializeField]
    private GameObject queueMeterParent;
    [SerializeField]
    private Image queueMeterFill;
    [SerializeField]
    private Text queueMeterMessage;
    public string[] discontentMessages;

    /// <summary>
    /// Meter value kept in 0..1; reaching 1 ends the game.
    /// </summary>
    private float discontent;
    private float queueNorm;
    private float discontentMessageTimestamp = 0f;

    [Space]

    public GameObject gameOverPopup;
    public Text endScoreText;
    /// <summary>
    /// Seconds of draining left; Update spends it three times faster than real time.
    /// </summary>
    private float discontentCoolOffTime;

    [Space]

    public Text scoreText;
    public Animation scoreAnim;

    public float discontentGrowRate = 0.1f;

    public void ShowMessage(string text)
    {
        messagePromptText.text = text;
        messagePromptAnim.gameObject.SetActive(true);
        messagePromptAnim.Stop();
        messagePromptAnim.Play();
        AudioManager.PlayOnce(messagePromptSFX);
    }

    void Update()
    {
        // Escape runs a garbage collection and loads build index 0; the return skips the meter
        // update for that frame.
        if(Input.GetKeyDown(KeyCode.Escape))
        { 
            System.GC.Collect();
            SceneManager.LoadScene(0);
            return;
        }

        var growthRate = Singleton<ShopCounter>.Instance.GetDiscontentGrowthRate();
        // The meter appears the first time orders are pending, and nothing here hides it again.
        if (growthRate > 0f)
        {
            if (!queueMeterParent.activeSelf)
            {
                queueMeterParent.SetActive(true);
            }
        }

        float prev = discontent;
        if (discontentCoolOffTime > 0f)
        {
            // It drains at 0.1 per second, so a 2-second grant lasts about 0.67 s and removes
            // about 0.067.
            discontent -= Time.deltaTime * 0.1f;
            discontent = Mathf.Clamp01(discontent);
            discontentCoolOffTime -= Time.deltaTime * 3f;
            if (prev > 0.2f && discontent < 0.2f)
            {
                queueMeterMessage.text = "Business as usual";
            }
        }
        else
        {
            // With 5 pending orders the rate is 0.25; times 0.1 that gives 0.025 per second, so
            // the meter fills from empty in 40 s. With none pending, the rate of -1 drains 0.1 per
            // second.
            discontent += growthRate * Time.deltaTime * discontentGrowRate;
            discontent = Mathf.Clamp01(discontent);

            if (discontent >= 1f)
            {
                // Game over: time stops and disabling this component stops Update, so this runs
                // once.
                endScoreText.text = GetScoreText();
                gameOverPopup.SetActive(true);
                Time.timeScale = 0f;
                this.enabled = false;
                return;
            }

            if (prev > 0.2f && discontent < 0.2f)
            {
                queueMeterMessage.text = "Business as usual";
            }
            else if (Time.time - discontentMessageTimestamp > 3f && discontent > 0.3f)
            {
                queueMeterMessage.text = discontentMessages[UnityEngine.Random.Range(0, discontentMessages.Length)];
                discontentMessageTimestamp = Time.time;
            }
        }

        queueMeterFill.fillAmount = discontent;
        // The colour moves from green at 0 to red at 1.
        queueMeterFill.color = Color.Lerp(Color.green, Color.red, discontent);
        discontent = Mathf.Clamp01(discontent);
    }

    public void OnRetryButtonClicked()
    {
        Time.timeScale = 1f;
        System.GC.Collect();
        // Retry restores the time scale that game over set to 0, then loads build index 1.
        SceneManager.LoadScene(1);
    }

    string GetScoreText()
    {
        int dayCompleted = ShopCounter.Instance.RoundNum;
        int itemsSold = ShopCounter.Instance.SoldItems;
        int score = ShopCounter.Instance.Score;

        return $"You made it to round <color=orange>{dayCompleted}</color> and sold <color=orange>{itemsSold}</color> pieces of junk for <color=orange>${score}</color>";
    }

    public void UpdateScore(int score)
    {
        scoreText.text = $"${score}";
        scoreAnim.Stop();
        scoreAnim.Play();
    }

    public void AddDiscontentCoolOffTime(float time)
    {
        discontentCoolOffTime += time;
    }
}
