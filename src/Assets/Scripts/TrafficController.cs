using UnityEngine;
using UnityEngine.Advertisements;

public class TrafficController : MonoBehaviour
{
    public int RoadID = 1; //represents which road child manager attached

    /// <summary>
    /// This cap applies to each road's own counter in GameManager, so every road allows up to 7
    /// cars.
    /// </summary>
    private int MaxCarsOnRoad = Constants.MaxCarDensityAllLanes;

    public GameObject[] TrafficCars;
    public GameObject[] LanesSpwanTransform; //represents all lanes spwan transform

    public int[] LanesDirection; //This will represent direction of respective lane

    //Spwan car at random intervals
    float NextCarSpawnTimer;

    //code for towing car
    float CarIdleTowingTimer;
    bool isTowingRequired = false;//not required initially

    //code for special cars
    float SpecialCarTimer;
    /// <summary>
    /// The first special car is flagged after 10 seconds; later gaps are drawn between 15 and 30
    /// seconds.
    /// </summary>
    float SpecialCarSpwanTime = 10.0f; //time for special car spwan
    float TimerValue; //global float value used

    // Start is called before the first frame update
    void Start()
    {
        // The first timed spawn waits 1 to 2 seconds; Start already spawns one car straight away.
        NextCarSpawnTimer = Random.Range(1.0f, 2.0f);


        //Initial state spwan car at least once
        SpwanCarAtRespectiveLane();


    }
   

    // Update is called once per frame
    void Update()
    {
        // Spawning and idle checks stop once the player car collides; the special car timer below
        // keeps running.
        if(!GameManager.GameRef.isPlayerCarCollided)
        {
            // Runs before spawning so SpwanCarAtRespectiveLane sees this frame's idle state.
            CheckTowing();//check towing action

            //now spwan at random intervals
            if(isSpwanCarRequired() && isCarLimitAvailable() && !TrafficSignalController.TrafficSignalRef.isTrafficSignalActive(RoadID))
            {
                // isSpwanCarRequired is tested first so its timer advances every frame; a spawn
                // that falls due while the car limit or a red signal blocks it is dropped, and a
                // new gap is drawn.
                SpwanCarAtRespectiveLane();
            }
            
        }




        //CODE FOR SPEECIAL CARS
        SpecialCarTimer += Time.deltaTime;
        // The flag lives in GameManager, so whichever TrafficController spawns next uses it up.
        if(SpecialCarTimer>=SpecialCarSpwanTime)
        {
            SpecialCarTimer = 0; //reset it
            SpecialCarSpwanTime = Random.Range(15.0f, 30.0f); //random time
            GameManager.GameRef.isSpecialCarSpawn = true;

        }



    }
    
    public void SpwanCarAtRespectiveLane()
    {
        int carIndex = 1; //it is BMW car index
        //New code for special car
        if(GameManager.GameRef.isSpecialCarSpawn)
        {
            GameManager.GameRef.isSpecialCarSpawn = false; //reset it
            // Integer Random.Range excludes the upper bound, so special cars come from indices 1
            // or 2.
            carIndex = Random.Range(1, 3);
            Debug.Log("SpecialCarSpawn" + carIndex);

        }
        else
        {
            carIndex = Random.Range(4, TrafficCars.Length-1);
        }
        
        
        int laneNumber = Random.Range(0, LanesSpwanTransform.Length);
        float carSpeed = Random.Range(Constants.AiCarSpeed_Min, Constants.AiCarSpeed_Max);

        // Only the controller whose RoadID matches the road in front of the player spawns the tow
        // car, in the player's front lane; the others spawn normal traffic.
        if(isTowingRequired && !GameManager.GameRef.isTowingCarOnRoad)
        {
            if(RoadID == GetCarIdleRoadID()) //only this Road child manager will spwan car
            {
                // Index 0 of TrafficCars must be the towing car.
                carIndex = 0; //towing car
                laneNumber = GetCarIdleLane();
                carSpeed = 30.0f; //very high speed for towing car
            }
            
        }

        //spwan car method called now

        GameObject car = Instantiate(TrafficCars[carIndex], LanesSpwanTransform[laneNumber].transform.position,
               LanesSpwanTransform[laneNumber].transform.rotation);


        car.transform.parent = this.transform.parent;//assign ai cars gameobject as a parent, so that i can easily delete all ai cars from gameplay

        car.GetComponent<AiCarController>().CarSpeed = carSpeed; //assign speed


        //assign direction to car
        if (LanesDirection[laneNumber] == Constants.Left_Direction)
        {
            car.GetComponent<AiCarController>().SetCarDirection(Constants.Left_Direction);
        }
        else
        {
            car.GetComponent<AiCarController>().SetCarDirection(Constants.Right_Direction);
        }

        //here assign road ID
        car.GetComponent<AiCarController>().SetRoadID(RoadID);

        //assign lane ID to new object
        car.GetComponent<AiCarController>().SetLaneID(laneNumber);

        //after spwaning car
        IncreaseCarCountOnRoad();


    }
    

