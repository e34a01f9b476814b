/*
 * Drives a Rigidbody car from four boolean inputs. Each frame it updates movement, wheel spin,
 * engine audio, brake lights and a tachometer needle. Start caches components and the starting
 * local pose, which Reset restores. Other methods toggle the headlights, horn and radio, and any
 * collision plays a crash sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Car : MonoBehaviour
{
    public Transform[] wheels;
    public bool inputForward;
    public bool inputBackward;
    public bool inputRight;
    public bool inputLeft;

    public Renderer rendererLightsFront;
    public Renderer rendererLightsBack;
    public AudioSource klakson;
    public AudioClip crash;
    public AudioSource radio;

    public float acceleration = 0.1f;
    public float decceleration = 0.1f;
    public Vector3 wheelRotation = new Vector3(0f, 0f, 1f);
    public float audioPitchMultiply = 4f;
    public float minAudioVolume = 0.1f;
    public bool changeAudioPitch;
    public bool UseNitro;
    public bool canUseNitro;

    public Image imageTachoArrow;

    private Rigidbody rb;
    private AudioSource audioSource;

    private Vector3 initialPosition;
    private Quaternion initialRotation;

    private Animator animator;

    /// <summary>
    /// Maps -1/0/1 to left/none/right; any other value clears both flags.
    /// </summary>
    public void SetInputHorizontal(int value)
    {
        inputRight = value == 1;
        inputLeft = value == -1;
    }

    public void SetInputVertical(int value)
    {
        inputForward = value == 1;
        inputBackward = value == -1;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
        animator = GetComponentInChildren<Animator>();

        initialPosition = transform.localPosition;
        initialRotation = transform.localRotation;
    }

    void Update()
    {
        UpdateMovement();
    }

    void UpdateMovement()
    {
        // Calculate forward direction
        float dir = 0f;
        // Backward is checked last, so holding both gives -decceleration; nitro doubles forward
        // acceleration only.
        if (inputForward)
        {
            dir = acceleration;
            if (UseNitro)
            {
                dir = acceleration * 2;
            }
        }
        if (inputBackward)
        {
            dir = -decceleration;
        }

        // Calculate horizontal direction
        float horizontal = 0f;
        // Left is checked last, so holding both turns left.
        if (inputRight)
        {
            horizontal = 1;
        }
        if (inputLeft)
        {
            horizontal = -1;
        }

        // Rotate car accordingly
        Quaternion newRotation = transform.rotation;
        float rotateMultiply = 0.3f;
        if (UseNitro)
        {
            rotateMultiply = 0.07f;
        }
        // Turn rate scales with speed and dir, so reversing flips the steering. With no throttle
        // dir is 0, so a coasting car does not turn. Nitro lowers the multiplier from 0.3 to 0.07.
        newRotation *= Quaternion.Euler(Vector3.up * horizontal * Time.deltaTime * rb.velocity.magnitude * dir * rotateMultiply);
        rb.MoveRotation(newRotation);

        // Move car
        rb.AddForce(transform.forward * dir * Time.deltaTime);
        foreach (Transform wheel in wheels)
        {
            // Spin follows speed magnitude only, so the wheels turn the same way when reversing.
            wheel.Rotate(wheelRotation * rb.velocity.magnitude * Time.deltaTime * 360);
        }

        // Audio pitch change
        if (changeAudioPitch)
        {
            // Pitch is speed times audioPitchMultiply, floored at 0.5; e.g. speed 0.05 gives 0.2,
            // raised to 0.5.
            float newPitch = rb.velocity.magnitude * audioPitchMultiply;
            if (newPitch < 0.5f)
            {
                newPitch = 0.5f;
            }
            audioSource.pitch = newPitch;
        }
        // Volume is twice the speed, floored at minAudioVolume; e.g. speed 0.02 gives 0.04, raised
        // to the default 0.1.
        float newVolume = rb.velocity.magnitude * 2;
        if (newVolume < minAudioVolume)
        {
            newVolume = minAudioVolume;
        }
        audioSource.volume = newVolume;

        // Backward lights
        if (rendererLightsBack != null)
        {
            // .material gives this renderer its own material instance; brake lights show at alpha
            // 0.5 only while reversing.
            Color tempColor = rendererLightsBack.material.color;
            tempColor.a = 0f;
            if (inputBackward)
            {
                tempColor.a = 0.5f;
            }
            rendererLightsBack.material.color = tempColor;
        }

        float defaultAlpha = 0.3f;
        if (horizontal != 0)
        {
            defaultAlpha = 0.5f;
        }
        if (UseNitro)
        {
            defaultAlpha = 1f;
        }

        // Tacho
        if (imageTachoArrow)
        {
            // The needle angle falls from 80 degrees by 150 per unit of Speed; e.g. Speed 0.4
            // gives 80 - 60 = 20.
            float arrowZ = 80 - (Speed * 150);
            imageTachoArrow.transform.localEulerAngles = new Vector3(0, 0, arrowZ);
        }
    }

    /// <summary>
    /// Reports 0 while reverse is held, so the needle rests when backing up; otherwise it is the
    /// Rigidbody's speed.
    /// </summary>
    public float Speed
    {
        get
        {
            if (inputBackward)
            {
                return 0f;
            }

            return rb.velocity.magnitude;
        }
    }

    /// <summary>
    /// Restores the pose captured in Start and clears velocity and inputs, so the car does not keep
    /// driving after a reset.
    /// </summary>
    public void Reset()
    {
        transform.localPosition = initialPosition;
        transform.localRotation = initialRotation;
        rb.velocity = Vector3.zero;
        radio.Pause();

        inputForward = false;
        inputBackward = false;
        inputRight = false;
        inputLeft = false;
    }

    public void Lights()
    {
        Color tempColor = rendererLightsFront.material.color;
        // Alpha exactly 0 turns the lights on at 0.5, and any other alpha turns them off.
        if (tempColor.a == 0f)
        {
            tempColor.a = 0.5f;
        }
        else
        {
            tempColor.a = 0f;
        }
        rendererLightsFront.material.color = tempColor;
    }

    public void Klakson()
    {
        klakson.Play();
        // Needs a child Animator with a horn trigger; Start takes the first one found.
        animator.SetTrigger("horn");
    }

    void OnCollisionEnter(Collision collision)
    {
        audioSource.PlayOneShot(crash);
    }

    public void PlayRadio()
    {
        if (!radio.isPlaying)
        {
            radio.Play();
        }
        else
        {
            radio.Pause();
        }
    }
}
