/*
 * Moves a rain cloud sideways, reversing when its trigger meets a "Parede" object, and switches
 * its chuva object on and off every timeEnabled seconds. While the player stays inside the trigger
 * and rain is on, an unhidden player loses 20 seconds of level time per second and shrinks by 0.1
 * on each axis every 0.3 s. Flip only changes direction, not scale.
 */
using UnityEngine;

public class Nuvem : MonoBehaviour {
    public BoxCollider2D myCollider;
    public Rigidbody2D Rig;
    public float speed = 20f;
    public float maxSpeed = 5f;
    public bool facingLeft = true;
    private Vector2 inputDirection;
    public GameObject chuva;
    public GameObject Player;
    private float timEnable;
    public float timeEnabled = 3;
    private bool chuvaOn = true;
    private float timScale = 0;

    // Use this for initialization
    void Start () {		
	}
	
	// Update is called once per frame
	void Update () {

        if (facingLeft)
        {
            inputDirection = new Vector2(1 * speed, 0);
        }
        else
        {
            inputDirection = new Vector2(-1 * speed, 0);
        }

        
        Rig.velocity = new Vector2(inputDirection.x, Rig.velocity.y);

        if (Rig.velocity.x > maxSpeed)
        {
            Rig.velocity = new Vector2(maxSpeed, Rig.velocity.y);
        }

        if (Rig.velocity.x < -maxSpeed)
        {
            Rig.velocity = new Vector2(-maxSpeed, Rig.velocity.y);
        }

        timEnable += 1 * Time.deltaTime;

        // Example with timeEnabled 3: rain turns off at 3 s and back on at 6 s, and chuvaOn only
        // becomes true at 6.3 s.
        if (timEnable > timeEnabled)
        {
            if (chuvaOn == true)
            {
                chuva.SetActive(false);
                chuvaOn = false;
            }
            else
            {
                chuva.SetActive(true);
                // The 0.3 s delay means rain that has just reappeared doesn't affect the player at
                // once.
                Invoke("enableChuva", 0.3f);
            }

            timEnable = 0;
        }
    }

    void enableChuva()
    {
        chuvaOn = true;
    }

    void Flip()
    {
        facingLeft = !facingLeft;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {

        }
        else if (other.gameObject.tag == "Parede")
        {
            Flip();
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && chuvaOn)
        {
            if (GameController.instace.playerHide == false)
            {
                // This is on top of GameController's 1 per second, so standing in the rain uses 21
                // seconds of level time per second.
                GameController.instace.timeFase -= 20 * Time.deltaTime;
            }

            // The timer runs even while the player hides, but it only shrinks the player when not
            // hidden.
            timScale += 1 * Time.deltaTime;

            if (timScale > 0.3f)
            {
                if (GameController.instace.playerHide == false)
                {
                    // Example: a scale of 1 becomes 0.9 after 0.3 s and 0.8 after 0.6 s.
                    var tempScale = new Vector3(Player.transform.localScale.x - 0.1f, Player.transform.localScale.y - 0.1f, Player.transform.localScale.z - 0.1f);
                    Player.transform.localScale = tempScale;
                }
                timScale = 0;
            }
        }
    }
}
