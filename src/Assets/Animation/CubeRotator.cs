/*
 * Spins this object about its local forward axis every frame until paused by a toggle.
 */
using UnityEngine;

public class CubeRotator : MonoBehaviour {
    public float speed = 15.0f;
    private Transform cube;
    private bool shouldRotate = true;

    void Start () {
        cube = GetComponent<Transform>();
    }
    void Update () {
        // Multiplying by deltaTime makes speed degrees per second.
        if(shouldRotate) cube.Rotate(Vector3.forward, Time.deltaTime * speed);
    }

    public void togglePauseRotation() {
        Debug.Log("toggle pause");
        shouldRotate = shouldRotate ? false : true;
    }
}
