/*
 * A pickupable object that wanders over the surface of a sphere centred on the world origin, can
 * split in two, and can be carried after a target transform. On Start it adds one to its feature's
 * amount, and Pickup takes that one away again before hiding the object. FixedUpdate runs the
 * wandering move unless the transport flag is set, in which case it runs the follow move; both
 * stop while paused.
 */
using System.Collections;
using UnityEngine;

public class Cell : GameEntity, IPickupable, IDivisionable, ITransportable
{
    [SerializeField]
    private FeatureType _featureType;

    private FeatureData _featureData;

    private bool _isPicked;

    [SerializeField]
    private float _speed;

    [SerializeField]
    private Rigidbody _rb;

    private bool _isTransportation;

    private Transform _targetFollow;
    private Vector3 _followVelocity;

    private float _timeFollow = 0.3f;

    private bool _isDivision;

    private Vector3 _direction = Vector3.zero;

    private protected override void Start()
    {
        base.Start();
        _featureData = GameManager.instance.Features.GetFeature(_featureType);
        // Start also runs on clones made by Division, so each clone counts itself once.
        _featureData.Change(1);
        SetDirectionAndSpeed();
    }

    private void SetDirectionAndSpeed()
    {
        Vector3 pos = transform.position.normalized;
        Vector3 randomDirection = Random.onUnitSphere;
        // Projecting the random vector onto the plane perpendicular to the radius gives a starting
        // heading along the surface.
        _direction = Vector3.ProjectOnPlane(randomDirection, pos).normalized;
        _speed = Random.Range(1f, 5f);
    }

    public void Pickup()
    {
        // Keeps a repeated pickup from subtracting from the feature amount twice.
        if(_isPicked)
        {
            return;
        }

        _isPicked = true;
        _featureData.Change(-1);
        gameObject.SetActive(false);
    }

    public void Division()
    {
        StartDivision();
        // Both this cell and the clone get the division cooldown, so an overlapping divider
        // trigger cannot split either of them again straight away.
        Cell newCell = Instantiate(gameObject, transform.parent).GetComponent<Cell>();
        newCell.StartDivision();
        newCell.transform.position = transform.position;
        newCell.transform.rotation = transform.rotation;
        newCell.SetDirectionAndSpeed();
    }

    public void StartDivision()
    {
        _isDivision = true;
        StartCoroutine(ResetDivision());
    }

    public bool GetTrueDivision() => !_isDivision;

    private IEnumerator ResetDivision()
    {
        float time = 0;
        // Half a second of unpaused time must pass; frames spent paused add nothing.
        while(time < 0.5f)
        {
            yield return new WaitForEndOfFrame();

            if(_isPaused == false)
            {
                time += Time.deltaTime;
            }
        }

        _isDivision = false;
    }

    public bool GetTrueTransport() => !_isTransportation;

    public void Drop()
    {
        SetDirectionAndSpeed();
        _isTransportation = false;
    }

    public void StartTransport(Transform targetFollow)
    {
        _targetFollow = targetFollow;
        _isTransportation = true;
    }

    public void EndTransport(Transform targetFollow)
    {
        _targetFollow = targetFollow;
    }

    public object GetTypeNeed() => _featureType;

    private void FixedUpdate()
    {
        if(_isPaused)
        {
            return;
        }

        MoveSphere();
        Transportation();
    }

    private void Transportation()
    {
        if(_isTransportation == false)
        {
            return;
        }
        
        if(!_targetFollow)
        {
            return;
        }

        // SmoothDamp eases toward the target over about _timeFollow seconds, carrying speed from
        // one step to the next in _followVelocity.
        Vector3 newPosition = Vector3.SmoothDamp(transform.position, _targetFollow.position, ref _followVelocity, _timeFollow);
        _rb.MovePosition(newPosition);
    }

    private void MoveSphere()
    {
        if(_isTransportation)
        {
            return;
        }

        if (_direction == Vector3.zero)
        {
            return;
        }

        Vector3 pos = transform.position.normalized;
        _direction = Vector3.ProjectOnPlane(_direction, pos);

        Vector3 axis = Vector3.Cross(pos, _direction).normalized;
        // Rotating the position about the axis perpendicular to both the radius and the heading
        // moves the cell along a great circle at _speed degrees per second, keeping its distance
        // from the origin. For example, speed 3 with a 0.02 s step turns 0.06 degrees.
        Quaternion rotation = Quaternion.AngleAxis(_speed * Time.fixedDeltaTime, axis);

        Vector3 nextPos = rotation * transform.position;
        _rb.MovePosition(nextPos);

        Vector3 normal = nextPos.normalized;
        
        Quaternion moveRotation = Quaternion.LookRotation(_direction, normal);
        _rb.MoveRotation(moveRotation);
    }
}
