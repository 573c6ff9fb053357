using UnityEngine;

public class BlockScript : MonoBehaviour {
    private const float firstBlockDistance = 6f;
    private const float blockStep = 4f;
    private const float gapHeightRange = 0.8f;

    // Gap between the pipes for each level, in Difficulty order.
    private static readonly float[] gaps = { 3.6f, 3.2f, 2.8f };

    public Transform top;
    public Transform bottom;

    PlayerController player;
    bool passed = false;

    // Lays the blocks out ahead of the player for the level that has just been set.
    public static void Init() {
        float x = FindObjectOfType<PlayerController>().transform.position.x + firstBlockDistance;
        foreach (BlockScript block in FindObjectsOfType<BlockScript>()) {
            block.Spawn(x);
            x += blockStep;
        }
    }

    void Start() {
        player = FindObjectOfType<PlayerController>();
    }

    void Spawn(float x) {
        passed = false;
        float gap = gaps[(int)ScoreBoard.Difficulty];
        transform.position = new Vector3(x, Random.Range(-gapHeightRange, gapHeightRange), transform.position.z);
        top.localPosition = new Vector3(0, (gap + top.localScale.y) / 2, 0);
        bottom.localPosition = new Vector3(0, -(gap + bottom.localScale.y) / 2, 0);
    }

    void Respawn() {
        float rightMostPos = transform.position.x;
        foreach (BlockScript block in FindObjectsOfType<BlockScript>()) {
            if (block.transform.position.x > rightMostPos) {
                rightMostPos = block.transform.position.x;
            }
        }
        Spawn(rightMostPos + blockStep);
    }

    void Update() {
        if (!passed && player.transform.position.x > transform.position.x) {
            passed = true;
            player.BlockPass();
        }
    }

    void LateUpdate() {
        if (passed && !top.renderer.isVisible && !bottom.renderer.isVisible)
            Respawn();
    }
}
