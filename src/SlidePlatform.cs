/*
 * Holds a slide speed value for a platform and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class SlidePlatform : MonoBehaviour
{
    public float slideSpeedPower;
}
