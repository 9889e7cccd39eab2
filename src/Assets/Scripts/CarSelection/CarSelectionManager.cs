/*
 * Handles taps on car cards: an owned car becomes the one in use, and a locked car is bought when
 * the coins cover its price. SelectedCar starts from the saved car, so the first switch can
 * refresh the old card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class CarSelectionManager : MonoBehaviour
{
    private int SelectedCar;
    public GameObject[] CarSelectionCards;
    private int PreviousSelectedCard = -1;


    // Start is called before the first frame update
    void Start()
    {
        SelectedCar = SaveManager.SaveManagerRef.GetUsingCar();
    }

    // Update is called once per frame
    void Update()
    {
        
    }



    public void SetUsingCar(int ID_)
    {
        string CarTag_ = "CarID" + ID_;

        SoundManager.SoundManagerRef.ButtonClickSound();
        // Switching between owned cars refreshes only the two cards affected.
        if (PlayerPrefs.GetInt(CarTag_) == 1 || ID_ <= 2)
        {
            PreviousSelectedCard = SelectedCar;
            SelectedCar = ID_;
            SaveManager.SaveManagerRef.SetUsingCar(ID_);
            CarSelectionCards[PreviousSelectedCard].GetComponent<CarSelectionCard>().SetCarStatus();
            CarSelectionCards[SelectedCar].GetComponent<CarSelectionCard>().SetCarStatus();
        }
        else
        {
            //code for purchase
            if (CarSelectionCards[ID_].GetComponent<CarSelectionCard>().GetCarPrice() <= SaveManager.SaveManagerRef.GetTotalCoins())
            {
                HudCommon.HudCommonRef.SaveShowTotalCoins(CarSelectionCards[ID_].GetComponent<CarSelectionCard>().GetCarPrice() * (-1));
                SoundManager.SoundManagerRef.PlayHappySOund();
                PlayerPrefs.SetInt(CarTag_, 1);
                PreviousSelectedCard = SelectedCar;
                SelectedCar = ID_;
                SaveManager.SaveManagerRef.SetUsingCar(ID_);
                StartCoroutine(Delay(0.3f));
            }

        }
    }

    public void UpdateCardStatus()
    {
        for (int i = 0; i <= CarSelectionCards.Length - 1; i++)
        {
            CarSelectionCards[i].GetComponent<CarSelectionCard>().SetCarStatus();
        }
    }

    IEnumerator Delay(float WaitTime_)
    {
        yield return new WaitForSeconds(WaitTime_);
        UpdateCardStatus();
    }


}
