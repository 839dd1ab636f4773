/*
 * Marks a collider as a punch hitbox, which Biker detects by type.
 */
using UnityEngine;

public class Punch : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
    }
}
