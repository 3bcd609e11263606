/*
 * Has an empty 2D trigger handler, so nothing happens on trigger entry.
 */
using UnityEngine;

public class BGCollectorScript : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D collision)
    {

    }
}
