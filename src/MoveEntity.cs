/*
 * Moves a segmented creature over a sphere centered at the world origin and drags its body
 * sections behind the head. Each FixedUpdate, unless paused, UpdateTail places every section along
 * a recorded history of head positions, then UpdatePosition rotates the head around the origin
 * toward the steering direction set by SetNewPosition. Once the head holds a straight course,
 * UpdatePosition adds a sideways sine wiggle. The scale property resizes the sections and rescales
 * their spacing on the path.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

public class MoveEntity : GameEntity
{
    [SerializeField] private Rigidbody _rb;
    [SerializeField] private float _speed = 1.0f;
    [SerializeField] private float _smoothTime = 0.1f;
    /// <summary>
    /// Body rigidbodies ordered from the head backward; Awake indexes sections 0 and 1, so it needs
    /// at least two.
    /// </summary>
    [SerializeField] private List<Rigidbody> _sections = new List<Rigidbody>();
    /// <summary>
    /// Rest distances measured in Awake, each from the previous section, the first from this
    /// transform.
    /// </summary>
    private List<float> _distance = new List<float>();
    /// <summary>
    /// Spacing used on the path: rest distance times scale times GetDiffDistance(scale).
    /// </summary>
    private List<float> _currentDistance = new List<float>();
    private List<Vector3> _positionsSegment = new List<Vector3>();
    [SerializeField] private float _segmentSpacing = 0.1f;

    private Vector3 _currentDirection = Vector3.left;
    private Vector3 _axis = Vector3.zero;
    private Vector3 _tangentDirection = Vector3.zero;
    private float _speedTurn = 150;
    private float _smoothAngleVal;

    private float _minSizeSection;
    [SerializeField] private Transform _sectionParent;
    
    [SerializeField] private float _diffSin = 0.1f;
    [SerializeField] private float _speedSin = 3f;
    private bool _isChangeAngle;
    private float _currentTimeSin;
    [SerializeField] private float _timeSinPauseMax = 1f;
    private float _timeSinPause;
    [SerializeField] private float _scale = 1f;
    
    private const float _minScale = 0.5f;
    private const float _maxScale = 2.0f;
    private Vector3 _sinDirection = Vector3.zero;
    
    /// <summary>
    /// Head bone axis toward the second section, kept in the head's local space so it turns with
    /// the head.
    /// </summary>
    private Vector3 _headBoneAxisStart;
    /// <summary>
    /// Setting clamps to 0.5..2 and immediately resizes sections and spacing.
    /// </summary>
    public float scale {
        get { return _scale; }
        set {
            _scale = Mathf.Clamp(value, _minScale, _maxScale);
            UpdateScale();
        }
    }

    void Awake() {

        for (int i = 0; i < _sections.Count; i++) {
            Rigidbody section = _sections[i];
            if (i == 0) {
                _distance.Add(Vector3.Distance(section.transform.position, transform.position));
                _currentDistance.Add(Vector3.Distance(section.transform.position, transform.position) *
                                     (_scale * GetDiffDistance(_scale)));
            }
            else {
                _distance.Add(Vector3.Distance(section.transform.position, _sections[i - 1].position));
                _currentDistance.Add(Vector3.Distance(section.transform.position, _sections[i - 1].position) *
                                     (_scale * GetDiffDistance(_scale)));
            }

            _positionsSegment.Add(_sections[i].position);

            _sections[i].transform.localScale = Vector3.one * _scale * 10;
        }

        Vector3 headAxis = _sections[1].transform.position - _sections[0].transform.position;
        _headBoneAxisStart = _sections[0].transform.InverseTransformDirection(headAxis);
    }

    public void AddScale(float value) {
        scale += value;
        UpdateScale();
    }

    /// <summary>
    /// Maps 0..1 linearly onto the scale range: 0 gives 0.5, 1/3 gives 1, 1 gives 2.
    /// </summary>
    public void SetScalePercent(float value) {
        scale = 1.5f * value + 0.5f;
        UpdateScale();
    }

    private void UpdateScale() {
        for (int i = 0; i < _sections.Count; i++) {
            _sections[i].transform.localScale = Vector3.one * _scale * 10;
            _currentDistance[i] = _distance[i] * (_scale * GetDiffDistance(_scale));
        }
    }

    /// <summary>
    /// Shrinks gaps as scale grows: 1.4 at 0.5, 1 at 1, 0.5 at 2, so spacing factors are 0.7, 1 and
    /// 1.
    /// </summary>
    private float GetDiffDistance(float scale) {
        if (scale < 1) {
            return Mathf.Lerp(1.4f, 1f, (scale - 0.5f) / 0.5f);
        }

        return Mathf.Lerp(1f, 0.5f, scale - 1f);
    }

    /// <summary>
    /// Projects the direction to the target onto the tangent plane at the head; a near-zero result
    /// keeps the previous heading.
    /// </summary>
    public void SetNewPosition(Vector3 groundPos) {
        var normalized = transform.position.normalized;
        var nextVector3 = Vector3.ProjectOnPlane((groundPos - transform.position).normalized, normalized);

        if (nextVector3.sqrMagnitude > 1e-4f) {
            _tangentDirection = nextVector3.normalized;
        }
    }

    void FixedUpdate() {
        if (_isPaused) {
            return;
        }

        UpdateTail();
        UpdatePosition();
    }

    private void UpdateTail() {
        // Head position is recorded every step, even at rest; zero-length gaps are skipped below.
        _positionsSegment.Insert(0, transform.position);

        int maxSamples = _sections.Count * 500;
        if (_positionsSegment.Count > maxSamples) {
            _positionsSegment.RemoveRange(maxSamples, _positionsSegment.Count - maxSamples);
        }

        // Shared across sections, so each search resumes at the segment where the previous section
        // was placed, with distance restarting from that segment's start.
        int sampleIndex = 0;

        for (int i = 0; i < _sections.Count; i++) {
            float dist = 0f;
            float targetDist = _currentDistance[i];

            // If history runs out before the target distance, this section and all later ones stay
            // put this step.
            while (sampleIndex < _positionsSegment.Count - 1) {
                float segLen = Vector3.Distance(_positionsSegment[sampleIndex], _positionsSegment[sampleIndex + 1]);


                if (segLen < 1e-5f) {
                    sampleIndex++;
                    continue;
                }

                // Target lies in this segment: for dist 0.3, segLen 0.4 and target 0.5, t is 0.5.
                if (dist + segLen >= targetDist) {
                    float t = (targetDist - dist) / segLen;
                    Vector3 interpPos =
                        Vector3.Lerp(_positionsSegment[sampleIndex], _positionsSegment[sampleIndex + 1], t);

                    if (i < _sections.Count) {
                        // Head aims its stored bone axis opposite the heading, the last section
                        // aims down toward the previous one, middle sections aim up toward the
                        // next; a degenerate direction breaks out without moving the section.
                        Quaternion aimedRotation = Quaternion.identity;

                        if (i == 0) {
                            Vector3 desiredDir = -_currentDirection;
                            if (desiredDir.sqrMagnitude < 1e-4f) break;
                            desiredDir.Normalize();

                            aimedRotation = Quaternion.FromToRotation(
                                _sections[i].rotation * _headBoneAxisStart,
                                desiredDir
                            );
                        }
                        else if (i == _sections.Count - 1) {
                            Vector3 segDir = _sections[i].position - _sections[i - 1].position;
                            if (segDir.sqrMagnitude < 1e-4f) break;
                            segDir.Normalize();

                            aimedRotation = Quaternion.FromToRotation(
                                _sections[i].rotation * Vector3.down,
                                -segDir
                            );
                        }
                        else {
                            Vector3 desiredDir = (_sections[i + 1].position - interpPos);
                            if (desiredDir.sqrMagnitude < 1e-4f) break;
                            desiredDir.Normalize();

                            aimedRotation = Quaternion.FromToRotation(
                                _sections[i].rotation * Vector3.up,
                                desiredDir
                            );
                        }

                        // FromToRotation gives only the change from the current axis, so it is
                        // applied on top of the present rotation.
                        var forwardRotation = aimedRotation * _sections[i].rotation;

                        _sections[i].MoveRotation(forwardRotation);
                    }

                    _sections[i].MovePosition(interpPos);
                    break;
                }
                else {
                    dist += segLen;
                    sampleIndex++;
                }
            }
        }
    }

    private void UpdatePosition() {
        var position = transform.position;
        var normalized = position.normalized;
        // The tangent plane changes as the head moves, so the steering direction is re-projected
        // every step.
        _tangentDirection = Vector3.ProjectOnPlane(_tangentDirection, normalized);
        _currentDirection = Vector3.RotateTowards(_currentDirection, _tangentDirection,
            _speedTurn * Mathf.Deg2Rad * Time.fixedDeltaTime, _speedTurn * Time.fixedDeltaTime);
        _currentDirection = Vector3.ProjectOnPlane(_currentDirection, normalized);

        // The wiggle runs only after the heading has stayed aligned longer than _timeSinPauseMax.
        if (!_isChangeAngle && _timeSinPause > _timeSinPauseMax) {
            Vector3 side = Vector3.Cross(_currentDirection, normalized);
            // The offset is perpendicular to the heading within the surface and peaks at plus or
            // minus _diffSin.
            var sinOffset = Mathf.Sin(_currentTimeSin *_speedSin) * _diffSin;
            _currentTimeSin += Time.fixedDeltaTime;
            _sinDirection = side * sinOffset;
        }
        
        Vector3 finalDirection = _currentDirection + _sinDirection;
        finalDirection = Vector3.ProjectOnPlane(finalDirection, normalized);

        // Rotating about an axis perpendicular to both the surface normal and the travel direction
        // moves the head forward along a great circle by _speed degrees per second, keeping its
        // distance from the origin.
        _axis = Vector3.Cross(transform.position.normalized, finalDirection).normalized;

        Quaternion deltaRotation = Quaternion.AngleAxis(_speed * Time.fixedDeltaTime, _axis);

        Vector3 nextPosition = deltaRotation * transform.position;
        _rb.MovePosition(nextPosition);

        Vector3 newNormal = nextPosition.normalized;

        // Faces the travel direction with up along the new surface normal.
        Quaternion newRotation = Quaternion.LookRotation(finalDirection, newNormal);

        _rb.MoveRotation(newRotation);
        
        // Aligned within about 8 degrees (cosine 0.99): pause time accumulates until the wiggle
        // may start.
        if (Vector3.Dot(_currentDirection.normalized, _tangentDirection) > 0.99f) {
            _isChangeAngle = false;
            if (_timeSinPause < _timeSinPauseMax) {
                _timeSinPause += Time.fixedDeltaTime;
                return;
            }
        }
        else {
            // Still turning: the wiggle resets so it restarts from phase zero after the next
            // pause.
            _isChangeAngle = true;
            _currentTimeSin = 0f;
            _timeSinPause = 0;
            _sinDirection = Vector3.zero;
        }
    }
}
