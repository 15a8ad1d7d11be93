/*
 * MonoBehaviour with empty Start and Update; adding it changes nothing.
 */
using FistVR;
using UnityEngine;

public class MagPosChange : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