    //check if spwan any traffic car required or not
    //spwan car at random timer
    public bool isSpwanCarRequired()
    {

        // The timer advances only when this is called, so it needs one call per frame to count in
        // seconds.
        TimerValue += Time.deltaTime;
        if (TimerValue >= NextCarSpawnTimer)
        {
            TimerValue = 0;
            NextCarSpawnTimer = Random.Range(Constants.AiCarSpawn_mintime, Constants.AiCarSpawn_maxtime);

            return true;
        }
        return false;

    }



    //code for towing car
    void CheckTowing()
    {
        if(GameManager.GameRef.isGameStart)
        {
            // Off Android a mouse press or hold resets the idle timer; on Android any touch does.
            if (Application.platform != RuntimePlatform.Android)
            {
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
                {
                    //reset the timer
                    CarIdleTowingTimer = 0;
                }
            }
            else
            {
                if(Input.touchCount > 0)
                {
                    CarIdleTowingTimer = 0;
                }
            }

            //increase timer for each frame
            CarIdleTowingTimer += Time.deltaTime;

            //towing car can spwan if timer >5
            if (CarIdleTowingTimer >= Constants.TOWINGTIME)
            {
                // True after 5 seconds without input; any new input makes it false again on the
                // next frame.
                isTowingRequired = true;
            }
            else
            {
                isTowingRequired = false;
            }
        }
        


    }

    //helper function for towing car
    int GetCarIdleRoadID()
    {
        return GameManager.GameRef.GetMainCar().GetComponent<CarController>().GetCurrentFrontRoadID();
    }

    //helper function for towing car
    int GetCarIdleLane()
    {
        return GameManager.GameRef.GetMainCar().GetComponent<CarController>().GetCurrentFrontLaneID();
    }


    //count number of cars on road from this road child
    void IncreaseCarCountOnRoad()
    {
        if(RoadID == 1)
        {
            // The counter stops at MaxCarsOnRoad, and a RoadID outside 1 to 3 is never counted.
            if(GameManager.GameRef.NumberOfCars_Road1 < MaxCarsOnRoad)
            {
                GameManager.GameRef.NumberOfCars_Road1++;
            }
            
        }
        if (RoadID == 2)
        {
            if (GameManager.GameRef.NumberOfCars_Road2 < MaxCarsOnRoad)
            {
                GameManager.GameRef.NumberOfCars_Road2++;
            }
        }
        if (RoadID == 3)
        {
            if (GameManager.GameRef.NumberOfCars_Road3 < MaxCarsOnRoad)
            {
                GameManager.GameRef.NumberOfCars_Road3++;
            }
        }
    }

    //limit cars generation on road,if max limit is reached,
    //so that to avoid heavy traffic jam
    public bool isCarLimitAvailable()
    {
        // A RoadID outside 1 to 3 always gets false, so that controller spawns only its one car
        // from Start.
        if (RoadID == 1 && GameManager.GameRef.NumberOfCars_Road1 < MaxCarsOnRoad)
        {
            return true;
        }
        if (RoadID == 2 && GameManager.GameRef.NumberOfCars_Road2 < MaxCarsOnRoad)
        {
            return true;
        }
        if (RoadID == 3 && GameManager.GameRef.NumberOfCars_Road3 < MaxCarsOnRoad)
        {
            return true;
        }
        return false;
    }
}
