/*
 * Colors one car card from saved ownership: a PlayerPrefs value of 1 under "CarID" plus the card
 * ID, or a card ID of 2 or less, counts as owned. Owned cards hide the price and show green "IN
 * USE" for the car SaveManager reports in use, or yellow "SELECT" otherwise. Locked cards show the
 * price, white when the coin total covers it and red when it does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarSelectionCard : MonoBehaviour
{
    public int CardID;
    public int Price;
    public GameObject PriceCurrecyObj;
    public Image TopStrip;
    public Image BottomStrip;
    public Text BottomMessageText;
    public Text PriceText;

    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void SetCarStatus()
    {
        PriceText.text = "" + Price;
        string CarTag_ = "CarID" + CardID;

        if (PlayerPrefs.GetInt(CarTag_) == 1 || CardID <= 2)
        {
            PriceCurrecyObj.SetActive(false);
            if (CardID == SaveManager.SaveManagerRef.GetUsingCar())
            {
                TopStrip.color = Color.green;
                BottomStrip.color = Color.green;
                BottomMessageText.text = "IN USE";
            }
            else
            {
                TopStrip.color = Color.yellow;
                BottomStrip.color = Color.yellow;
                BottomMessageText.text = "SELECT";
            }
           

        }
        else
        {
            BottomMessageText.text = "";
            PriceCurrecyObj.SetActive(true);
            // A price equal to the coin total counts as affordable.
            if (Price <= SaveManager.SaveManagerRef.GetTotalCoins())
            {
                TopStrip.color = Color.white;
                BottomStrip.color = Color.white;
            }
            else
            {
                TopStrip.color = Color.red;
                BottomStrip.color = Color.red;
            }
        }
    }

    public int GetCarPrice()
    {
        return Price;
    }
}
