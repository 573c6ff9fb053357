/*
 * Recycles ground tiles. Once a tile has been on screen and then leaves view, it jumps to one
 * block width past the rightmost tile tagged Ground and may flip horizontally. The spawned flag
 * blocks a second move until the tile has been seen again.
 */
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
        GameObject[] tiles= GameObject.FindGameObjectsWithTag("Ground");
        float rightMostPos= leftMax;
        foreach(GameObject tile in tiles)
        {
            if(tile.transform.position.x> rightMostPos)
            {
                rightMostPos= tile.transform.position.x;
            }
        }
        spawned = true;
        transform.position = 
            new Vector3(rightMostPos + groundBlockSize,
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
        // Range(0, 10) yields 0 to 9, so the flip happens for 6 to 9, which is four times in ten.
        if (Random.Range(0, 10) > 5) {
            facingRight = !facingRight;
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
    }
}
