/*
 * Component whose Start method does nothing when attached to an object.
 */
using UnityEngine;

public class TestStart : MonoBehaviour
{
    void Start()
    {
    }
}
