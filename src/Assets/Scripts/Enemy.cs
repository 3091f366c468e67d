/*
 * Moves an enemy ship forward along its local down axis and steers it toward the Player object,
 * keeping its word label above it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;


public class Enemy : MonoBehaviour
{
    private GameObject target;
    public int hp;
    public float speed;
    private Rigidbody2D rb;
    public float rotateSpeed;
    public Text word;
    public float wordOffset;
    public GameObject explosion;
    private AudioSource audioSource;
    private Collider2D soundTrigger;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }
    }

    void FixedUpdate()
    {
        // Looked up on every physics step, so the ship flies straight once no Player object
        // exists.
        target = GameObject.FindGameObjectWithTag("Player");
        // The word label is placed wordOffset above the ship on every step.
        word.transform.position = new Vector2(transform.position.x, transform.position.y + wordOffset);
        if (target != null)
        {
            rb.velocity = -transform.up * speed;
            Vector2 direction = (Vector2)target.transform.position - rb.position;
            direction.Normalize();
            // The cross product's z is zero when the target lies on the ship's up axis, and its
            // sign picks the turn direction. rotateSpeed scales it into angular velocity.
            float rotate = Vector3.Cross(direction, transform.up).z;

            rb.angularVelocity = rotate * rotateSpeed;
        }
        else
        {
            rb.velocity = -transform.up * speed;

        }
    }
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        soundTrigger = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
    }


}
