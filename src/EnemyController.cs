/*
 * Walks an enemy sideways and reverses it on contact with a "Parede" object. Start counts the
 * enemy into GameController.EnemyCount and picks a random skin and starting direction. Contact
 * with the Player while the player is not hidden kills it: the count goes down, 1500 points and
 * one burn are added, fire appears after 0.2 s and the object is destroyed after 2 s. facingLeft
 * true produces a positive x velocity.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

    public BoxCollider2D myCollider;
    public Animator anim;
    public Rigidbody2D Rig;
    public float speed = 20f;
    public float maxSpeed = 5f;
    public bool facingLeft = true;
    public GameObject fire;
    private Vector2 inputDirection;
    public Renderer rendEnemy;
    public Material[] skins;
    private bool isDead = false;

    void Start () {
        // Objects on layer 8 stop colliding with one another.
        Physics2D.IgnoreLayerCollision(8, 8, true);

        // SpawnController compares this count against its maxSpawn.
        GameController.instace.EnemyCount++;
        // The int overload of Random.Range excludes the upper bound, so every skin index is
        // reachable and rFace is 0 or 1.
        int rApp = Random.Range(0, skins.Length);
        int rFace = Random.Range(0, 2);
        rendEnemy.sharedMaterial = skins[rApp];

        if (rFace == 1)
        {
            Flip();
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if (GameController.instace.playerHide == false)
            {
                GameController.instace.EnemyCount--;
                GameController.instace.Score += 1500;
                GameController.instace.burned += 1;
                isDead = true;
                Invoke("enableFire", 0.2f);

                // The collider is disabled and the body made kinematic so the dying enemy can't be
                // hit, counted or scored again.
                myCollider.enabled = false;
                anim.SetTrigger("dead");

                Rig.isKinematic = true;
                Invoke("destroyEnemy", 2f);
            }
        }
        else if (coll.gameObject.tag == "Parede")
        {
            Flip();
        }
    }

    void Update () {
        if (!isDead)
        {
            float _maxSpeed = 0;
            if (facingLeft)
            {
                inputDirection = new Vector2(1 * speed, 0);
            }
            else
            {
                inputDirection = new Vector2(-1 * speed, 0);
            }

            // Example with speed 20: the velocity is first set to 20, then capped to 1 while the
            // player hides, or to maxSpeed otherwise.
            if (GameController.instace.playerHide == true)
            {
                _maxSpeed = 1;
                anim.SetBool("walk", true);
            }
            else
            {
                anim.SetBool("walk", false);
                _maxSpeed = maxSpeed;
            }

            Rig.velocity = new Vector2(inputDirection.x, Rig.velocity.y);

            if (Rig.velocity.x > _maxSpeed)
            {
                Rig.velocity = new Vector2(_maxSpeed, Rig.velocity.y);
            }

            if (Rig.velocity.x < -_maxSpeed)
            {
                Rig.velocity = new Vector2(-_maxSpeed, Rig.velocity.y);
            }
        }
    }

    void Flip()
    {
        facingLeft = !facingLeft;
        Vector3 scaleEnemy = transform.localScale;
        scaleEnemy.x *= -1;
        transform.localScale = scaleEnemy;
    }

    void enableFire()
    {
        fire.SetActive(true);
    }

    void destroyEnemy()
    {
        Destroy(gameObject);
    }
}
