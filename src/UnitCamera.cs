/*
 * Keeps a camera aimed at the root of its hierarchy while its Camera component is enabled and the
 * game is not paused: arrow keys shift it up, down or sideways, then it re-aims, and the scroll
 * wheel moves it toward or away from the unit.
 */
using UnityEngine;

public class UnitCamera : Player {
    private Transform unit;
    void Start() {
        base.Start();
        unit = transform.root;
        transform.LookAt(unit);
    }

    void Update() {
        if (!GameMaster.Paused()) {
            if (GetComponent<Camera>().enabled) {
                if (Input.GetKey(KeyCode.UpArrow)) {
                    transform.Translate(Vector3.up * Time.deltaTime * 5);
                }
                if (Input.GetKey(KeyCode.DownArrow)) {
                    transform.Translate(Vector3.down * Time.deltaTime * 5);
                }
                if (Input.GetKey(KeyCode.RightArrow)) {
                    transform.Translate(Vector3.right * Time.deltaTime * 10);
                }
                if (Input.GetKey(KeyCode.LeftArrow)) {
                    transform.Translate(Vector3.left * Time.deltaTime * 10);
                }
                // Re-aiming after the sideways moves turns them into circling around the unit, and
                // the zoom below then runs along the new facing.
                transform.LookAt(unit);
                // Only the sign of the wheel counts: each scrolling frame moves 20 units per
                // second, about 0.33 units at 60 fps.
                if (Input.GetAxis("Mouse ScrollWheel") > 0f) {
                    transform.Translate(Vector3.forward * Time.deltaTime * 20);
                }
                if (Input.GetAxis("Mouse ScrollWheel") < 0f) {
                    transform.Translate(Vector3.back * Time.deltaTime * 20);
                }
            }
        }
    }
}
