/*
 * Decides an enemy's ground goal and sends it through OnUpdatePositionGround every unpaused frame.
 * While a target is set, the goal is the target's position. Otherwise the enemy patrols: it picks
 * random points near its start position and keeps sending the current one, moving a marker object
 * spawned on Start to each new point.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyController : GameEntity
{
    [SerializeField]
    private Transform _target;
    
    [SerializeField]
    private float _radius = 1;

    private Vector3 _startPosition;

    private Vector3 _currentPos = Vector3.zero;

    private float _angle;

    [SerializeField]
    private GameObject _targetPrefab;

    private GameObject _targetObject;

    public UnityEvent<Vector3> OnUpdatePositionGround = new UnityEvent<Vector3>();

    [SerializeField]
    private Transform _enemy;

    public Transform target
    {
        set => _target = value;
    }

    [SerializeField]
    private MoveEntity _moveEntity;
    
    public MoveEntity moveEntity => _moveEntity;

    private protected override void Start()
    {
        base.Start();
        _startPosition = _enemy.position;
        _currentPos = _startPosition;
        _targetObject = Instantiate(_targetPrefab);
    }

    private void Update()
    {
        if(_isPaused)
        {
            return;
        }

        Follow();
        Patrol();
    }

    private void Follow()
    {
        if(_target == null)
        {
            return;
        }

        OnUpdatePositionGround?.Invoke(_target.position);
    }

    private void Patrol()
    {
        if(_target != null)
        {
            return;
        }

        // A new patrol point is chosen only once the enemy is within 0.1 of the current one. On
        // the first frame _currentPos equals the start position, so a point is picked at once if
        // the enemy has not moved.
        if(Vector3.Distance(_currentPos, _enemy.position) < 0.1f)
        {
            Vector3 axis = _startPosition.normalized;

            Vector3 tangent1 = Vector3.Cross(axis, Vector3.up);

            // The cross product with up vanishes when the start lies on the vertical axis, so
            // right is used instead.
            if (tangent1.sqrMagnitude < 0.001f)
            {
                tangent1 = Vector3.Cross(axis, Vector3.right);
            }

            tangent1.Normalize();

            Vector3 tangent2 = Vector3.Cross(axis, tangent1);

            _angle = Random.Range(0f, Mathf.PI * 2f);

            // Cos and sin of a random angle give a random direction in the plane tangent to the
            // sphere at the start point, which is then offset by _radius.
            Vector3 randomTangent =
                tangent1 * Mathf.Cos(_angle) +
                tangent2 * Mathf.Sin(_angle);

            Vector3 pointOnTangentPlane =
                _startPosition + randomTangent * _radius;

            // The offset point is pushed back out to distance 4.95 from the origin.
            Vector3 pointOnSphere = pointOnTangentPlane.normalized * 4.95f;

            _currentPos = pointOnSphere;

            if(_targetObject != null)
            {
                _targetObject.transform.position = _currentPos;
            }
        }

        OnUpdatePositionGround?.Invoke(_currentPos);
    }
}
