using UnityEngine;

/// <summary>
/// The rider's vehicle: a body that the rear wheel drives along the track (x) and that leans back
/// and forward about z.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour
{
  void Awake()
  {
    // The last instance to awaken becomes Instance.
    Instance = this;

    // The wheels stay frozen until UnFreezeWheels, so the vehicle can't roll during the countdown.
    rearWheel.freezeRotation = true;
  }


  void Start()
  {
    // The track is flat: the height the body starts at is where the wheels meet the ground.
    _GroundHeight = body.transform.position.y;

    CameraController.Instance.ResetCamera(body.transform);
  }


  void FixedUpdate()
  {
    Vector3 velocity  = body.velocity;

    if (isControllable && !rearWheel.freezeRotation)
    {
      // The brake holds the rear wheel; otherwise the throttle spins it and it drives the body.
      if (brake)
      {
        rearWheel.angularVelocity = Vector3.zero;
        velocity.x  *= 1 - _BrakeGrip * Time.deltaTime;
      }
      else if (accelerate)
      {
        rearWheel.angularVelocity = new Vector3(0, 0, -_WheelSpin);
        velocity.x  += _Power * Time.deltaTime;
      }

      // Left leans back (front up), right leans forward.
      body.angularVelocity  = new Vector3(0, 0, leftORright ? (left ? _LeanSpeed : -_LeanSpeed) : 0);
    }
    else
    {
      body.angularVelocity  = Vector3.zero;
    }

    velocity.x  *= 1 - _Friction * Time.deltaTime;

    // The physics here has no gravity and no ground contact, so the body falls back to the ground
    // height itself and rests there.
    Vector3 position  = body.transform.position;
    if (position.y > _GroundHeight)
    {
      velocity.y  -= 9.81f * Time.deltaTime;
    }
    else if (velocity.y < 0)
    {
      velocity.y              = 0;
      body.transform.position = new Vector3(position.x, _GroundHeight, position.z);
    }

    body.velocity = velocity;
  }


  public void Crashed()
  {
    crash           = true;
    isControllable  = false;

    MenuManager.Instance.Crashed();
  }


  public void Boost(float amount)
  {
    body.velocity *= amount;
  }


  public void UnFreezeWheels()
  {
    rearWheel.freezeRotation  = false;
  }


  public static Motorcycle_Controller Instance;

  public Rigidbody  body;
  public Rigidbody  rearWheel;

  public bool       crash;
  public bool       isControllable  = true;

  public bool       accelerate;
  public bool       brake;
  public bool       left;
  public bool       right;
  public bool       leftORright;

  public float      _Power          = 6.0f;
  public float      _Friction       = 0.3f;
  public float      _BrakeGrip      = 3.0f;
  /// <summary>Radians a second.</summary>
  public float      _LeanSpeed      = 2.0f;
  public float      _WheelSpin      = 20.0f;

  private float     _GroundHeight;
}
