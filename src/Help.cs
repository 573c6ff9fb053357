/*
 * Tracks the camera's x for two seconds, then sets the Animator's Hide flag and stops following;
 * four seconds later it deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class Help : MonoBehaviour {
    GameObject mainCamera;
    bool deactivated = false;
    bool following = true;

    void Start() {
        mainCamera = GameObject.Find("Main Camera");
        StartCoroutine("Unfollow");
    }

    IEnumerator Deactivate() {
        yield return new WaitForSeconds(4);
        deactivated = true;
        gameObject.SetActive(!deactivated);
    }

    IEnumerator Unfollow() {
        yield return new WaitForSeconds(2);
        following = false;
        GetComponent<Animator>().SetBool ("Hide", true);
        StartCoroutine("Deactivate");
    }

    void OnEnable() {
        // Once deactivated, any later re-enable switches the object straight back off.
        if (deactivated) {
            gameObject.SetActive(false);
        }
    }

    void LateUpdate() {
        // Only x follows the camera; y and z keep their values.
        if (following) {
            transform.position = new Vector3(mainCamera.transform.position.x, transform.position.y, transform.position.z);
        }
    }

}
