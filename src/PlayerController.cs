/*
 * Drives the player through GameController.playerHide. While not hidden, Update pushes the body
 * sideways at speed, capped to maxSpeed. ClickHideOnOff toggles hiding, swaps the visible Skin and
 * Arvore objects, shows Efeito for 0.4 s, switches the music clip and turns collisions between
 * layers 8 and 10 on or off. clickLeft and clickRight set the direction and facing from UI
 * buttons.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    private Vector2 inputDirection;

    private Rigidbody2D rigPlayer;

    public GameObject Arvore;
    public GameObject Skin;
    public GameObject Efeito;

    public AudioClip musicPlayerHide;
    public AudioClip musicPlayerRun;
    public AudioSource asPlayer;
    
    public float speed = 20f;
    public float maxSpeed = 5f;
    public bool facingLeft = true;

    void Start () {
        Efeito.SetActive(false);
        Skin.SetActive(false);
        Arvore.SetActive(true);
        rigPlayer = GetComponent<Rigidbody2D>();
        // The initial layout, with Arvore visible and layers 8 and 10 not colliding, matches the
        // hidden state that GameController.playerHide starts with.
        Physics2D.IgnoreLayerCollision(8, 10, true);
    }
	
	void Update () {
        if (GameController.instace.playerHide == false)
        {
            if (facingLeft)
            {
                inputDirection = new Vector2(1 * speed, 0);
            }
            else
            {
                inputDirection = new Vector2(-1 * speed, 0);
            }
            
            // Example: speed 20 sets x velocity to 20, which is then capped to maxSpeed 5.
            rigPlayer.velocity = new Vector2(inputDirection.x, rigPlayer.velocity.y);

            if (rigPlayer.velocity.x > maxSpeed)
            {
                rigPlayer.velocity = new Vector2(maxSpeed, rigPlayer.velocity.y);
            }

            if (rigPlayer.velocity.x < -maxSpeed)
            {
                rigPlayer.velocity = new Vector2(-maxSpeed, rigPlayer.velocity.y);
            }
        }
    }

    public void clickLeft()
    {
        facingLeft = true;
        Vector3 scalePlayer = transform.localScale;
        // Setting x to an absolute 1 or -1, rather than negating it, keeps repeated taps on the
        // same button from flipping the sprite back.
        scalePlayer.x = 1;
        transform.localScale = scalePlayer;
    }

    public void clickRight()
    {
        facingLeft = false;
        Vector3 scalePlayer = transform.localScale;
        scalePlayer.x = -1;
        transform.localScale = scalePlayer;
    }

    public void ClickHideOnOff()
    {
        if (GameController.instace.playerHide == false)
        {
            GameController.instace.playerHide = true;
            // Update stops driving the body while hidden, so the velocity has to be zeroed here or
            // the player would keep sliding.
            rigPlayer.velocity = new Vector2(0, 0);
            Efeito.SetActive(true);
            Skin.SetActive(false);
            Arvore.SetActive(true);
            Invoke("disableEffect", 0.4f);
            Physics2D.IgnoreLayerCollision(8, 10, true);
            asPlayer.clip = musicPlayerHide;
            asPlayer.Play();
        }
        else
        {
            GameController.instace.playerHide = false;
            Efeito.SetActive(true);
            Skin.SetActive(true);
            Arvore.SetActive(false);
            Invoke("disableEffect", 0.4f);
            Physics2D.IgnoreLayerCollision(8, 10, false);
            asPlayer.clip = musicPlayerRun;
            asPlayer.Play();
        }

        // Resetting the flag makes GameController handle the new hide state on its next Update.
        GameController.instace.colorChanged = false;
    }


    void disableEffect()
    {
        Efeito.SetActive(false);
        
    }

    void Flip()
    {
        facingLeft = !facingLeft;
        Vector3 scalePlayer = transform.localScale;
        scalePlayer.x *= -1;
        transform.localScale = scalePlayer;
    }
}
