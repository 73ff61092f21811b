using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Strategic (overview) controls for one player: drag-box and click selection, minimap camera
/// jumps, a 3x3 command menu, edge scrolling and camera rotation. Selection state lives in selected
/// (units) and selectedBuilding.
/// </summary>
public class PlayerStratControls : Player {
    public bool strategicModeActive;
    public List<GameObject> selected; // List of all selected GameObjects (containing CommonFunctions script), including buildings, which are stored in slots variable

    private Vector2 upperLeftCorner; // variables for dragbox coordinates
    private Vector2 lowerRightCorner;
    private GUIStyle markingStyle; // Stores markings style for dragbox
    private GUIStyle markingStyle2; // Stores markings style 2 for dragbox
    private GUIStyle markingStyle3; // Stores markings style 3 for map and menu outlines
    private Rect markedArea; // dragbox

    // Style info: Each button is square-shaped and fills a third of the row's length
    // width = height, then Main menu's top left coordinates are ((Screen.width - mapOutlineWidth) / 2; (Screen.height - mapOutlineHeight) / 2)
    // which are offset by Minimap's width (from minimapCanvas variable) * Screen.width from its original PlayerCanvas position to the left
    // and by Minimap's height * Screen.height from minimapCanvas position to the top
    // These size parameters can be changed to ones from PlayerCanvas prefab, but its values are not synchronized with Camera or Screen.
    private GameObject minimapCanvas; // There are no real Heros without minimaps :D. In this case, no real UIs without canvas GameObjects.
    public float mapOutlineWidth; // Width of minimap and Main menu (default 205px)
    public float mapOutlineHeight; // Height of minimap and Main menu (default 205px)
    public float mapX; // Parameters starting with 'map' belong to Minimap.
    public float mapY;
    public float menuX; // Parameters starting with 'menu' belong to Main menu.
    public float menuY;
    private List<IIcon> slots; // Lists of all slot icons, even if they are empty. When a player selects more than one unit, this menu should be empty again.
    private Event e; // to get the slot, the mouse is hovering over. Needed for GUI.
    private string descr; // description string of the currently chosen slot. Again needed for GUI.
    public GameObject selectedBuilding;
    
    private Rect left; // camera control boxes
    private Rect bottom; // Thickness of those boxes is Screen.height / 60
    private Rect right;
    private Rect top;

    private Rect menuArea; // Topleft area of screen = main menu
    private Rect mapArea; // Bottomleft area = Minimap

    private Text resourcesText; // resource status text
    private Text notifications;

    private StrategicData sc; // script of player object;

    public bool menuClicked; // If Main menu was clicked, disable marking dragbox and unit selection
    public bool mapClicked; // if minimap was clicked, disable clicking and marking anything

    private GameObject clicked; // Last clicked on unit or mapElement;

    // Camera related
    private GameObject mapClickEffect;
    private GameObject mapClickEffect2;
    private float cameraSpeedMultiplier;
    private Vector2 mousePos;


