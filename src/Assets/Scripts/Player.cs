/*
 * Keeps one persistent player ship that turns to face its chosen enemy. The first instance is kept
 * across scene loads and later copies destroy themselves. FixedUpdate sets angular velocity toward
 * the enemy picked by FindClosestEnemy.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour
{
    // Start is called before the first frame update
    public float rotateSpeed;
    GameObject[] targets;
    Rigidbody2D rb;
    private static GameObject instance;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        DontDestroyOnLoad(this.gameObject);
        if (instance == null){
            instance = this.gameObject;
        }else{
            Destroy(this.gameObject);
        }
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (FindClosestEnemy() != null)
        {
            Vector2 direction = (Vector2)FindClosestEnemy().transform.position - rb.position;
            direction.Normalize();
            float rotateAmount = Vector3.Cross(direction, transform.up).z;
            rb.angularVelocity = -rotateAmount * rotateSpeed;
        }
    }

    /// <summary>
    /// Prefers the enemy whose word has the highest pointer, taking the first in array order on
    /// ties; when no word has typed letters it falls back to the nearest by squared distance. For
    /// example, A with pointer 0 at distance² 4 and B with pointer 2 at distance² 25 gives B, while
    /// both at pointer 0 gives A. With no enemies, or on any exception such as a target missing
    /// Enemy or GamePlay, it returns null.
    /// </summary>
    GameObject FindClosestEnemy()
    {
        try
        {
            targets = GameObject.FindGameObjectsWithTag("Enemy");   
            GameObject closestEnemy = null;   
            GameObject mostCharEnemy = null;
            float distance  = 9999f; 
            float charcount = -1;
           
            for (int i = 0; i < targets.Length;i++) 
            {   
                float diff = (transform.position - targets[i].transform.position).sqrMagnitude;
                float charDiff = targets[i].GetComponent<Enemy>().word.GetComponent<GamePlay>().pointer;
                if (diff < distance) { 
                    distance = diff;
                    closestEnemy = targets[i];
            }
                if (charDiff > charcount){
                    charcount = charDiff;
                    mostCharEnemy = targets[i];
                }
            }
            if(charcount == 0){
                    return closestEnemy;
                }
                else{
                    return mostCharEnemy;
                }
            //Source = https://answers.unity.com/questions/393854/closest-target-trying-to-follow-the-closest-enemy.html
            
        }
        catch
        {
            return null;
        }
    }
}
