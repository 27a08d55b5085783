/*
 * Bobs an object around its starting local position. On each enabled axis a timer loops over its
 * period, the curve is sampled at the fraction of the period that has passed, and the result
 * scales a fraction of the screen size to give the offset. A disabled axis keeps its current local
 * value.
 */
using UnityEngine;

public class TransformImage : MonoBehaviour {

    [SerializeField]
    private bool enableVertical;
    [SerializeField]
    private bool enableHorizontal;

    [SerializeField]
    private float _verticalTime = 4;
    [SerializeField]
    private float _horizontalTime = 4;

    [SerializeField]
    private float _deltaVertical = 0.1f;
    [SerializeField]
    private float _deltaHorizontal = 0.1f;

    [SerializeField]
    private AnimationCurve _vertical;
    [SerializeField]
    private AnimationCurve _horizontal;

    private float _verticalTimer = 0;
    private float _horizontalTimer = 0;

    private Transform _transform;

    private Vector3 _originPosition = Vector3.zero;

    // Use this for initialization
    void Awake ()
    {
        _transform = GetComponent<Transform>();
        // Captured once in Awake, so offsets stay relative to the position the object had in the
        // scene.
        _originPosition = _transform.localPosition;
	}

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update () {

        ProcesMovement();
    }

    private void ProcesMovement()
    {
        Vector3 pos = _transform.localPosition;

        if (enableVertical)
        {
            _verticalTimer += Time.deltaTime;
            // The wrap happens before T is computed, so the sampled fraction stays within 0..1
            // each frame.
            if(_verticalTimer > _verticalTime)
            {
                _verticalTimer -= _verticalTime;
            }

            float currentT = _verticalTimer / _verticalTime;
            // Example: a curve value of 1, _deltaVertical 0.1 and a screen height of 1080 give an
            // offset of 108 units up.
            float offset = _vertical.Evaluate(currentT) * (_deltaVertical * Screen.height);

            pos.y = _originPosition.y + offset;
        }

        if (enableHorizontal)
        {
            _horizontalTimer += Time.deltaTime;
            if (_horizontalTimer > _horizontalTime)
            {
                _horizontalTimer -= _horizontalTime;
            }

            float currentT = _horizontalTimer / _horizontalTime;
            float offset = _horizontal.Evaluate(currentT) * (_deltaHorizontal * Screen.width);

            pos.x = _originPosition.x + offset;
        }

        _transform.localPosition = pos;
    }
}
