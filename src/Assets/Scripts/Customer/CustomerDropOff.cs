using UnityEngine;

/// <summary>
/// Holds no state or logic.
/// </summary>
public class CustomerDropOff : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //unused
    }

    // Update is called once per frame
    void Update()
    {
        //unused
    }
}
