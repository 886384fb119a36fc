using System;
using UnityEngine;

/// <summary>
/// A hiding place: when the player leaves it, OnGetOutOfHiding is raised.
/// </summary>
public class DinoHideScript : MonoBehaviour
{
    public static event Action OnGetOutOfHiding;

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag(GameConstants.TAG_PLAYER))
        {
            OnGetOutOfHiding?.Invoke();
        }
    }
}
