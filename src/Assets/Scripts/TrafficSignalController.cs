using UnityEngine;

public class TrafficSignalController : MonoBehaviour
{
    public bool TrafficSignalRoad_1; //true refers to red light active
    public bool TrafficSignalRoad_2;
    public bool TrafficSignalRoad_3;

    /// <summary>
    /// Set in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static TrafficSignalController TrafficSignalRef;

    private void Awake()
    {
        TrafficSignalRef = this;
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool isTrafficSignalActive(int RoadID_)
    {
        if(RoadID_ == 1)
        {
            return TrafficSignalRoad_1;
        }
        if(RoadID_ == 2)
        {
            return TrafficSignalRoad_2;
        }
        if(RoadID_ == 3)
        {
            return TrafficSignalRoad_3;
        }

        // Unknown road IDs read as no red light, so spawning is not blocked.
        return false;
    }
}
