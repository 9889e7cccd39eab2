using UnityEngine;

public static class Constants 
{
    //maximum 3 cars on respective lane
    public const int MaxCarsPerLane = 3;

    //Maximum 7 cars on all lanes, take care only traffic not player car
    public const int MaxCarDensityAllLanes = 7;



    //Directions
    public const int Right_Direction = 1;
    /// <summary>
    /// TrafficController sends lanes with any value other than Left_Direction to the right.
    /// </summary>
    public const int Left_Direction = 2;

    //Ai car Spawn time
    public const float AiCarSpawn_mintime = 0.5f;
    /// <summary>
    /// Seconds between traffic spawns; each next gap is drawn between these two bounds.
    /// </summary>
    public const float AiCarSpawn_maxtime = 2.0f;

    //Ai Car speed
    public const float AiCarSpeed_Min = 10.0f;
    public const float AiCarSpeed_Max = 30.0f;


    //Towing Time
    public const float TOWINGTIME = 5.0f;

    public const int SplashScreen = 0;
    public const int GarageScreen = 1;
    public const int ModeSelectionScreen = 2;
    public const int LoadingScreen = 3;
    public const int GameplayScreen = 4;

}
