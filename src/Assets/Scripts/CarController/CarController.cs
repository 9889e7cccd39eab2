/*
 * Drives the player's car back and forth along x between pit stops handed out by PitStopsManager.
 * It also handles pickup, drop-off, fares, power-ups and crashes. Each allowed input takes the
 * next pit stop as the target and advances the pit stop counter. FixedUpdate then moves the
 * working position CarPosTemp toward the target and snaps onto it on arrival. Arriving at index 3
 * or 8 starts a U-turn, which UTurnCar runs as a Stage machine over later physics steps, moving in
 * z and then x and advancing the counter twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarController : MonoBehaviour
{

    public float CarSpeed = 7f;
    public int CarID;
    public int NumberOfCustomerToPickup = 2;
    /// <summary>
    /// Direction along x: true moves toward lower x and false toward higher x. The U-turn arrivals
    /// flip it, and isCustomerPickup and isCustomerDrop use it to decide which of the two acts.
    /// </summary>
    public bool isGoingUpSide = true;
    public bool isCarRunning;
    private bool isUTurn;
    /// <summary>
    /// Step of the U-turn in UTurnCar: stages 0 and 2 turn the car, 1 and 3 move it, and 4 ends the
    /// turn. It is set back to 0 when a turn starts.
    /// </summary>
    private int Stage;
    public ParticleSystem CollideParticle;
    public ParticleSystem SmokeParticle;
    private float OriginalPitch = 1.0f;
    public Transform CarTargetTransform;
    public GameObject CustomerCountOBj;
    public GameObject CustomerCount;
    private AudioSource EngineAudio;
    /// <summary>
    /// Cleared when a leg starts and set again within 5 units of the target, so a single press or a
    /// held button starts only one leg at a time.
    /// </summary>
    private bool isCarReadyToTakeInput = true;
    /// <summary>
    /// Road and lane ahead of the car as set by UpdateCarLocation; -1 means the current pit stop
    /// index has no mapping.
    /// </summary>
    private int FrontRoadID = 1;
    private int FrontLaneID = 1;
    private Touch touch;
    /// <summary>
    /// Working copy of the position: each movement step changes it and then writes it to the
    /// transform, so it has to stay in step with the transform.
    /// </summary>
    private Vector3 CarPosTemp;
    private GameObject TargetPitStop;
    private Vector3 CarDirectionRot;

    // Start is called before the first frame update
    void Start()
    {
        CarPosTemp = transform.position;
        EngineAudio = GetComponent<AudioSource>();
        // The pitch is saved before any nitro raises it, so NitroInterval can restore it.
        OriginalPitch = EngineAudio.pitch;
        EngineAudio.Stop();
    }


    void FixedUpdate()
    {
        if (GameManager.GameRef.isGameStart)
        {

            //mouse or Android touch
            if (Application.platform != RuntimePlatform.Android)
            {
                if ((Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)))
                {
                    ActionOnInput();
                }
                
            }
            else
            {
                if (Input.touchCount > 0)
                {
                    touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        ActionOnInput();
                    }
                }

            }


            



            //game play
            if (!GameManager.GameRef.isPlayerCarCollided && isCarRunning)
            {
                if (isGoingUpSide)
                {
                    // Each physics step moves half of CarSpeed: with the default 7, that is 3.5
                    // units per step.
                    CarPosTemp.x -= CarSpeed * 0.5f;
                }
                else
                {
                    CarPosTemp.x += CarSpeed * 0.5f;
                }

                transform.position = CarPosTemp;

                // target
                if (Mathf.Abs(CarPosTemp.x - TargetPitStop.transform.position.x) <= 1)
                {
                    CarPosTemp = transform.position;
                    CarPosTemp.x = TargetPitStop.transform.position.x;
                    transform.position = CarPosTemp;
                    isCarRunning = false;
                    EngineAudio.Stop();

                    //reach end
                    if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 3)
                    {
                        isGoingUpSide = false;
                        isUTurn = true;
                        Stage = 0;//for uTurn
                        CustomerManager.CustomerRef.PickupNumberOfCharacter(NumberOfCustomerToPickup);
                    }

                    // Index 8 starts the return U-turn, which flips direction back and releases
                    // the carried customers at the drop point.
                    if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 8)
                    {
                        isGoingUpSide = true;
                        isUTurn = true;
                        Stage = 0;//for uTurn
                        //check for customer drop fare
                        CustomerManager.CustomerRef.CustomerDropOff(NumberOfCustomerToPickup);
                    }

                }

                // Input opens again within 5 units, before arrival, so the next press can retarget
                // the car while it is still moving.
                if (Mathf.Abs(CarPosTemp.x - TargetPitStop.transform.position.x) <= 5)
                {
                    isCarReadyToTakeInput = true;
                }

            }

            

            // Runs one U-turn stage per physics step while the turn is active.
            if (isUTurn)
            {
                UTurnCar();
            }

            
        }
    }

    /// <summary>
    /// Starts the next leg unless the car is at a road end, where only the U-turn moves it on, or a
    /// leg is still running. The camera and road mapping read the counter after PitStopIncrement,
    /// so they see the index of the leg just started.
    /// </summary>
    private void ActionOnInput()
    {
        if (!isCarOnRoadEnd() && isCarReadyToTakeInput)
        {
            TargetPitStop = PitStopsManager.PitStopRef.GetNextPitStop();
            PitStopsManager.PitStopRef.PitStopIncrement();
            isCarReadyToTakeInput = false;
            isCarRunning = true;
            EngineAudio.Play();
            CameraActions();
            UpdateCarLocation();
        }
    }


    /// <summary>
    /// Moves the camera to preset 1, 2, 1 or 0 when the leg just started has index 1, 2, 6 or 7;
    /// other indices leave the camera where it is.
    /// </summary>
    private void CameraActions()
    {
        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 1)
        {
            CameraController.CameraRef.SetTargetPosition(1);
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 2)
        {
            CameraController.CameraRef.SetTargetPosition(2);
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 6)
        {
            CameraController.CameraRef.SetTargetPosition(1);
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 7)
        {
            CameraController.CameraRef.SetTargetPosition(0);
        }
    }

    public Transform GetTransform()
    {
        return CarTargetTransform;
    }

    /// <summary>
    /// A crash sets the collision flag, which stops movement in FixedUpdate, and opens the result
    /// screen. Each power-up is destroyed on contact and lets GameManager spawn another.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        
        //collision
        if (col.gameObject.CompareTag("AiCar"))
        {
            GameManager.GameRef.isPlayerCarCollided = true;
            CollideParticle.Play();

            SoundManager.SoundManagerRef.CrashSound();
            SoundManager.SoundManagerRef.PlayCrashCrowdSound();

            GameManager.GameRef.ShowResultScreen();
            EngineAudio.Stop();
            Debug.Log("AiCar Collided");
        }

        //powerUps
        if (col.gameObject.CompareTag("PowerUpStop"))
        {
            SoundManager.SoundManagerRef.PlayPowerUpPickup();
            Destroy(col.gameObject);
            GameManager.GameRef.SetStopPowerup();
            GameManager.GameRef.isPowerUpAvailToSpwan = true;
        }

        if (col.gameObject.CompareTag("PowerUpNitro"))
        {
            SoundManager.SoundManagerRef.PlayPowerUpPickup();
            Destroy(col.gameObject);
            GameManager.GameRef.isPowerUpAvailToSpwan = true;
            UseNitro();
            // The raised pitch lasts until NitroInterval restores OriginalPitch.
            EngineAudio.pitch = OriginalPitch + 0.8f;//just realism
        }

        if (col.gameObject.CompareTag("PowerUpCoins"))
        {
            SoundManager.SoundManagerRef.PlayPowerUpPickup();
            Destroy(col.gameObject);
            GameManager.GameRef.isPowerUpAvailToSpwan = true;
            // The coin power-up pays 15 per CarID: car 4 gets 60 and car 0 gets nothing.
            HudManager.HudRef.CustomerMoneyReceived(15 * CarID);
        }
        
    }


    /// <summary>
    /// Maps the current pit stop index to the road and lane ahead. It starts from -1, so indices 4,
    /// 5 and 9 and above report -1, and indices 0 and 8 share road 1, lane 1.
    /// </summary>
    private void UpdateCarLocation()
    {
        FrontRoadID = -1;
        FrontLaneID = -1;

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 0)
        {
            FrontRoadID = 1;
            FrontLaneID = 1;
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 1)
        {
            FrontRoadID = 2;
            FrontLaneID = 0;

        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 2)
        {
            FrontRoadID = 3;
            FrontLaneID = 1;

        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 3)
        {
            FrontRoadID = 3;
            FrontLaneID = 0;
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 6)
        {
            FrontRoadID = 2;
            FrontLaneID = 2;
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 7)
        {
            FrontRoadID = 1;
            FrontLaneID = 0;
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 8)
        {
            FrontRoadID = 1;
            FrontLaneID = 1;
        }
    }

    public int GetCurrentFrontRoadID()
    {
        return FrontRoadID;
    }

    public int GetCurrentFrontLaneID()
    {
        return FrontLaneID;
    }


    /// <summary>
    /// Adds 1 to CarSpeed for 7 seconds. Each pickup starts its own coroutine, so two nitros add 2,
    /// and each takes back 1 when its own 7 seconds end.
    /// </summary>
    public void UseNitro()
    {
        CarSpeed += 1;
        StartCoroutine(NitroInterval(7));

        //color the smoke blue
        SmokeParticle.GetComponent<ParticleSystemRenderer>().material.color = new Color(0, 1, 1, 1);
    
    }


    IEnumerator NitroInterval(float WaitTime_)
    {
        yield return new WaitForSeconds(WaitTime_);
        CarSpeed -= 1;
        EngineAudio.pitch = OriginalPitch;
        //smoke color back to grey
        SmokeParticle.GetComponent<ParticleSystemRenderer>().material.color = new Color(0.6862745f, 0.6862745f, 0.6862745f, 1);
    }

    /// <summary>
    /// True at indices 3, 4, 8 and 9, the pit stops from which only the U-turn, not input, moves
    /// the car on.
    /// </summary>
    public bool isCarOnRoadEnd()
    {
        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 3 ||
            PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 4 ||
            PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 8 ||
            PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 9
            )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Called on every U-turn but acts only after the index 3 arrival has set isGoingUpSide to
    /// false. It shows the count for 2 seconds and adds it to the travelled total.
    /// </summary>
    public void isCustomerPickup()
    {
        if (!isGoingUpSide)
        {
            CustomerCountOBj.SetActive(true);
            CustomerCount.GetComponent<TextMesh>().text = "" + NumberOfCustomerToPickup;
            StartCoroutine(Delay(2));
            SoundManager.SoundManagerRef.CustomerPickupSound();
            GameManager.GameRef.TotalCustomerTravelled += NumberOfCustomerToPickup;
            HudManager.HudRef.UpdateCustomerCountHud();
        }
    }


    /// <summary>
    /// Pays the fare only when isGoingUpSide is true, which the index 8 arrival sets.
    /// </summary>
    public void isCustomerDrop()
    {
        if (isGoingUpSide)
        {
            SoundManager.SoundManagerRef.CustomerDropSound();
            HudManager.HudRef.CustomerMoneyReceived(GetTotalMoneyFare());
        }
    }

    /// <summary>
    /// The fare per customer depends on CarID: 5 for cars 0 to 2, then 10, 15, 30, 50 and 65, and
    /// 100 for cars 8 and 9. With 2 customers, car 5 earns 60. Any other CarID returns a flat 20
    /// whatever the customer count.
    /// </summary>
    private int GetTotalMoneyFare()
    {
        if (CarID == 0)
        {
            return NumberOfCustomerToPickup * 5;
        }
        if (CarID == 1)
        {
            return NumberOfCustomerToPickup * 5;
        }
        if (CarID == 2)
        {
            return NumberOfCustomerToPickup * 5;
        }
        if (CarID == 3)
        {
            return NumberOfCustomerToPickup * 10;
        }
        if (CarID == 4)
        {
            return NumberOfCustomerToPickup * 15;
        }
        if (CarID == 5)
        {
            return NumberOfCustomerToPickup * 30;
        }
        if (CarID == 6)
        {
            return NumberOfCustomerToPickup * 50;
        }
        if (CarID == 7)
        {
            return NumberOfCustomerToPickup * 65;
        }
        if (CarID == 8)
        {
            return NumberOfCustomerToPickup * 100;
        }
        if (CarID == 9)
        {
            return NumberOfCustomerToPickup * 100;
        }

        return 20;
    }


    //UTurnLogic
    public void UTurnCar()
    {

        // Trace from index 3: stage 0 turns 90 degrees, advances the counter to 4 and takes the
        // next target; stage 1 moves along z to it; stage 2 turns again and runs the pickup and
        // drop checks; stage 3 moves along x; stage 4 ends the turn and advances to 5, which is
        // not a road end, so input works again. Stage then rests at 5, where nothing happens,
        // until the next turn resets it.
        switch (Stage)
        {
            case 0:
                CarDirectionRot = transform.localEulerAngles;
                CarDirectionRot.y -= 90;
                transform.localEulerAngles = CarDirectionRot;
                PitStopsManager.PitStopRef.PitStopIncrement();
                TargetPitStop = PitStopsManager.PitStopRef.GetNextPitStop();
                Stage += 1;

                break;
            case 1:
                CarHorizontalMove();
                break;
            case 2:
                CarDirectionRot = transform.localEulerAngles;
                CarDirectionRot.y -= 90;
                transform.localEulerAngles = CarDirectionRot;
                Stage += 1;

                //check for customer pickup/drop
                isCustomerPickup();
                isCustomerDrop();
                break;
            case 3:
                CarVerticalMove();
                break;
            case 4:
                isUTurn = false;
                PitStopsManager.PitStopRef.PitStopIncrement();
                Stage += 1;

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves along z by 0.3 of CarSpeed per step (2.1 at speed 7): down on the index 4 turn and up
    /// on the index 9 turn. It snaps onto the target z once that is reached or passed. Any other
    /// index leaves the car in place and the stage unchanged.
    /// </summary>
    public void CarHorizontalMove()
    {
        bool isReachedTarget = false;

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 4)
        {
            CarPosTemp.z -= CarSpeed * 0.3f;

            if (CarPosTemp.z <= TargetPitStop.transform.position.z)
            {
                isReachedTarget = true;
            }
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 9)
        {
            CarPosTemp.z += CarSpeed * 0.3f;

            if (CarPosTemp.z >= TargetPitStop.transform.position.z)
            {
                isReachedTarget = true;
            }

        }


        transform.position = CarPosTemp;
        if (isReachedTarget)
        {
            CarPosTemp = transform.position;
            CarPosTemp.z = TargetPitStop.transform.position.z;
            transform.position = CarPosTemp;
            Stage += 1;
            isReachedTarget = false;
        }
    }

    /// <summary>
    /// Works like the z move but along x: up on the index 4 turn and down on the index 9 turn, then
    /// it advances Stage to 4.
    /// </summary>
    public void CarVerticalMove()
    {
        bool isReachedTarget = false;

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 4)
        {
            CarPosTemp.x += CarSpeed * 0.3f;

            if (CarPosTemp.x >= TargetPitStop.transform.position.x)
            {
                isReachedTarget = true;
            }
        }

        if (PitStopsManager.PitStopRef.GetCurrentPitStopIndex() == 9)
        {
            CarPosTemp.x -= CarSpeed * 0.3f;

            if (CarPosTemp.x <= TargetPitStop.transform.position.x)
            {
                isReachedTarget = true;
            }

        }


        transform.position = CarPosTemp;
        if (isReachedTarget)
        {
            CarPosTemp = transform.position;
            CarPosTemp.x = TargetPitStop.transform.position.x;
            transform.position = CarPosTemp;
            Stage += 1;
            isReachedTarget = false;
        }
    }

    /// <summary>
    /// Hides the customer count shown by isCustomerPickup once the wait ends.
    /// </summary>
    IEnumerator Delay(float WaitTime_)
    {
        yield return new WaitForSeconds(WaitTime_);
        CustomerCountOBj.SetActive(false);
    }

}
