/*
 * Each physics step, checks whether an overlapping 2D trigger collider carries the attraction tag.
 */
using UnityEngine;

public class BomBoost : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("attraction"))
        {
        }
    }
}
