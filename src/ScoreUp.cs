/*
 * Destroys its own GameObject when DestroyIt is called.
 */
using UnityEngine;

public class ScoreUp : MonoBehaviour {

    public void DestroyIt() {
        Destroy(gameObject);
    }
}
