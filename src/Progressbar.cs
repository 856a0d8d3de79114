using UnityEngine;

/// <summary>
/// A bar filled to value, from 0 to 1.
/// </summary>
public class Progressbar : MonoBehaviour
{
    public float value;
}
