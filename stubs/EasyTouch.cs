// Stand-in for the EasyTouch touch-input asset, which no registry here serves: own code written
// from PlayerController's calls. The host puts fingers on objects and lifts them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Touch input: a finger put on an object raises On_TouchStart once, then On_TouchDown every
/// frame from this component's Update while it stays, and On_TouchUp when it is lifted.
/// </summary>
public class EasyTouch : MonoBehaviour
{
    public delegate void TouchHandler(Gesture gesture);

    public static event TouchHandler On_TouchStart;
    public static event TouchHandler On_TouchDown;
    public static event TouchHandler On_TouchUp;

    private static readonly Dictionary<int, GameObject> fingers = new Dictionary<int, GameObject>();

    public static GameObject GetCurrentPickedObject(int fingerIndex) => fingers.GetValueOrDefault(fingerIndex);

    /// <summary>Host: puts finger fingerIndex on the object.</summary>
    public static void Touch(int fingerIndex, GameObject pickObject)
    {
        fingers[fingerIndex] = pickObject;
        On_TouchStart?.Invoke(new Gesture { fingerIndex = fingerIndex, pickObject = pickObject });
    }

    /// <summary>Host: lifts finger fingerIndex.</summary>
    public static void Lift(int fingerIndex)
    {
        if (fingers.Remove(fingerIndex, out var picked))
            On_TouchUp?.Invoke(new Gesture { fingerIndex = fingerIndex, pickObject = picked });
    }

    void Update()
    {
        foreach (var finger in fingers.ToList())
        {
            On_TouchDown?.Invoke(new Gesture { fingerIndex = finger.Key, pickObject = finger.Value });
        }
    }

    void OnDestroy()
    {
        // The touches tracked go with the asset's object, as on a scene load.
        fingers.Clear();
    }
}

/// <summary>One touch: the finger and the object under it.</summary>
public class Gesture
{
    public int fingerIndex;
    public GameObject pickObject;
}
