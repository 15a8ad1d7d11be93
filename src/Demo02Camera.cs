/*
 * Smoothly follows a target from above and behind, then looks at a point followHeight above it. It
 * runs in LateUpdate, after movement, so it uses this frame's target position.
 */
using UnityEngine;

public class Demo02Camera : MonoBehaviour
{
    public Transform follow;
    private Vector3 targetPosition;
    private Vector3 followPosition;

    public float followHeight = 1.3f;

    public float distanceAway = 5f;
    
    public float distanceUp = 2f;

    public float smooth = 1f;
    
    public bool Inverse = false;
    
    private float rotateSpeed = 2;
    
    private float[] distanceArray = {0.8f,0.6f,0.4f,0.2f};
    
    private Vector3 forward;

    public Vector3 cameraRot;

    private Vector3 cameraPitch;
    private Quaternion rotSpeed;
    void Start()
    {
        cameraPitch = Vector3.zero;
        cameraRot = Vector3.zero;
        forward = Vector3.forward;
        followPosition = Vector3.zero;
        
        Application.targetFrameRate = 10;
    }

    void LateUpdate()
    {
        followPosition.y = followHeight;
        
        float distanceAwayFocus = distanceAway;
        
        // forward stays Vector3.forward, so the offset is in world axes, not the target's facing.
        // With the defaults, the goal is 2 up and 5 back along world Z, or 5 ahead when Inverse is
        // set.
        targetPosition = follow.position + Vector3.up * distanceUp
        + (Inverse ? 1 : -1) * forward * distanceAwayFocus;
        
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * smooth);

        transform.LookAt(follow.position + followPosition);
   
    }
}
