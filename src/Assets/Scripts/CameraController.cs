using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController CameraRef;

    public Vector3[] CameraPositions; //camera positions along the loop
    public float MoveSpeed = 2.0f;

    private int TargetPositionIndex;
    private Transform TargetCar;

    void Awake()
    {
        CameraRef = this;
    }

    // Update is called once per frame
    void Update()
    {
        //glide to the target position
        transform.position = Vector3.Lerp(transform.position, CameraPositions[TargetPositionIndex], MoveSpeed * Time.deltaTime);

        //keep facing the taxi
        if (TargetCar != null)
        {
            transform.LookAt(TargetCar);
        }
    }

    public void SetTargetCar(GameObject Car_)
    {
        TargetCar = Car_.GetComponent<CarController>().GetTransform();
    }

    public void SetTargetPosition(int Index_)
    {
        TargetPositionIndex = Index_;
    }

    public void ResetCameraToDefault()
    {
        TargetPositionIndex = 0;
        transform.position = CameraPositions[0];
    }
}
