/*
 * Keeps the waiting line of customers and the ones being dropped off. Start lays out 19 standing
 * points, 2.8 units apart along -z from StartPositionObj, and fills the first places. Update then
 * adds one customer per second at EndPositionObj, each walking to the next free place, until 19
 * are waiting. CustIndex is both the number waiting and the next free place, so spawning, pickup
 * and the standing indices must change it together. Picked-up customers move in order into
 * DropCustomerQueue, reappear at the drop point and are destroyed 4 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomerManager : MonoBehaviour
{
    public GameObject StartPositionObj;
    public GameObject EndPositionObj;
    public GameObject DropPositionStart;
    public GameObject DropPositionEnd;
    public GameObject[] CustomersObjList;
    public static CustomerManager CustomerRef;
    private GameObject[] StandingPosList = new GameObject[21];
    private Vector3 VectorPos;
    private int Index;//just a for loop solution
    private int CustIndex;
    private int MaxCustomerCount = 19;
    private float DistanceBetweenCust = 2.8f;
    /// <summary>
    /// Cleared while a spawn waits out SpawnDelay, which limits the top-up to one customer per
    /// second.
    /// </summary>
    public bool isCustomerGenerationRequired = true;

    //QueueLogic
    private Queue<GameObject> CustomerQueue = new Queue<GameObject>();
    private Queue<GameObject> DropCustomerQueue = new Queue<GameObject>();
    /// <summary>
    /// The loop below runs up to and including this value, so 7 spawns 8 customers.
    /// </summary>
    private int CustomerCountIntial = 7;//number counts need to be add one in purpose

    private void Awake()
    {
        CustomerRef = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        VectorPos = StartPositionObj.transform.position;
        CreateQueuePos();
        GenerateInitialCustomers();
    }

    // Update is called once per frame
    void Update()
    {
        if (isCustomerGenerationRequired)
        {
            if (CustIndex < MaxCustomerCount)
            {
                isCustomerGenerationRequired = false;
                SpawnCustomer(EndPositionObj.transform.position);
                StartCoroutine(SpawnDelay(1f));
            }

        }
    }


    private void CreateQueuePos()
    {
        for (Index = 0; Index < MaxCustomerCount; Index++)
        {
            VectorPos.z -= DistanceBetweenCust;
            StandingPosList[Index] = Instantiate(StartPositionObj, VectorPos, Quaternion.identity);
            StandingPosList[Index].transform.parent = transform;
        }
        
    }

    private void GenerateInitialCustomers()
    {
        CustIndex = 0;
        // Cars 2 to 4 raise the count to 10 (11 customers), and cars 5 and above raise it to 15
        // (16 customers).
        if (SaveManager.SaveManagerRef.GetUsingCar() >= 2)
        {
            CustomerCountIntial = 10;
        }
        if (SaveManager.SaveManagerRef.GetUsingCar() >= 5)
        {
            CustomerCountIntial = 15;
        }

       
        // The loop ends only because SpawnCustomer increments CustIndex.
        while (CustIndex <= CustomerCountIntial)
        {

            SpawnCustomer(StandingPosList[CustIndex].transform.position);
        }
    }

    /// <summary>
    /// Queues a random prefab at the given point and gives it the current CustIndex as its place,
    /// so it walks there from where it spawned.
    /// </summary>
    public void SpawnCustomer(Vector3 TempVec_)
    {
        int CustomerIndex = UnityEngine.Random.Range(0, CustomersObjList.Length - 1);
        GameObject TempCustObj = Instantiate(CustomersObjList[CustomerIndex], TempVec_, Quaternion.identity);
        //queue the customer object
        CustomerQueue.Enqueue(TempCustObj);

        TempCustObj.GetComponent<CustomerController>().StandingPosIndex = CustIndex;
        TempCustObj.GetComponent<CustomerController>().MyNewStandPos = StandingPosList[TempCustObj.GetComponent<CustomerController>().StandingPosIndex].transform.position;


        TempCustObj.transform.parent = transform;
        CustIndex += 1;
    }

    IEnumerator SpawnDelay(float WaitTime_)
    {
        yield return new WaitForSeconds(WaitTime_);
        isCustomerGenerationRequired = true;
    }


    public Vector3 GetStandingPos(int Index_)
    {
        return StandingPosList[Index_].transform.position;
    }


    /// <summary>
    /// Example with 2 picked up and 19 waiting: CustIndex drops to 17, the first two queued move to
    /// the drop queue and are hidden, and the others' places 2 to 18 become 0 to 16. This frees
    /// places 17 and 18 for Update to refill. At least CustomerCount_ customers must be queued,
    /// since Dequeue throws on an empty queue.
    /// </summary>
    public void PickupNumberOfCharacter(int CustomerCount_)
    {
        CustIndex -= CustomerCount_;

        int Counter = 1;

        //putting customers for droping
        foreach (GameObject CustomerObj in CustomerQueue)
        {
            if (Counter <= CustomerCount_)
            {
                DropCustomerQueue.Enqueue(CustomerObj);
                Counter++;
            }
            else
            {
                break;
            }
        }

        //hide the picked up customers
        for (int i = 0; i < CustomerCount_; i++)
        {
            CustomerQueue.Dequeue().SetActive(false);
        }


        // Shifting the remaining customers forward
        foreach (GameObject CustomerObj in CustomerQueue)
        {
            CustomerObj.GetComponent<CustomerController>().StandingPosIndex -= CustomerCount_;
            CustomerObj.GetComponent<CustomerController>().MyNewStandPos = StandingPosList[CustomerObj.GetComponent<CustomerController>().StandingPosIndex].transform.position;
        }
        
    }


    /// <summary>
    /// Wakes the oldest CustomerCount_ entries of the drop queue, places them at the drop start's x
    /// and sends them toward the drop end. The delayed destroy later removes the same entries from
    /// the front of the queue.
    /// </summary>
    public void CustomerDropOff(int CustomerCount_)
    {
        int Counter = 1;

        foreach (GameObject CustomerObj in DropCustomerQueue)
        {
            if (Counter <= CustomerCount_)
            {
                CustomerObj.SetActive(true);
                CustomerObj.GetComponent<CustomerController>().isCustomerDropOff = true;
                CustomerObj.GetComponent<CustomerController>().SetCustomerPosition(DropPositionStart.transform.position);
                CustomerObj.GetComponent<CustomerController>().MyNewStandPos = DropPositionEnd.transform.position;
                Counter++;
            }

        }

        StartCoroutine(CustomerDropDestoryDelay(4, CustomerCount_));
        
    }

    IEnumerator CustomerDropDestoryDelay(float WaitTime_, int CustomerCount_)
    {
        yield return new WaitForSeconds(WaitTime_);
        for (int i = 0; i < CustomerCount_; i++)
        {
            Destroy(DropCustomerQueue.Dequeue().gameObject);
        }
    }
}
