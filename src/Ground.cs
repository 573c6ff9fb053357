using UnityEngine;

public class Ground : MonoBehaviour {
    private const float leftMax = -999999f;
    private const float groundBlockSize = 10.24f;

    public bool spawned = false;

    public bool facingRight = true;

    void Start() {
        spawned = true;
        RandomFlip();
    }

    void Respawn() {
        GameObject[] myTiles= GameObject.FindGameObjectsWithTag("Ground");
        float leftMostPos= leftMax;
        foreach(GameObject mytil in myTiles)
        {
            if(mytil.transform.position.x> leftMostPos)
            {
                leftMostPos= mytil.transform.position.x;
            }
        }
        spawned = true;
        transform.position = 
            new Vector3(leftMostPos + groundBlockSize,
                        transform.position.y, 
                        transform.position.z);
        RandomFlip();
    }

    void LateUpdate() {
        if (spawned && !renderer.isVisible)
            return;

        if (spawned && renderer.isVisible) {
            spawned = false;
        }

        if (!renderer.isVisible && !spawned)
            Respawn();
    }

    // Randomly flip the groud
    void RandomFlip() {
        if (Random.Range(0, 10) > 5) {
            facingRight = !facingRight;
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
    }
}
