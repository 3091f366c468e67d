/*
 * Steers a physics bullet toward a target and applies damage on contact. FixedUpdate turns the
 * body toward the target's latest position and drives it forward. OnTriggerEnter2D lowers the
 * enemy's hp, destroys the enemy and its word label at zero, and reports 1 or 20 points to the
 * GameManager.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public class HomingBullet : MonoBehaviour
{
    private GameObject []targets;
    Rigidbody2D rb;
    public float rotateSpeed;
    public float speed;
    public GameObject target;
    private Vector3 targetPosition;
    private  GameManager gm;
    private AudioSource audioSource;
    private AudioSource audioSource2;
    private Collider2D soundTrigger;

    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        rb = GetComponent<Rigidbody2D>();
        // target must be assigned before the first frame; GamePlay.Shoot sets it right after
        // Instantiate.
        targetPosition = target.transform.position;

        //Source = https://answers.unity.com/questions/393854/closest-target-trying-to-follow-the-closest-enemy.html
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (target != null)
            targetPosition = target.transform.position;
        Vector2 direction = (Vector2)targetPosition - rb.position;

        direction.Normalize();
        
        // The z of this cross product is the signed sine of the angle between heading and
        // direction. With the heading up and the target straight to the right, z is 1, so angular
        // velocity becomes -rotateSpeed and the bullet turns clockwise toward the target.
        float rotateAmount = Vector3.Cross(direction, transform.up).z;
        
        rb.angularVelocity = -rotateAmount * rotateSpeed;
        
        rb.velocity = transform.up * speed;
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        audioSource.Play();
        // Sound plays on any trigger, but only objects tagged Enemy take damage and consume the
        // bullet.
        if (collision.gameObject.tag =="Enemy")
        {
            collision.gameObject.GetComponent<Enemy>().hp -= 1;
            if (collision.gameObject.GetComponent<Enemy>().hp == 0)
            {
                Destroy(collision.gameObject);
                Destroy(collision.gameObject.GetComponent<Enemy>().word.gameObject);
                if(collision.gameObject.GetComponent<IsBoss>() != null){
                     gm.updateScore(20);
                     
                     BlockSpawner.bossAlive = false;
                }else{
                    gm.updateScore(1);
                }
                
                
            }
            Destroy(this.gameObject);
            
            audioSource.Play();
            Instantiate(collision.gameObject.GetComponent<Enemy>().explosion, transform.position,Quaternion.identity);
        }
        
        
    }
    
        
    

    void Awake(){
        audioSource = GetComponent<AudioSource>();
        
        soundTrigger = GetComponent<Collider2D>();
        
    }
}
