/*
 * Moves any body with a Rigidbody2D that enters this trigger under ManagerCatchCup's middle ball
 * container. After 0.8 seconds it switches that body's collision detection to Discrete.
 */
using UnityEngine;

public class SpecialCollider : MonoBehaviour
{
    public Transform _middleBox;

    private Collider2D thisCollider;
    // Use this for initialization
    private void Start()
    {
        thisCollider = GetComponent<Collider2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Rigidbody2D>() != null)
        {
            other.transform.SetParent(ManagerCatchCup.Instance._ballsMiddle);
            StartCoroutine(ChangeDeTectionMode(other));
        }
    }

    System.Collections.IEnumerator ChangeDeTectionMode(Collider2D other)
    {
        yield return new WaitForSeconds(0.8f);
        // The ball may have been destroyed during the wait, so it is checked again.
        if (other != null && other.GetComponent<Rigidbody2D>() != null)
        {
            other.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Discrete;
        }
    }
}
