/*
 * Trigger zone around the player: when an object tagged Enemy enters, it spawns an explosion at
 * the Player's position, destroys the enemy and itself, then ends the game through GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DetectBox : MonoBehaviour
{
    [SerializeField]
    private GameObject explosion;
    IEnumerator coroutine;

    void OnTriggerEnter2D(Collider2D collision){

        if (collision.tag == "Enemy"){
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            Instantiate(explosion, player.transform.position, Quaternion.identity);
            Destroy(collision.gameObject);
            Destroy(this.gameObject);
            Object.FindObjectOfType<GameManager>().gameEnd();
        }
        
    }
}