    private void Start() {
        base.Start();

        strategicModeActive = true;
        selected = new List<GameObject>();
        upperLeftCorner = Vector2.zero;
        lowerRightCorner = Vector2.zero;
        InstantiateStyles();

        minimapCanvas = Instantiate(Resources.Load<GameObject>("OtherPrefabs/PlayerCanvas"));

        // Scale UI elements by screen size, which is 16/9 ratio
        ScaleCanvasElements();

        // Child index order of the PlayerCanvas prefab matters here: [1] is taken as the map
        // outline and [2] as the resources text, so reordering prefab children breaks layout.
        RectTransform rect = minimapCanvas.GetComponentsInChildren<RectTransform>()[1]; // 1 is index for map outlines
        rect.anchoredPosition = new Vector3((rect.rect.width - Screen.width) / 2f + 20f, (rect.rect.height - Screen.height) / 2f + 20f, 0f); // for some reason, we need additional 20f units for positioning.
        // The +4 covers the two-pixel borders drawn inside the rect by DrawOutline on every side.
        mapOutlineHeight = rect.rect.height + 4f; // 4f to get those bottom and right borders drawn (2 lines on each side)
        mapOutlineWidth = rect.rect.width + 4f; // 4f to get those bottom and right borders drawn (2 lines on each side)

        // Converts the anchored (centre-origin) canvas position into IMGUI top-left screen
        // coordinates; e.g. on 1920x1080 with a 349px rect and 4px border, x = (349-1920)/2+20 +
        // 960 - 176.5 = 18.
        mapX = rect.anchoredPosition.x + Screen.width / 2 - mapOutlineWidth / 2;
        mapY = Mathf.Abs(rect.anchoredPosition.y) + Screen.height / 2 - mapOutlineHeight / 2;
        // Mirrors the map's x offset to the right side, so menu and minimap sit symmetrically and
        // share size.
        menuX = Mathf.Abs(rect.anchoredPosition.x) + Screen.width / 2 - mapOutlineWidth / 2;
        menuY = mapY; // lets say that map and menu both have equal width. This will mess cubic structure of main menu, otherwise.

        slots = new List<IIcon>();
        // Exactly nine entries are required: DrawSlots, CheckMenuClick and ShowDescr index
        // slots[i*3+j] for a 3x3 grid without bounds checks.
        for (int i = 0; i < 9; i++) {
            slots.Add(null);
        }
        selectedBuilding = null;

        // Edge-scroll strips are Screen.height/60 thick on every side; e.g. 18px at 1080p. Integer
        // division truncates the thickness.
        left = new Rect(0f, 0f, Screen.height / 60, Screen.height);
        bottom = new Rect(0f, Screen.height - Screen.height / 60, Screen.width, Screen.height / 60);
        right = new Rect(Screen.width - Screen.height / 60, 0f, Screen.height / 60, Screen.height);
        top = new Rect(0f, 0f, Screen.width, Screen.height / 60);

        menuArea = new Rect(menuX, menuY, mapOutlineWidth, mapOutlineHeight);
        mapArea = new Rect(mapX, mapY, mapOutlineWidth, mapOutlineHeight);

        rect = minimapCanvas.GetComponentsInChildren<RectTransform>()[2]; // index 2 is for resources texts
        rect.anchoredPosition = new Vector3((rect.rect.width - Screen.width) / 2, (Screen.height - rect.rect.height) / 2, 0f);

        resourcesText = minimapCanvas.GetComponentsInChildren<Text>()[0];
        notifications = minimapCanvas.GetComponentsInChildren<Text>()[1];

        sc = GetComponent<StrategicData>();

        menuClicked = false;
        mapClicked = false;
        clicked = null;

        mapClickEffect = Resources.Load<GameObject>("OtherPrefabs/GreenMapClick");
        mapClickEffect2 = Resources.Load<GameObject>("OtherPrefabs/RedMapClick");
        cameraSpeedMultiplier = 40f;

        // Assumes the player owns at least one building at start; an empty sc.buildings throws
        // here.
        GameMaster.PointStrategicCameraTowards(sc.buildings[0].transform);
    }

    /// <summary>
    /// Sizes canvas children relative to screen width; the minimap is square at width/5.5, e.g.
    /// about 349px at 1920 wide.
    /// </summary>
    private void ScaleCanvasElements() {
        RectTransform rTransform;
        rTransform = minimapCanvas.transform.GetChild(0).GetComponent<RectTransform>();
        rTransform.sizeDelta = new Vector2(Screen.width / 5.5f, Screen.width / 5.5f);

        rTransform = minimapCanvas.transform.GetChild(1).GetComponent<RectTransform>();
        rTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
        Text text = minimapCanvas.transform.GetChild(1).GetComponent<Text>();
        text.fontSize = Screen.width / 33;

        rTransform = minimapCanvas.transform.GetChild(2).GetComponent<RectTransform>();
        rTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
        text = minimapCanvas.transform.GetChild(2).GetComponent<Text>();
        text.fontSize = Screen.width / 33;
    }

    private void InstantiateStyles() {
        markingStyle = MakeStyle(Color.yellow);
        markingStyle.border.bottom = 3;
        markingStyle.border.top = 3;
        markingStyle.border.left = 3;
        markingStyle.border.right = 3;

        markingStyle2 = MakeStyle(new Color(0f, 0f, 0f, 0f));

        markingStyle3 = MakeStyle(Color.black);
        markingStyle3.border.bottom = 3;
        markingStyle3.border.top = 3;
        markingStyle3.border.left = 3;
        markingStyle3.border.right = 3;
    }

    /// <summary>
    /// Builds a one-pixel texture stretched as the box background, giving a solid colour fill.
    /// </summary>
    private GUIStyle MakeStyle(Color textureColor) {
        Texture2D backgroundTexture = new Texture2D(1, 1);
        backgroundTexture.SetPixel(0, 0, textureColor);
        backgroundTexture.Apply();
        return new GUIStyle {
            normal = { background = backgroundTexture }
        };
    }

