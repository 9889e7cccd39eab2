using UnityEngine;

public class TrafficSignalLight : MonoBehaviour
{
    public int myRoadID; //road in which it is located

    //timer for green color,depends on road id

    private float Road1_SignalGreenTime = 10.0f;
    private float Road2_SignalGreenTime = 20.0f;
    private float Road3_SignalGreenTime = 15.0f;

    //Internal code for stop signal power
    bool isStopPowerSet = false; //sets red signal active

    Vector3 TempPosition;
    /// <summary>
    /// Starts at 0, so the first frame shows green and starts the green timer.
    /// </summary>
    int Stage;

    float TimerValue;

    // Start is called before the first frame update
    void Start()
    {
        //make all signal color as green initially
        ShowSignalColor(3);
        
    }

    // Update is called once per frame
    void Update()
    {

        TrafficSignalActive();
        


        // This runs after TrafficSignalActive, so the forced red begins on the next frame.
        // isStopPowerSet stops repeated jumps while the power stays on.
        if (GameManager.GameRef.isStopPowerON && !isStopPowerSet)
        {
            isStopPowerSet = true;
            SetStopPowerUP();
        }

        
    }

  

    /// <summary>
    /// 1 is red, 2 yellow and 3 green; other values change nothing. Reading material gives this
    /// renderer its own copy, so other lights keep their colors.
    /// </summary>
    public void ShowSignalColor(int Color_)
    {
        if(Color_ == 1)
        {
            //make red color active color
            this.transform.gameObject.GetComponent<MeshRenderer>().material.color = Color.red;

            //adjust traffic light
            TempPosition = this.transform.position;
            TempPosition.y = 6.56f;
            this.transform.position = TempPosition;


        }
        if(Color_ == 2)
        {
            //make yellow color active color
            this.transform.gameObject.GetComponent<MeshRenderer>().material.color = new Color(255 / 255f, 142 / 255f, 0 / 255f, 255 / 255f);

            //adjust traffic light
            TempPosition = this.transform.position;
            TempPosition.y = 6.06f;
            this.transform.position = TempPosition;
        }
        if(Color_ == 3)
        {
            //make green color active color
            this.transform.gameObject.GetComponent<MeshRenderer>().material.color = Color.green;

            //adjust traffic light
            TempPosition = this.transform.position;
            TempPosition.y = 5.56f;
            this.transform.position = TempPosition;
        }
        
    }

    /// <summary>
    /// The cycle is green for GetGreenTime, yellow 2 s, red 5 s, yellow 2 s, then green again. For
    /// road 2 that is 20+2+5+2 = 29 s. Setup stages 0, 2, 4, 6 and 8 each take one frame.
    /// </summary>
    void TrafficSignalActive()
    {
        switch (Stage)
        {
            case 0:
                ShowSignalColor(3); //show green
                TimerValue = 0;
                Stage++;
                break;

            case 1:
                TimerValue += Time.deltaTime;
                if (TimerValue >= GetGreenTime())
                {
                    Stage++;
                }
            break;

            case 2:

                ShowSignalColor(2); //show yellow
                TimerValue = 0;
                Stage++;

            break;

            case 3:

                TimerValue += Time.deltaTime;
                if (TimerValue >= 2f)
                {
                    Stage++;
                }
            break;
            case 4:
                // The red flag is raised as red begins, so TrafficController stops spawning from
                // this frame.
                SetRedSignalStatus(); //------------------------------------Set red signal status
                ShowSignalColor(1); //show red
                TimerValue = 0;
                Stage++;
            break;

            case 5:

                TimerValue += Time.deltaTime;
                if(TimerValue >= 5.0f)
                {
                    Stage++;
                }

                //stop power
                if(isStopPowerSet)
                {
                    // Clearing it on the first red frame lets a later stop power jump back to
                    // stage 4.
                    GameManager.GameRef.isStopPowerON = false;
                    isStopPowerSet = false;
                }
                

            break;

            case 6:
                ShowSignalColor(2); //show yellow
                TimerValue = 0;
                Stage++;
            break;


            case 7:
                TimerValue += Time.deltaTime;
                if(TimerValue>=2f)
                {
                    Stage++;
                }
            break;

            case 8:
                ShowSignalColor(3); // show green color
                // The road flag is cleared only here, so it keeps its inspector value until the
                // first full cycle ends.
                SetGreenSignalStatus(); //-------------------------------------set green color signal status
                TimerValue = 0;
                Stage = 0;
            break;

            




        }



    }

 


    //method to return my green time depends on which road traffic signal belongs
    public float GetGreenTime()
    {
        if(myRoadID == 1)
        {
            return Road1_SignalGreenTime;
        }
        if (myRoadID == 2)
        {
            return Road2_SignalGreenTime;
        }
        if (myRoadID == 3)
        {
            return Road3_SignalGreenTime;
        }

        // Unknown roads get a 1 second green phase.
        return 1;
    }


    //method to set signal status
    public void SetGreenSignalStatus()
    {
        if(myRoadID == 1)
        {
            TrafficSignalController.TrafficSignalRef.TrafficSignalRoad_1 = false; //green light active = red light inactive
        }
        if (myRoadID == 2)
        {
            TrafficSignalController.TrafficSignalRef.TrafficSignalRoad_2 = false; //green light active = red light inactive
        }
        if (myRoadID == 3)
        {
            TrafficSignalController.TrafficSignalRef.TrafficSignalRoad_3 = false; //green light active = red light inactive
        }
    }


    //method to set signal status
    public void SetRedSignalStatus()
    {
        if (myRoadID == 1)
        {
            TrafficSignalController.TrafficSignalRef.TrafficSignalRoad_1 = true; //red light active = dont spwan car
        }
        if (myRoadID == 2)
        {
            TrafficSignalController.TrafficSignalRef.TrafficSignalRoad_2 = true; //red light active =dont spwan car
        }
        if (myRoadID == 3)
        {
            TrafficSignalController.TrafficSignalRef.TrafficSignalRoad_3 = true; //red light active = dont spwan car
        }
    }


    public void SetStopPowerUP()
    {
        // This jumps from any stage, even mid green, into the 5 second red, followed by the normal
        // yellow and green.
        Stage = 4; //wait 5 seconds red color and set back to normal mode
    }


}
