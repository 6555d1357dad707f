/*
 * Keeps the camera over a target on a sphere around the origin. The goal point is _distance out
 * along the target's radius, shifted by _offset along world forward projected onto the tangent
 * plane. The camera eases toward that goal, then looks at the target with its up axis leaning
 * outward along the target's radius.
 */
using UnityEngine;

public class FollowCamera : GameEntity
{
    [SerializeField]
    private Transform _target;

    [SerializeField]
    private float _distance = 5;

    private Vector3 _smoothVel = Vector3.zero;
    
    [SerializeField]
    private float _smoothTime = 0.2f;

    [SerializeField]
    private float _offset;
    
    private protected override void Start()
    {
        base.Start();
        // A smooth time of zero on Start moves the camera straight to its goal instead of easing
        // in.
        Calc(0);
    }

    private void Calc(float time)
    {
        Vector3 dirFrom = _target.position.normalized;

        Vector3 forward = Vector3.ProjectOnPlane(Vector3.forward, dirFrom).normalized;

        Vector3 newPos = _target.position + dirFrom * _distance + forward * _offset;

        Vector3 position = Vector3.SmoothDamp(transform.position, newPos, ref _smoothVel, time);
        transform.position = position;

        Vector3 dirTo = (_target.position - transform.position).normalized;

        Vector3 right = Vector3.Cross(dirFrom, dirTo).normalized;
        // Up is the part of the outward radius perpendicular to the view direction, so the surface
        // appears below the target.
        Vector3 up = Vector3.Cross(dirTo, right);

        transform.rotation = Quaternion.LookRotation(dirTo, up);
    }

    private void LateUpdate()
    {
        if(_isPaused)
        {
            return;
        }

        Calc(_smoothTime);
    }
}
