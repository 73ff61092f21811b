/*
 * While this building is selected, a right click that lands on terrain and not on the strategic
 * menu moves its "SpawnDestination" child to the hit point, and selection shows or hides that
 * child's first child as its marker.
 */
using UnityEngine;

public class PlayerUnitCreatorBuilding : PlayerBuilding {
    private void Update() {
        if (!GameMaster.Paused()) {
            if (selected && Input.GetMouseButtonDown(1) && !psc.menuClicked) { // RMB set new unit spawn destination
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hit)) {
                    if (hit.collider.gameObject.tag == "Terrain") {
                        transform.Find("SpawnDestination").transform.position = hit.point;
                    }
                }
            }
        }
    }

    public override void Select(bool flag) {
        base.Select(flag);
        // The marker follows the selection flag, so deselecting hides it again.
        transform.Find("SpawnDestination").GetChild(0).gameObject.SetActive(flag);
    }
}
