/*
 * Keeps an orthographic camera following a target inside a fixed rectangle and offers a static
 * screen shake. MyBounds describes an axis-aligned rectangle by center and size: GetBounds builds
 * one from the camera's view, and Clamp shifts a view rectangle back inside the level rectangle.
 * Each LateUpdate, CameraController centers a view rectangle on m_PlayerToFollow, clamps it to the
 * serialized bounds, keeps the camera's own z and eases toward the result. Shake goes through the
 * static Instance, which is assigned in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public struct MyBounds
{
    public Vector2 center;
    public float width;
    public float height;

    public MyBounds(Vector2 _center, float _width, float _height) {
        center = _center;
        width = _width;
        height = _height;
    }

    public float left { get { return center.x - width / 2; } }
    public float right { get { return center.x + width / 2; } }
    public float up { get { return center.y + height / 2; } }
    public float down { get { return center.y - height / 2; } }

    public Vector2 Clamp(Vector2 pos)
    {
        pos.x = Mathf.Clamp(pos.x, center.x - width / 2, center.x + width / 2);
        pos.y = Mathf.Clamp(pos.y, center.y - height / 2, center.y + height / 2);

        return pos;
    }


    /// <summary>
    /// Shifts a's center just enough that its edges stay inside this rectangle. Example: bounds
    /// centered at x 0 with width 10, view width 4 centered at x 4 gives right 6 &gt; 5, so x
    /// becomes 4 - (6 - 5) = 3 and the right edge lands on 5. If a is larger than this rectangle on
    /// an axis, it is centered on that axis instead.
    /// </summary>
    public Vector2 Clamp(MyBounds a)
    {
        float _x = a.center.x;
        float _y = a.center.y;
        if (a.height > height)
            _y = center.y;
        else
        {
            if (a.up > up)
                _y = a.center.y - (a.up - up);
            if (a.down < down)
                _y = a.center.y - (a.down - down);
        }

        if (a.width > width)
            _x = center.x;
        else
        {
            if (a.left < left)
                _x = a.center.x - (a.left - left);
            if (a.right > right)
                _x = a.center.x - (a.right - right);
        }

        return new Vector2(_x, _y);
    }

    /// <summary>
    /// An orthographic camera shows 2 * orthographicSize units vertically, and the width follows
    /// from the camera's aspect ratio.
    /// </summary>
    public static MyBounds GetBounds(Camera cam)
    {
        float _height = 2 * cam.orthographicSize;
        float _width = _height * cam.aspect;

        return new MyBounds(cam.transform.position, _width, _height);
    }
}

public class CameraController : MonoBehaviour {
    [SerializeField]
    private MyBounds bounds;
    private Camera targetCamera;
    private static CameraController Instance;

    /// <summary>
    /// Searches the scene on every get and set rather than using Instance.
    /// </summary>
    public static Transform PlayerToFollow
    {
        get { return FindObjectOfType<CameraController>().m_PlayerToFollow; }
        set { FindObjectOfType<CameraController>().m_PlayerToFollow = value; }
    }

    [SerializeField]
    private float velocity = 15f;

    public Transform m_PlayerToFollow;

    void Awake() {
        targetCamera = Camera.main;
    }

    void Start(){
        Instance = this;
    }

    void LateUpdate() {

        if (m_PlayerToFollow == null)
            return;

        MyBounds viewBounds = MyBounds.GetBounds(targetCamera);
        // Only the center is replaced, so the view keeps the camera's current width and height
        // while the clamp is computed.
        viewBounds.center = m_PlayerToFollow.position;
        var p = (Vector3)bounds.Clamp(viewBounds);
        p.z = transform.position.z;

        // The fraction covered per frame is fixed-step based rather than frame based: with a 0.02
        // s fixed step and velocity 15, each frame closes 30% of the remaining gap.
        transform.position = Vector3.Lerp(transform.position, p, Time.fixedDeltaTime * velocity);
    }

    /// <summary>
    /// Green shows the allowed area and red shows the current camera view. Camera.current is the
    /// fallback when no main camera exists.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(bounds.center, new Vector2(bounds.width, bounds.height));

        if (targetCamera == null)
            targetCamera = Camera.main ?? Camera.current;

        MyBounds cam = MyBounds.GetBounds(targetCamera);

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(cam.center, new Vector2(cam.width, cam.height));
    }

    public static void Shake(float intensity, float duration)
    {
        Instance.StartCoroutine(Instance.PerformShake(intensity, duration));
    }

    /// <summary>
    /// Intensity is scaled down tenfold, and the random offset is added to the position every frame
    /// until duration runs out. LateUpdate keeps pulling the camera back toward its target between
    /// offsets.
    /// </summary>
    IEnumerator PerformShake(float intensity, float duration)
    {
        intensity *= 0.1f;
        while (duration > 0f && intensity > 0)
        {
            Vector3 pos = UnityEngine.Random.insideUnitCircle * intensity;
            transform.position += pos;
            duration -= Time.deltaTime;

            if (duration <= 0f)
                intensity -= Mathf.Lerp(intensity, 0f, Time.deltaTime);

            yield return null;
        }
    }
}

public static class CameraExtensions
{
    public static Bounds OrthographicBounds(this Camera camera)
    {
        // Uses the screen's aspect ratio rather than the camera's own, and gives the box zero
        // depth.
        float screenAspect = (float)Screen.width / Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        Bounds bounds = new Bounds(
            camera.transform.position,
            new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
        return bounds;
    }
}
