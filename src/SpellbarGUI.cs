using UnityEngine;

/// <summary>
/// Draws a ten-slot spell bar in the space between minimap and command menu, with tooltip and
/// clicks.
/// </summary>
public class SpellbarGUI : Player {

    public bool draw; // set by PlayerControls: true in third person, except in the aim camera
    public bool clicked;

    private string descr; // spell description;
    private float barLength;
    private float barX;
    private Spellbar spellbar; // spellsbar holder

    private void Awake() {
        draw = false;
    }

    private void Start() {
        base.Start();
        var psc = GetComponent<BasicUnitFunctions>().coreController.GetComponent<PlayerStratControls>();
        // The bar spans from five pixels right of the minimap to five pixels left of the menu.
        barX = psc.mapX + psc.mapOutlineWidth + 5; // 5 is margin
        barLength = psc.menuX - barX - 5; // 5 is the same margin, as in the line above

        spellbar = GetComponent<Spellbar>();
    }

    private void Update() {
        // Set on the press itself: PlayerControls reads it in its Update, before OnGUI runs.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
            clicked = false;
            for (int i = 0; i < 10; i++) {
                var rect = new Rect(barX + i * barLength / 10, Screen.height * 0.84f, barLength / 10, barLength / 10);
                if (draw && spellbar.slots[i] != null && rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) {
                    clicked = true;
                }
            }
        }
    }

    private void OnGUI() {
        if (draw) {
            DrawSpellBar();
            if (!GameMaster.Paused()) {
                if (descr != string.Empty) {
                    GUI.Box(new Rect(Input.mousePosition.x + 15, Screen.height - Input.mousePosition.y - 150, 200, 150), descr);
                }
            }
        }
    }

    private void DrawSpellBar() { // display spellbar from 'barX' to 'if (descr != string.Empty)'
        // Cleared on every GUI pass, so the tooltip only shows while the mouse is over a filled
        // slot.
        descr = string.Empty;

        // GUI stuff
        Event e = Event.current;
        if (e.isMouse && e.type == EventType.MouseDown) {
            clicked = false;
        }
        for (int i = 0; i < 10; i++) {
            // Slots are square, each a tenth of the bar length, at 84% of screen height.
            var rect = new Rect(barX + i * barLength / 10, Screen.height * 0.84f, barLength / 10, barLength / 10);
            GUI.Box(rect, string.Empty);
            if (spellbar.slots[i] != null) {
                GUI.DrawTexture(rect, spellbar.slots[i].icon);

                if (rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) {
                    descr = CreateDescr(spellbar.slots[i], 25);
                    if (!GameMaster.Paused() && e.isMouse && e.type == EventType.MouseDown) { // If player left/right clicks on spell, slot side. Left - left click, right = right click on surface.
                        spellbar.slots[i].Click(e.button == 0);
                        clicked = true;
                    }
                }
            }
        }
    }
}
