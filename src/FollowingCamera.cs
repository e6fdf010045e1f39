/*
 * Follows a target at a fixed offset and tweens two cameras' field of view together, with a focus
 * mode that hands position control to a zoom tween. InitialCameraPosition sets rotation, offset
 * and field of view from GameValues. SetFOV and SetFOVImmediate keep DeadPlayerDisplayCamera's
 * view matched to the main camera. ZoomOnPlayer sets isFocus so LateUpdate stops moving the
 * camera, and SetFOVImmediate clears that flag again.
 */
using DG.Tweening;
using SleekRender;
using UnityEngine;

public class FollowingCamera : MonoBehaviour
{
    private static FollowingCamera instance;

    public static FollowingCamera Instance
    {
        get { return instance; }
    }

    public Transform target;
    public Vector3 offset;

    public float smoothSpeed = 0.125f;

    float shake = 1f;
    float shakeAmount = 0.15f;
    float decreaseFactor = 1;
    [HideInInspector]
    public bool isShaking;
    public Vector3 originalPos;

    bool isFocus;
    Camera Camera;
    public Camera DeadPlayerDisplayCamera;
    public SleekRenderPostProcess postProcess;

    TweenCallback callback;
    bool isPlaying;
    bool interrupted;

    WaitForEndOfFrame wfef = new WaitForEndOfFrame();

    /// <summary>
    /// The first instance becomes the shared one; later copies destroy their GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        Camera = GetComponent<Camera>();
    }

    private void Start()
    {
        InitialCameraPosition();
    }

    public void InitialCameraPosition()
    {
        Camera.transform.rotation = Quaternion.Euler(GameManager.Instance.GameValues.CameraRotation, 0, 0);
        offset = new Vector3(0, GameManager.Instance.GameValues.CameraOffsetY, GameManager.Instance.GameValues.CameraOffsetZ);
        Camera.fieldOfView = GameManager.Instance.GetFieldOfViewforLevel(0);
        DeadPlayerDisplayCamera.fieldOfView = Camera.fieldOfView;
    }



    /// <summary>
    /// Runs after Update, so the target has already moved this frame when the camera copies its
    /// position.
    /// </summary>
    void LateUpdate()
    {
        if (!isFocus)
            transform.position = target.position + offset;
    }

    public void SetDeadCameraStatus(bool enabled)
    {
        DeadPlayerDisplayCamera.gameObject.SetActive(enabled);
    }

    public void SetFOV(int value)
    {
        isPlaying = true;
        // isPlaying stays true for the one second that the main camera's tween runs.
        Camera.DOFieldOfView(value, 1).OnComplete(() => isPlaying = false);
        DeadPlayerDisplayCamera.DOFieldOfView(value, 1);
    }

    public void SetFOVImmediate(int value)
    {
        isFocus = false;
        StopAllCoroutines();
        // Running zoom and field of view tweens would overwrite the values set below.
        Camera.DOKill();
        DeadPlayerDisplayCamera.DOKill();
        transform.DOKill();
        Camera.fieldOfView = value;
        DeadPlayerDisplayCamera.fieldOfView = Camera.fieldOfView;
        Camera.transform.rotation = Quaternion.Euler(GameManager.Instance.GameValues.CameraRotation, 0, 0);
    }

    public void ZoomOnPlayer(float focusFOV)
    {      
        isFocus = true;
        // Lowers the camera by 12 units, offset by the player's local height, while pitching it to
        // 30 degrees over the same two seconds.
        Vector3 pos = new Vector3(transform.position.x, transform.position.y - 12.0f + GameManager.Instance.PlayerCharacter.transform.localPosition.y, transform.position.z);
        Camera.DOFieldOfView(focusFOV, 2f);
        transform.DOMove(pos, 2f);
        transform.DORotate(new Vector3(30, 0, 0), 2f);
    }
}