    private void Update() {

        if (!GameMaster.Paused()) {
            // Converted to IMGUI coordinates (y down) so it can be tested against the Rect fields
            // used in OnGUI.
            mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            // Set on the press itself: OnGUI comes after the Updates that read it.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
                menuClicked = Contains(menuArea, mousePos);
            }
            if (strategicModeActive) {
                // Order matters: the press records upperLeftCorner, the held button tracks
                // lowerRightCorner, and the release reads both before resetting them.
                LeftMouseButtonDown();
                if (Input.GetMouseButton(0)) {
                    lowerRightCorner = Input.mousePosition;
                }
                LeftMouseButtonUp();

                // moving around, like warhammer 40k:dawn of war
                if (Input.GetMouseButtonDown(1) && selected.Count != 0) {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out RaycastHit hit, float.PositiveInfinity, LayerMask.GetMask("Default", "Terrain"))) {
                        Transform hitted = hit.transform.root;
                        if (hitted.tag == "Unit" || hitted.tag == "Building") {
                            if (hitted.GetComponent<CommonFunctions>().team != sc.team) {
                                Destroy(Instantiate(mapClickEffect2, hit.point, Quaternion.identity), 1f);
                            } else {
                                Destroy(Instantiate(mapClickEffect, hit.point, Quaternion.identity), 1f);
                            }
                        } else {
                            Destroy(Instantiate(mapClickEffect, hit.point, Quaternion.identity), 1f);
                        }
                    }
                }

