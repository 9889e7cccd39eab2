using UnityEngine;

/// <summary>
/// Moves a traffic car straight along z each frame and destroys it once it has covered RoadLength.
/// CarID 0 to 2 switch on the towing, siren and ambulance behaviour.
/// </summary>
public class AiCarController : MonoBehaviour
{
    public int CarID; //0 towing car, 1 police car, 2 ambulance, others normal cars
    public float CarSpeed;
    public float RoadLength = 70.0f; //car leaves the road after this distance

    private int CarDirection = Constants.Right_Direction;
    private int RoadID;
    private int LaneID;
    private float DistanceTravelled;
    private bool isTowing;
    private Vector3 CarPosTemp;

    // Start is called before the first frame update
    void Start()
    {
        if (CarID == 0)
        {
            // Cleared again in LeaveRoad.
            GameManager.GameRef.isTowingCarOnRoad = true;
        }
        if (CarID == 1)
        {
            SoundManager.SoundManagerRef.PlayPoliceSiren();
        }
        if (CarID == 2)
        {
            SoundManager.SoundManagerRef.PlayAmbulanceFireSound();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //traffic stops after crash, only towing car goes on
        if (GameManager.GameRef.isPlayerCarCollided && !isTowing)
        {
            // Returning before the move also freezes DistanceTravelled, so a car stopped here
            // never reaches LeaveRoad.
            return;
        }

        CarPosTemp = transform.position;
        if (CarDirection == Constants.Right_Direction)
        {
            CarPosTemp.z += CarSpeed * Time.deltaTime;
        }
        else
        {
            CarPosTemp.z -= CarSpeed * Time.deltaTime;
        }
        transform.position = CarPosTemp;

        // Distance grows the same way in either direction. For example, at speed 10 the default 70
        // is covered in 7 seconds.
        DistanceTravelled += CarSpeed * Time.deltaTime;
        if (DistanceTravelled >= RoadLength)
        {
            LeaveRoad();
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        //towing car takes the idle taxi
        if (CarID == 0 && !isTowing && col.gameObject.CompareTag("Player"))
        {
            // Set first, so later triggers from the taxi do not tow it again.
            isTowing = true;
            SoundManager.SoundManagerRef.TowingSound();
            GameManager.GameRef.isPlayerCarTowed = true;
            GameManager.GameRef.isPlayerCarCollided = true;

            //taxi rides on the towing car, above the traffic
            col.transform.position = transform.position + new Vector3(0, 3, 0);
            // From here on the taxi moves with the towing car.
            col.transform.parent = transform;
            GameManager.GameRef.ShowResultScreen();
        }
    }

    //end of the road
    void LeaveRoad()
    {
        // Only road IDs 1 to 3 have a counter, so any other ID decrements none.
        if (RoadID == 1)
        {
            GameManager.GameRef.NumberOfCars_Road1--;
        }
        if (RoadID == 2)
        {
            GameManager.GameRef.NumberOfCars_Road2--;
        }
        if (RoadID == 3)
        {
            GameManager.GameRef.NumberOfCars_Road3--;
        }

        if (CarID == 0)
        {
            GameManager.GameRef.isTowingCarOnRoad = false;
        }
        if (CarID == 1)
        {
            SoundManager.SoundManagerRef.StopPoliceSiren();
        }
        if (CarID == 2)
        {
            SoundManager.SoundManagerRef.StopAmbulanceFireSound();
        }

        Destroy(gameObject);
    }

    public void SetCarDirection(int Direction_)
    {
        CarDirection = Direction_;
    }

    public void SetRoadID(int RoadID_)
    {
        RoadID = RoadID_;
    }

    public void SetLaneID(int LaneID_)
    {
        LaneID = LaneID_;
    }
}
