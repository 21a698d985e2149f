/*
 * Sizes the main camera so a fixed world width fits the screen, then follows the target on x only,
 * within xMin and xMax.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

    public Transform target;
	public float xMin;
    public float xMax;
    float trackSpeed = 10;
    public float widthToBeSeen = 5;

    void Start ()
    {
        // orthographicSize is half the visible height. For example, 5 units on a 1080x1920 screen
        // gives a size of about 4.44.
        Camera.main.orthographicSize = (widthToBeSeen * Screen.height / Screen.width) * 0.5f;
    }

    void LateUpdate ()
    {
        if (target)
        {

            transform.position = new Vector3(Mathf.Clamp(target.position.x, xMin, xMax), transform.position.y, transform.position.z);
        }
    }
}