                CameraMovementControl();
                // With anything other than one unit and no building selected, the menu is cleared
                // each frame.
                if (selected.Count != 1 && selectedBuilding == null) {
                    FillSlots(false);
                }
            }

            // Tab hands control to the single selected non-worker unit's own camera.
            if (Input.GetKeyDown(KeyCode.Tab) && selected.Count == 1 && selected[0].GetComponent<BasicUnitFunctions>().type != UnitType.Worker) {
                selected[0].GetComponent<PlayerControls>().StrategicCamSwitch(strategicModeActive);
            }

            resourcesText.text = "Resources:\n" + sc.resources;
        }
    }

    private void OnGUI() {

        DrawMapOutline();
        DrawMenuOutline();
        DrawSlots();

        if (!GameMaster.Paused()) {
            descr = string.Empty;
            e = Event.current;
            // A zero corner means no drag is in progress; both are reset to zero on button
            // release.
            if (strategicModeActive && upperLeftCorner != Vector2.zero && lowerRightCorner != Vector2.zero) {
                DrawMarkedArea();
            }

            CheckMenuClick();
            ShowDescr();
        }
    }

    /// <summary>
    /// Unlike Rect.Contains, this also accepts rects with negative width or height, which a drag
    /// box gets when dragged up or left.
    /// </summary>
    private bool Contains(Rect area, Vector2 point) {
        if (((area.x <= point.x && area.x + area.width >= point.x) || (area.x >= point.x && area.x + area.width <= point.x))
            && (area.y <= point.y && area.y + area.height >= point.y || area.y >= point.y && area.y + area.height <= point.y)) {
            return true;
        }
        return false;
    }

    public void ToggleUnitSelection(GameObject unit, bool flag) {
        unit.GetComponent<PlayerControls>().marked = flag;
        unit.GetComponent<PlayerControls>().HighlightToggle(flag);
        if (flag) {
            selected.Add(unit);
        } else {
            selected.Remove(unit);
        }

        // Only a single selected unit fills the command menu; the list is shared with the unit,
        // not copied.
        if (selected.Count == 1) {
            FillSlots(true, selected[0].GetComponent<BasicUnitFunctions>().slots);
        }
    }

    private void ToggleBuildingSelection(GameObject building) {
        if (selectedBuilding != null) {
            selectedBuilding.GetComponent<PlayerBuilding>().Select(false);
            selectedBuilding = null;
        }
        if (building != null) {
            selectedBuilding = building;
            building.GetComponent<PlayerBuilding>().Select(true);
        }
    }

    private void DeselectEverything() {
        DeselectAllUnits();
        ToggleBuildingSelection(null);
    }

    private void DeselectAllUnits() {
        foreach (GameObject unit in selected) {
            unit.GetComponent<PlayerControls>().marked = false;
            unit.GetComponent<PlayerControls>().HighlightToggle(false);
        }
        selected.Clear();
    }

    /// <summary>
    /// flag true adopts icons as the slot list, so it should hold nine entries; false resets to
    /// nine empty slots.
    /// </summary>
    public void FillSlots(bool flag, List<IIcon> icons = null) {
        if (flag) {
            slots = icons;
        } else {
            slots = new List<IIcon>();
            for (int i = 0; i < 9; i++) {
                slots.Add(null);
            }
        }
    }

    public void Notify(string text) {
        notifications.text = text;
        // A newer message restarts the clear, so an earlier timer cannot blank it early.
        CancelInvoke("DeleteNotification");
        Invoke("DeleteNotification", 1f);
    }

    private void DeleteNotification() {
        notifications.text = string.Empty;
    }

    private Vector2 MinimapToWorld(Vector2 pos) {
        // ((Mouse position in Screen coordinates + Camera offset from starting position)/maplength) * (terrain size / 2)
        float x, y;
        // Maps the minimap fraction onto terrain size plus terrain origin; the x axis is negated
        // to match the minimap's orientation.
        x = ((pos.x - mapX) / mapOutlineWidth * GameMaster.terrain.terrainData.size.x + GameMaster.terrain.transform.position.x) * -1f;
        y = ((pos.y - mapY) / mapOutlineHeight * GameMaster.terrain.terrainData.size.z + GameMaster.terrain.transform.position.z);

        return new Vector2(x, y);
    }

    private void DrawMapOutline() {
        DrawOutline(mapX, mapY);
    }

    private void DrawMenuOutline() {
        DrawOutline(menuX, menuY);
    }

    private void DrawSlots() {
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < 3; j++) {
                Rect tile = new Rect(menuX + j * (mapOutlineWidth / 3), menuY + i * (mapOutlineHeight / 3), mapOutlineWidth / 3, mapOutlineHeight / 3);
                GUI.Box(tile, string.Empty);
                if (slots[i * 3 + j] != null) {
                    GUI.DrawTexture(tile, slots[i * 3 + j].icon);
                    CreateCounter(slots[i * 3 + j], tile);
                }
            }
        }
    }

    /// <summary>
    /// Draws a two-pixel frame inside the rect, then 10x10 squares overlapping each corner.
    /// </summary>
    private void DrawOutline(float x, float y) {
        // First we will draw outlines around tiles/map, since later onwards borders will overlap these.
        // Draw outline around minimap

        GUI.Box(new Rect(x, y, mapOutlineWidth, 2), string.Empty, markingStyle3);
        GUI.Box(new Rect(x, y + 2, 2, mapOutlineHeight), string.Empty, markingStyle3);
        GUI.Box(new Rect(x + mapOutlineWidth - 2, y, 2, mapOutlineHeight), string.Empty, markingStyle3);
        GUI.Box(new Rect(x, y + mapOutlineHeight - 2, mapOutlineWidth, 2), string.Empty, markingStyle3);

        // Draw corner pieces, because well, creator of this game did not optimize his code for dynamic size of screen, thus we will draw corner pieces by forcely
        GUI.Box(new Rect(x - 3, y - 3, 10, 10), string.Empty, markingStyle3);
        GUI.Box(new Rect(x + mapOutlineWidth - 7, y - 3, 10, 10), string.Empty, markingStyle3);
        GUI.Box(new Rect(x - 3, y + mapOutlineHeight - 7, 10, 10), string.Empty, markingStyle3);
        GUI.Box(new Rect(x + mapOutlineWidth - 7, y + mapOutlineHeight - 7, 10, 10), string.Empty, markingStyle3);
    }

    private void DrawMarkedArea() {
        // Corners are in screen coordinates (y up), so y is flipped; dragging up or left yields
        // negative extents, which Contains accepts.
        markedArea = new Rect(upperLeftCorner.x, Screen.height - upperLeftCorner.y, lowerRightCorner.x - upperLeftCorner.x, upperLeftCorner.y - lowerRightCorner.y);
        GUI.Box(markedArea, string.Empty, markingStyle2);
        GUI.Box(new Rect(upperLeftCorner.x, Screen.height - upperLeftCorner.y, lowerRightCorner.x - upperLeftCorner.x, 2), string.Empty, markingStyle);
        GUI.Box(new Rect(upperLeftCorner.x, Screen.height - upperLeftCorner.y, 2, upperLeftCorner.y - lowerRightCorner.y), string.Empty, markingStyle);
        GUI.Box(new Rect(lowerRightCorner.x, Screen.height - upperLeftCorner.y, 2, upperLeftCorner.y - lowerRightCorner.y), string.Empty, markingStyle);
        GUI.Box(new Rect(upperLeftCorner.x, Screen.height - lowerRightCorner.y, lowerRightCorner.x - upperLeftCorner.x, 2), string.Empty, markingStyle);
    }

    /// <summary>
    /// Each movement is undone in the same frame if it leaves the terrain, so the camera can never
    /// end a step off the map.
    /// </summary>
    private void CameraMovementControl() {
        if (Contains(left, mousePos)) {
            GameMaster.currentCamera.transform.Translate(Vector3.left * Time.deltaTime * cameraSpeedMultiplier);
            if (!GameMaster.CameraOnTerrain()) {
                GameMaster.currentCamera.transform.Translate(Vector3.right * Time.deltaTime * cameraSpeedMultiplier);
            }
        }

        if (Contains(top, mousePos)) {
            // Forward and back move along the camera's yaw on the ground plane, so pitch does not
            // change altitude.
            float x = Mathf.Sin(Mathf.Deg2Rad * GameMaster.currentCamera.transform.eulerAngles.y);
            float z = Mathf.Cos(Mathf.Deg2Rad * GameMaster.currentCamera.transform.eulerAngles.y);

            GameMaster.currentCamera.transform.Translate(new Vector3(x, 0, z) * Time.deltaTime * cameraSpeedMultiplier, Space.World);
            if (!GameMaster.CameraOnTerrain()) {
                GameMaster.currentCamera.transform.Translate(new Vector3(-x, 0, -z) * Time.deltaTime * cameraSpeedMultiplier, Space.World);
            }
        }

        if (Contains(right, mousePos)) {
            GameMaster.currentCamera.transform.Translate(Vector3.right * Time.deltaTime * cameraSpeedMultiplier);
            if (!GameMaster.CameraOnTerrain()) {
                GameMaster.currentCamera.transform.Translate(Vector3.left * Time.deltaTime * cameraSpeedMultiplier);
            }
        }

        if (Contains(bottom, mousePos)) {
            float x = Mathf.Sin(Mathf.Deg2Rad * GameMaster.currentCamera.transform.eulerAngles.y);
            float z = Mathf.Cos(Mathf.Deg2Rad * GameMaster.currentCamera.transform.eulerAngles.y);

            GameMaster.currentCamera.transform.Translate(new Vector3(-x, 0, -z) * Time.deltaTime * cameraSpeedMultiplier, Space.World);
            if (!GameMaster.CameraOnTerrain()) {
                GameMaster.currentCamera.transform.Translate(new Vector3(x, 0, z) * Time.deltaTime * cameraSpeedMultiplier, Space.World);
            }
        }

        if (Input.mouseScrollDelta != new Vector2(0, 0)) {
            GameMaster.currentCamera.transform.Translate(Vector3.forward * Input.mouseScrollDelta.y);

            if (!GameMaster.CameraOnTerrain()) {
                GameMaster.currentCamera.transform.Translate(-Vector3.forward * Input.mouseScrollDelta.y);
            }
        }

        // R must be held; yaw turns around world up, pitch around the camera's own right axis, at
        // 200 degrees per second.
        if (Input.GetKey(KeyCode.R)) {
            if (Input.GetKey(KeyCode.RightArrow)) {
                GameMaster.currentCamera.transform.Rotate(0f, Time.deltaTime * 200f, 0f, Space.World);
            }

            if (Input.GetKey(KeyCode.LeftArrow)) {
                GameMaster.currentCamera.transform.Rotate(0f, -Time.deltaTime * 200f, 0f, Space.World);
            }

            if (Input.GetKey(KeyCode.UpArrow)) {
                GameMaster.currentCamera.transform.Rotate(-Time.deltaTime * 200f, 0f, 0f, Space.Self);
            }

            if (Input.GetKey(KeyCode.DownArrow)) {
                GameMaster.currentCamera.transform.Rotate(Time.deltaTime * 200f, 0f, 0f, Space.Self);
            }
        }
    }

    private void LeftMouseButtonDown() {
        if (Input.GetMouseButtonDown(0)) {
            mapClicked = false;
            Vector2 mPos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            // Clicks on the minimap or menu keep the current selection; any other press clears it
            // first.
            if (!Contains(mapArea, mPos) && !Contains(menuArea, mPos)) {
                DeselectEverything();
                upperLeftCorner = Input.mousePosition;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out RaycastHit hit, float.PositiveInfinity)) {
                    Transform LMBGameObject = hit.transform.root;
                    if (LMBGameObject.tag == "Unit" || LMBGameObject.tag == "Building") {
                        // Only objects of this player's agent can become click targets; anything
                        // else leaves clicked null and the release is treated as a drag.
                        if (LMBGameObject.GetComponent<CommonFunctions>().agent == sc.agent) {
                            clicked = hit.collider.transform.root.gameObject;
                        }
                    }
                }
            } else if (Contains(mapArea, mPos)) {
                mapClicked = true;
                var t = MinimapToWorld(mPos);
                GameMaster.currentCamera.transform.position = new Vector3(t.x, GameMaster.currentCamera.transform.position.y, t.y);
            }
        }
    }

    private void LeftMouseButtonUp() {
        if (Input.GetMouseButtonUp(0)) {
            Vector2 mPos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (!menuClicked && !mapClicked && !Contains(mapArea, mPos) && !Contains(menuArea, mPos)) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // A single click counts only if the release lands on the same root object as the
                // press; otherwise the drag box is applied.
                if (clicked != null && Physics.Raycast(ray, out RaycastHit hit, float.PositiveInfinity, LayerMask.GetMask("Default")) && hit.collider.transform.root.gameObject == clicked) {
                    Transform LMBGameObject = hit.collider.transform.root;
                    if (LMBGameObject.tag == "Unit" && LMBGameObject.GetComponent<CommonFunctions>().agent == sc.agent) {
                        ToggleUnitSelection(LMBGameObject.gameObject, true);
                    } else if (LMBGameObject.tag == "Building" && LMBGameObject.GetComponent<CommonFunctions>().agent == sc.agent) {
                        ToggleBuildingSelection(LMBGameObject.gameObject);
                    }
                } else { // Remove Building selection when dragging
                    if (selectedBuilding != null) {
                        ToggleBuildingSelection(null);
                    }

                    // Every own unit is re-evaluated, so units outside the box are deselected;
                    // inactive units are never selected.
                    foreach (GameObject unit in sc.units) {
                        Vector2 screenPos = GameMaster.currentCamera.GetComponent<Camera>().WorldToScreenPoint(unit.transform.position);
                        screenPos.y = Screen.height - screenPos.y;
                        if (unit.activeSelf && Contains(markedArea, screenPos)) {
                            ToggleUnitSelection(unit, true);
                        } else {
                            ToggleUnitSelection(unit, false);
                        }
                    }
                }
            }

            // Reset even when the release was over the map or menu, so no stale drag survives.
            clicked = null;
            upperLeftCorner = Vector2.zero;
            lowerRightCorner = Vector2.zero;
        }
    }

    private void CheckMenuClick() {
        // OnGUI runs several times per frame; only the MouseDown event counts as a click, and
        // menuClicked stays set until the next press.
        if (e.isMouse && e.type == EventType.MouseDown) {
            menuClicked = false;
            if (Contains(menuArea, e.mousePosition)) {
                menuClicked = true;

                for (int i = 0; i < 3; i++) {
                    for (int j = 0; j < 3; j++) {
                        var rect = new Rect(menuX + j * (mapOutlineWidth / 3), menuY + i * (mapOutlineHeight / 3), mapOutlineWidth / 3, mapOutlineHeight / 3);
                        if (slots[i * 3 + j] != null && rect.Contains(e.mousePosition)) {
                            if (e.isMouse && e.type == EventType.MouseDown) {
                                slots[i * 3 + j].Click(e.button == 0);
                            }
                            // clicked
                            break;
                        }
                    }
                }
            }
        }
    }

    private void ShowDescr() {
        if (Contains(menuArea, mousePos)) {
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < 3; j++) {
                    var rect = new Rect(menuX + j * (mapOutlineWidth / 3), menuY + i * (mapOutlineHeight / 3), mapOutlineWidth / 3, mapOutlineHeight / 3);
                    if (slots[i * 3 + j] != null && rect.Contains(mousePos)) {
                        descr = CreateDescr(slots[i * 3 + j], 25);

                        // Shifts the 200px tooltip left so it stays within the right screen edge.
                        float overflow = mousePos.x + 200 - Screen.width; // Tooltip window x position too big
                        overflow = overflow >= 0 ? overflow : 0;
                        GUI.Box(new Rect(mousePos.x - overflow, mousePos.y - 150, 200, 150), descr);
                        break;
                    }
                }
            }
        }
    }
}
