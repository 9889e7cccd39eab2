/*
 * Animates one queued customer: it plays the walk animation while the target stand position lies
 * at a larger z than the customer, and idles once it does not. The script never moves the
 * transform itself. After a drop-off is flagged, the customer walks every frame with no stop
 * check. The first two queue places, and any customer placed by SetCustomerPosition, are turned to
 * face y 90 degrees once.
 */
using UnityEngine;

public class CustomerController : MonoBehaviour
{
    public int StandingPosIndex = -1;
    public int CustomerID;

    private Animator CustomerAnim;
    public Vector3  MyNewStandPos;
    private bool isCustomerWalking;
    private bool isFrontDirection;
    public bool isCustomerDropOff;
    private Vector3 TempPosition;

    private void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        CustomerAnim = GetComponent<Animator>();
        FrontDirectionCheck();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isCustomerDropOff)
        {
            // The comparison uses z only; the target's x and y are ignored.
            if (MyNewStandPos.z > transform.position.z)
            {
                if (!isCustomerWalking)
                {
                    CustomerWalk();
                }
            }
            else
            {
                if (isCustomerWalking)
                {
                    CustomerIdle();
                    FrontDirectionCheck();
                }
            }

        }
        else
        {
            CustomerWalk();
        }

    }

    private void FrontDirectionCheck()
    {
        if (!isFrontDirection)
        {
            // Index -1, the default before CustomerManager assigns a place, also passes this
            // check.
            if (StandingPosIndex <= 1)//the first two customers face front
            {
                isFrontDirection = true;
                Vector3 FrontDirection = transform.rotation.eulerAngles;
                FrontDirection.y = 90;
                transform.rotation = Quaternion.Euler(FrontDirection);
            }
        }
        
    }

    private void CustomerWalk()
    {
        isCustomerWalking = true;
        CustomerAnim.SetFloat("Speed_f", 0.49f);
    }
    private void CustomerIdle()
    {
        isCustomerWalking = false;
        CustomerAnim.SetFloat("Speed_f", 0);
    }

    /// <summary>
    /// Only x is taken from the new position; y and z stay as they were.
    /// </summary>
    public void SetCustomerPosition(Vector3 NewPos_)
    {
        TempPosition = transform.position;
        TempPosition.x = NewPos_.x;
        transform.position = TempPosition;

        if (!isFrontDirection)
        {
            isFrontDirection = true;
            Vector3 FrontDirection = transform.rotation.eulerAngles;
            FrontDirection.y = 90;
            transform.rotation = Quaternion.Euler(FrontDirection);
        }
    }
}
