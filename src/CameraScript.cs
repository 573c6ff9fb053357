using UnityEngine;

public class CameraScript : MonoBehaviour {
    Transform player;
    float offset;
    AdBanner adBanner = new AdBanner();

    void Start() {
        player = FindObjectOfType<PlayerController>().transform;
        offset = transform.position.x - player.position.x;
        ShowAd(true);
    }

    void LateUpdate() {
        transform.position = new Vector3(player.position.x + offset, transform.position.y, transform.position.z);
    }

    public void ShowAd(bool show) {
        adBanner.Show(show);
    }
}
