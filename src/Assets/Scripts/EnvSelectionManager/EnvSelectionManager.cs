/*
 * Handles the map selection screen: any map other than 1 is set on GameManager and started at
 * once. Map 1 must first be unlocked with Price coins, a state kept through SaveManager as 0 or 1.
 * The static EnvRef is set in Awake so other scripts can reach this screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnvSelectionManager : MonoBehaviour
{
    public GameObject UIScreenOBJ;

    public static EnvSelectionManager EnvRef;

    public Image TopStrip;
    public Image BottomStrip;
    public Image MainBackground;
    public Text BottomText;
    public GameObject PriceTag;
    public int Price;


    private void Awake()
    {
        EnvRef = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // A saved unlock restores the green "PLAY" look when the screen loads.
        if (SaveManager.SaveManagerRef.GetDesertLockStatus() == 1)
        {
            ChangeUnlockedUI();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SelectedEnviornment(int ID_)
    {
        if(ID_ == 1)
        {
            // Buying saves the unlock, deducts the price as a negative amount, switches the card
            // to its unlocked look and starts the map after 2 seconds. With too few coins, nothing
            // happens.
            if (SaveManager.SaveManagerRef.GetDesertLockStatus() == 0)
            {
                if (Price <= SaveManager.SaveManagerRef.GetTotalCoins())
                {
                    SaveManager.SaveManagerRef.SetDesertLockStatus(1);
                    HudCommon.HudCommonRef.SaveShowTotalCoins(Price * (-1));
                    SoundManager.SoundManagerRef.PlayHappySOund();
                    ChangeUnlockedUI();
                    GameManager.GameRef.SelectedMap = ID_;
                    StartCoroutine(Delay(2));
                }
            }
            else
            {
                GameManager.GameRef.SelectedMap = ID_;
                StartGame();
            }

        }
        else
        {
            GameManager.GameRef.SelectedMap = ID_;
            StartGame();
        }
    }

    /// <summary>
    /// Starts the game, removes the menu traffic and hides this screen, in that order.
    /// </summary>
    private void StartGame()
    {
        GameManager.GameRef.StartGame();
        MainMenuManager.MainMenuRef.DestoryMenuTrafficObj();
        UIScreenOBJ.SetActive(false);
    }


    private void ChangeUnlockedUI()
    {
        PriceTag.SetActive(false);
        TopStrip.color = Color.green;
        BottomStrip.color = Color.green;
        MainBackground.color = Color.white;
        BottomText.text = "PLAY";
    }

    public void BackPressed()
    {
        MainMenuManager.MainMenuRef.MainMenuOBJ.SetActive(true);
        UIScreenOBJ.SetActive(false);
    }

    public void ShowEnvSelectionScreen()
    {
        UIScreenOBJ.SetActive(true);
    }

    IEnumerator Delay(float WaitTime_)
    {
        yield return new WaitForSeconds(WaitTime_);
        StartGame();
    }
}
