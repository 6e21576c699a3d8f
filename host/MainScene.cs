/*
 * Creates every object the scripts expect as plain GameObjects, with components added and fields
 * assigned directly or by reflection. UI objects get a RectTransform and hang under the world
 * canvas; the camera, light, garden, bunny and plinko are world objects. Obj is the single
 * constructor: it parents without keeping world position and sets the local position, so a child's
 * coordinates are relative to its parent. Button and VolumeSlider wire UnityEvents to closures
 * that reach services through G when they fire. BuildUpgradeTree must list its entries
 * leaves-first, because each slot looks up by name the slots it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds the garden scene "Main" in code, as the scene file holds it: the objects and fields the scripts look up.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        var camera = Obj("MainCamera", null, 0, 0);
        // The "MainCamera" tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        // Orthographic size 5, the value the Host "show" command reports as "size 5.00".
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<GenericCamera>();
        var light = Obj("GlobalLight", null, 0, 0).AddComponent<Light2D>();
        light.lightType = Light2D.LightType.Global;
        // LightController is given the same Light2D it sits beside.
        light.gameObject.AddComponent<LightController>().globalLight = light;

        // The UI lives on a world-space canvas at the origin, so its positions are world positions.
        var game = Obj("Game", null, 0, 0);
        var canvas = Obj("WorldCanvas", null, 0, 0, true).AddComponent<Canvas>();
        var ui = canvas.transform;
        // GameMain and Garden share the "Game" object; the canvas is a separate object.
        var main = game.AddComponent<GameMain>();
        main.WorldCanvas = canvas;
        var garden = game.AddComponent<Garden>();
        // Private serialized fields are set by name through Set; a misspelled name makes GetField
        // return null and SetValue throw.
        Set(garden, "_gardenTilemap", Obj("GardenTilemap", null, 0, 0).AddComponent<Tilemap>());
        Set(garden, "_gardenTile", new Tile { name = "GardenTile" });
        // kingBox receives the GameObject, not the renderer.
        Set(garden, "kingBox", Sprite(Obj("KingBox", null, 0.5f, 0.5f), "king_box").gameObject);

        // The language panel's scaler animates its first child, which holds the buttons.
        main.languagePanel = Obj("LanguagePanel", ui, 0, 0, true);
        // Starts hidden; PickLanguage closes it through the scaler.
        main.languagePanel.SetActive(false);
        var box = Obj("LanguageBox", main.languagePanel.transform, 0, 0, true).transform;
        var scaler = main.languagePanel.AddComponent<UIPanelScaler>();
        // Each language button has the same English and Russian text, so it shows its own
        // language's name either way.
        Button("English", box, -2, 0, "English", "English", () => PickLanguage("en", scaler));
        Button("Russian", box, 2, 0, "Русский", "Русский", () => PickLanguage("ru", scaler));

        // Three resource lines half a unit apart on the canvas's left edge, Juice on top at y 4.5.
        foreach (var (type, y) in new[] { (ResourceType.Juice, 4.5f), (ResourceType.Meat, 4f), (ResourceType.RedFlower, 3.5f) })
        {
            // Names come from the enum value, e.g. "JuiceUI" with the child text "JuiceLine".
            var line = Obj(type + "UI", ui, -7, y, true).AddComponent<ResourceLineUI>();
            line.myType = type;
            Set(line, "text", Text(type + "Line", line.transform, 0, 0));
        }
        // The lambdas read G.Main when clicked, not while the scene is built.
        Button("ToGarden", ui, -3, -4.5f, "Garden", "Сад", () => G.Main.GoToGarden());
        Button("ToUpgrades", ui, -1, -4.5f, "Upgrades", "Улучшения", () => G.Main.GoToUpgrades());
        Button("ToCave", ui, 1, -4.5f, "Cave", "Пещера", () => G.Main.GoToCave());
        Button("ToPlinko", ui, 3, -4.5f, "Plinko", "Плинко", () => G.Main.GoToPlinko());
        // Sound sits above music at x 7; each English label is the slider's name.
        VolumeSlider("Sound", ui, 4.5f, true, "Звук");
        VolumeSlider("Music", ui, 4f, false, "Музыка");

        // The cave: the bunny and its feeding bar.
        var bunny = Obj("Bunny", null, -16.18f, -7f);
        Sprite(bunny, "bunny").material = new Material();
        bunny.AddComponent<BunnyAnim>();
        var bar = Obj("BunnyBar", ui, -16.18f, -10f, true).AddComponent<BunnyBar>();
        // Positions are local to the bar: progress 1 unit above it, the feed and prestige buttons
        // 1 unit below.
        bar.progressBar = Obj("BunnyProgress", bar.transform, 0, 1, true).AddComponent<Slider>();
        bar.textFeedNeed = Text("FeedNeed", bar.transform, 0, 0.5f);
        bar.feedCount = Text("FeedCount", bar.transform, 0, 0);
        var meatPanel = Obj("MeatPanel", bar.transform, 3, 1, true);
        meatPanel.SetActive(false);
        // The meat counter sits inside a row inside the panel, which starts hidden.
        bar.meatCounter = Text("MeatCounter", Obj("MeatRow", meatPanel.transform, 0, 0, true).transform, 0, 0);
        Button("FeedButton", bar.transform, -2, -1, "Feed", "Кормить", () => bar.AddJuice());
        bar.buttonStartPrestige = Button("PrestigeButton", bar.transform, 2, -1, "Prestige", "Престиж", () => bar.DoGoPrestige());
        // The prestige button starts hidden.
        bar.buttonStartPrestige.SetActive(false);

        BuildPlinko();
        BuildUpgradeTree(ui);
    }

    // The pile points lie below the teleport level, since no physics makes the balls fall there.
    static void BuildPlinko()
    {
        // Every board part below is a child, so its coordinates are local to the board.
        var plinko = Obj("Plinko", null, -16.18f, 0).AddComponent<Plinko>();
        var p = plinko.transform;
        Set(plinko, "_pointToTeleport", Obj("TeleportLevel", p, 6.5f, -2).transform);
        // Six pile points 0.2 apart, from x 6.2 to 7.2, all at y -3.
        Set(plinko, "_pointsToSpawnInventory", Enumerable.Range(1, 6).Select(i => Obj("PilePoint" + i, p, 6 + i * 0.2f, -3).transform).ToList());
        // Three drop points at x -1, 0 and 1, at y 4, above the pegs.
        Set(plinko, "_pointsToSpawnPlinko", Enumerable.Range(1, 3).Select(i => Obj("DropPoint" + i, p, i - 2, 4).transform).ToList());
        // Eleven holes spaced one unit apart from x -5 to 5 at y -4.5, each with a label 0.4 below
        // and a box collider.
        Set(plinko, "_holes", Enumerable.Range(1, 11).Select(i =>
        {
            var hole = Obj("Hole" + i, p, i - 6, -4.5f);
            Text("Hole" + i + "Text", hole.transform, 0, -0.4f);
            hole.AddComponent<BoxCollider2D>();
            return hole.AddComponent<PlinkoHole>();
        }).ToList());
        for (int i = 1; i <= 5; i++)
        {
            // Pegs at x -3, -1.5, 0, 1.5 and 3; odd i sits at y -1 and even i at y 1.
            var peg = Obj("Peg" + i, p, (i - 3) * 1.5f, i % 2 == 0 ? 1 : -1);
            // The sprite is on a child, while the collider and PlinkoCircle are on the peg itself.
            Sprite(Obj("Peg" + i + "Sprite", peg.transform, 0, 0), "peg");
            peg.AddComponent<CircleCollider2D>();
            peg.AddComponent<PlinkoCircle>();
        }
        Obj("BlobManager", p, 0, 0).AddComponent<BlobManager>();
    }

    // One slot per upgrade entity on a draggable canvas; DamageUp is the revealed root.
    static void BuildUpgradeTree(Transform ui)
    {
        // The tree sits at x 17.1; dragging TreeContent moves all slots together, since they are
        // its children.
        var content = Obj("TreeContent", Obj("UpgradeTree", ui, 17.1f, 0, true).transform, 0, 0, true);
        content.AddComponent<CanvasDragger>();
        var slots = new Dictionary<string, UpgradeSlot>();
        // Leaves first, so each slot can list the slots it opens.
        foreach (var (effect, x, y, next) in new[]
        {
            ("PlusChanceToDoublePlant", 4, -2, ""), ("PlusPlinkoWorkRun", 3, -2, "PlusChanceToDoublePlant"),
            ("AutoClickPerSecond", 2, -1, "PlusPlinkoWorkRun"), ("MinusTimeBetweenGardenPlant", 4, 0, ""),
            ("MinusPlantTime", 3, 0, "MinusTimeBetweenGardenPlant"), ("PlusChanceToInstaGrow", 3, 1, ""),
            ("WateringUp", 2, 0, "MinusPlantTime PlusChanceToInstaGrow"), ("CritDamageUp", 2, 2, ""),
            ("CritChanceUp", 1, 1, "CritDamageUp"), ("DamageUp", 0, 0, "CritChanceUp WateringUp AutoClickPerSecond"),
        })
        {
            // Slot coordinates are in grid units, local to the content.
            var slot = Obj("Slot_" + effect, content.transform, x, y, true);
            // Glow becomes the slot's first child and Visual its second, with the icon under
            // Visual.
            Obj("Glow_" + effect, slot.transform, 0, 0, true).AddComponent<Image>().sprite = Content.Art("glow");
            var visual = Obj("Visual_" + effect, slot.transform, 0, 0, true);
            Obj("Icon_" + effect, visual.transform, 0, 0, true).AddComponent<Image>();
            visual.AddComponent<Image>();
            visual.AddComponent<UpgradeSlotVisual>();
            // The slot is registered before its own nextSlots are resolved; a name in next that
            // has not appeared yet throws KeyNotFoundException.
            var s = slots[effect] = slot.AddComponent<UpgradeSlot>();
            // Matches the Upgrade entity class names, e.g. "UpgradeDamageUp", which CMS uses as
            // ids since those classes have no namespace.
            s.entityId = "Upgrade" + effect;
            // "WateringUp" opens MinusPlantTime and PlusChanceToInstaGrow; an empty string gives
            // an empty list.
            s.nextSlots = next.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => slots[n]).ToList();
            s.isRoot = effect == "DamageUp";
        }
    }

    static void PickLanguage(string lang, UIPanelScaler panel)
    {
        // The language is set before the first start is registered, then the panel closes.
        G.LocSystem.SetLanguage(lang);
        G.Main.RegisterFirstStart();
        panel.Close();
    }

    static void VolumeSlider(string name, Transform parent, float y, bool sound, string ru)
    {
        var slider = Obj(name + "Slider", parent, 7, y, true).AddComponent<Slider>();
        var settings = slider.gameObject.AddComponent<SliderSettings>();
        settings.isSound = sound;
        // The closure captures the sound flag, so each slider updates only its own volume.
        slider.onValueChanged.AddListener(_ =>
        {
            if (sound) settings.UpdateSoundVolume();
            else settings.UpdateMusicVolume();
        });
        // The label sits 1.5 units left of the slider.
        Text(name + "Label", slider.transform, -1.5f, 0).gameObject.AddComponent<UITextSetter>().text = new LocString(name, ru);
    }

    // A GenericButton: its first child, the visual that scales, holds the localised label.
    static GameObject Button(string name, Transform parent, float x, float y, string en, string ru, Action onClick)
    {
        var go = Obj(name, parent, x, y, true);
        Text(name + "Label", go.transform, 0, 0).gameObject.AddComponent<UITextSetter>().text = new LocString(en, ru);
        go.AddComponent<GenericButton>().OnClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Always a UI object with a RectTransform, under whatever parent is given.
    /// </summary>
    static TMP_Text Text(string name, Transform parent, float x, float y) => Obj(name, parent, x, y, true).AddComponent<TMP_Text>();

    static SpriteRenderer Sprite(GameObject go, string name)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Content.Art(name);
        return renderer;
    }

    static GameObject Obj(string name, Transform parent, float x, float y, bool ui = false)
    {
        // A UI object needs its RectTransform at creation.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // worldPositionStays false keeps the local position relative to the parent; a null parent
        // leaves the object at the scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    // Sets a private [SerializeField] field, as the scene file does.
    static void Set(object target, string field, object value)
    {
        // Only instance non-public fields declared on the object's own type are found; a private
        // field declared on a base type is not.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
