/*
 * Init makes one inactive root kept across scene loads and builds the templates under it: the
 * plant, a two-point line, the plus button, a tooltip, a blob and five particle effects, all
 * gathered into Prefabs. Art, Stages and Texture make 1×1 blank textures named after the requested
 * art, so the art is told apart by name alone, which is what Host reports. The entity classes
 * below define their components in their constructors, reading Content.Prefabs and calling Ball
 * and Art, so CMS must call Init before it creates them. Ball adds one more template under the
 * root for each plant entity.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Blank placeholder art and the prefab templates, made anew by CMS.Init under one inactive root.
/// </summary>
public static class Content
{
    /// <summary>
    /// Parent used by New when no parent is given; set only by Init.
    /// </summary>
    static Transform _root;
    /// <summary>
    /// ConfigEntity puts this same instance into its components, so
    /// CMS.GetConfig&lt;ConfigPrefabsHolder&gt;() returns it.
    /// </summary>
    public static ConfigPrefabsHolder Prefabs;

    public static void Init()
    {
        var root = new GameObject("===Prefabs===");
        // Deactivated before any child exists.
        root.SetActive(false);
        // The root and its templates survive scene loads.
        Object.DontDestroyOnLoad(root);
        _root = root.transform;

        // Children are parented before their components are added, so nothing wakes here.
        var plant = New("breakableObject");
        plant.AddComponent<BoxCollider2D>();
        // The sprite sits on a child with its own new material.
        var sprite = New("Visual", plant.transform).AddComponent<SpriteRenderer>();
        sprite.material = new Material();
        var bar = New("Bar", plant.transform);
        // The health bar starts invisible and full.
        bar.AddComponent<CanvasGroup>().alpha = 0;
        var visual = plant.AddComponent<CarrotVisual>();
        visual.Visual = sprite;
        visual.bar = bar.AddComponent<Slider>();
        visual.bar.value = 1;
        visual.WaterHitColor = Color.cyan;
        visual.normalHitColor = Color.white;
        // Carrot is added after its visual's fields are set.
        plant.AddComponent<Carrot>();

        var line = New("lineRenderer").AddComponent<LineRenderer>();
        line.positionCount = 2;
        // Two points make one straight segment, 0.1 units wide.
        line.startWidth = line.endWidth = 0.1f;

        var plus = New("plusButton");
        plus.AddComponent<RectTransform>();
        New("Icon", plus.transform).AddComponent<Image>().sprite = Art("plus");
        // OnClick is given a fresh UnityEvent, to which CellPurchaseSystem adds a listener on each
        // placed copy.
        plus.AddComponent<GenericButton>().OnClick = new UnityEvent();

        var tooltip = New("tooltipPanel");
        tooltip.AddComponent<TMP_Text>();

        var blob = New("blob");
        blob.AddComponent<SpriteRenderer>().sprite = Art("blob");

        Prefabs = new ConfigPrefabsHolder
        {
            breakableObject = plant, lineRenderer = line.gameObject, plusButton = plus, tooltipPanel = tooltip, blob = blob,
            critHitEffect = Vfx("critHitEffect"), instaGrowEffect = Vfx("instaGrowEffect"), electroZapEffect = Vfx("electroZapEffect"),
            cascadeSpawnEffect = Vfx("cascadeSpawnEffect"), doubleSpawnEffect = Vfx("doubleSpawnEffect"),
        };
    }

    /// <summary>
    /// A plinko ball template that names its plant entity.
    /// </summary>
    public static CMSEntityPfb Ball(string name, string entityId)
    {
        // For "carrot" this makes "carrotBall" with the sprite "carrot_ball".
        var ball = New(name + "Ball");
        ball.tag = "PlinkoObj";
        ball.AddComponent<SpriteRenderer>().sprite = Art(name + "_ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>();
        var pfb = ball.AddComponent<CMSEntityPfb>();
        pfb.id = entityId;
        // PlinkoBall's data is the CMSEntityPfb on the same object, which names the plant entity.
        ball.AddComponent<PlinkoBall>().data = pfb;
        return pfb;
    }

    public static Texture2D Texture(string name)
    {
        // The single pixel carries no meaning; the name identifies the art.
        return new Texture2D(1, 1) { name = name };
    }

    public static Sprite Art(string name)
    {
        // The sprite covers the one pixel with its pivot in the centre.
        var sprite = Sprite.Create(Texture(name), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static List<Sprite> Stages(string name, int count)
    {
        // Stages("carrot", 4) gives carrot_0, carrot_1, carrot_2 and carrot_3.
        return Enumerable.Range(0, count).Select(i => Art(name + "_" + i)).ToList();
    }

    static GameObject Vfx(string name)
    {
        var go = New(name);
        go.AddComponent<ParticleSystem>();
        return go;
    }

    static GameObject New(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // A null parent falls back to the inactive root.
        go.transform.SetParent(parent ? parent : _root, false);
        return go;
    }
}

public class ConfigEntity : CMSEntity
{
    public ConfigEntity()
    {
        // Holds the game's configs; the upgrade slot colours are light blue while levelling and
        // gold once maxed.
        Define(new ConfigMain(), new ConfigGameStates(), Content.Prefabs, new ConfigLanguageDictionary(),
            new ConfigCursorSprites { justPoint = Content.Texture("justPoint") },
            new ConfigUpgradeSlot
            {
                QuestionSprite = Content.Art("question"),
                SimpleBetweenColor = new Color(0.6f, 0.8f, 1f), SimpleCompleteColor = new Color(1f, 0.85f, 0.3f),
            });
    }
}

public abstract class PlinkoPlantEntity : CMSEntity
{
    /// <summary>
    /// Each plant entity builds its own ball template, whose id is the subclass's full name, so
    /// CMSEntityPfb.AsEntity on that ball returns this entity.
    /// </summary>
    protected PlinkoPlantEntity(string name, ResourceType type, int hp, int ticks, int balls, float juice, Color blob)
    {
        var ball = Content.Ball(name, GetType().FullName);
        Define(new GrowEntity
            {
                resType = type, spritesStage = Content.Stages(name, 4), hpCount = hp, ticksToGrow = ticks,
                randomTickGrowMinus = -2, randomTickGrowPlus = 3,
                rewardAction = new AddPlinkoReward { plinkoBallPrefab = ball, result = balls },
            },
            new TagPlinkoBall { resType = type, prefab = ball.gameObject, blobColor = blob, juiceCount = juice });
    }
}

public class PlantCarrot : PlinkoPlantEntity
{
    /// <summary>
    /// Carrot: 3 hp, 10 growth ticks, 2 balls as reward, 1 juice per ball.
    /// </summary>
    public PlantCarrot() : base("carrot", ResourceType.Carrot, 3, 10, 2, 1, new Color(1f, 0.5f, 0f)) { }
}

public class PlantCabbage : PlinkoPlantEntity
{
    public PlantCabbage() : base("cabbage", ResourceType.Cabbage, 5, 15, 2, 2, new Color(0.4f, 0.8f, 0.3f)) { }
}

public class PlantPumpkin : PlinkoPlantEntity
{
    public PlantPumpkin() : base("pumpkin", ResourceType.Pumpkin, 8, 20, 3, 3, new Color(1f, 0.6f, 0.1f)) { }
}

/// <summary>
/// The red flower has no plinko ball; its reward is AddRedFlower.
/// </summary>
public class PlantRedFlower : CMSEntity
{
    public PlantRedFlower()
    {
        Define(new GrowEntity
        {
            resType = ResourceType.RedFlower, spritesStage = Content.Stages("redFlower", 4), hpCount = 3, ticksToGrow = 15,
            randomTickGrowMinus = -2, randomTickGrowPlus = 3, rewardAction = new AddRedFlower(),
        });
    }
}

/// <summary>
/// One upgrade-slot entity per effect; the scene's slots name them by type full name.
/// </summary>
public abstract class UpgradeEntity : CMSEntity
{
    /// <summary>
    /// The icon is named after the effect's class, e.g. "DamageUp", and the cost is given in juice
    /// only.
    /// </summary>
    protected UpgradeEntity(IEffect effect, int juiceCost, int maxLevel)
    {
        Define(new UpgradeSlotEntity
        {
            icon = Content.Art(effect.GetType().Name), maxLevel = maxLevel,
            upgradeData = new OneUpgradeData { cost = new Cost { juiceCost = juiceCost }, effect = effect },
        });
    }
}

/// <summary>
/// Each argument list is effect amount, juice cost, maximum level: DamageUp adds 1 for 10 juice, up
/// to level 10.
/// </summary>
public class UpgradeDamageUp : UpgradeEntity { public UpgradeDamageUp() : base(new DamageUp { Count = 1 }, 10, 10) { } }
public class UpgradeWateringUp : UpgradeEntity { public UpgradeWateringUp() : base(new WateringUp { Count = 0.5f }, 10, 10) { } }
public class UpgradeCritDamageUp : UpgradeEntity { public UpgradeCritDamageUp() : base(new CritDamageUp { Count = 0.5f }, 40, 5) { } }
public class UpgradeCritChanceUp : UpgradeEntity { public UpgradeCritChanceUp() : base(new CritChanceUp { Count = 0.05f }, 30, 10) { } }
public class UpgradeAutoClickPerSecond : UpgradeEntity { public UpgradeAutoClickPerSecond() : base(new AutoClickPerSecond { Count = 1 }, 50, 5) { } }
public class UpgradePlusPlinkoWorkRun : UpgradeEntity { public UpgradePlusPlinkoWorkRun() : base(new PlusPlinkoWorkRun { Count = 1 }, 60, 5) { } }
public class UpgradeMinusTimeBetweenGardenPlant : UpgradeEntity { public UpgradeMinusTimeBetweenGardenPlant() : base(new MinusTimeBetweenGardenPlant { Count = 4 }, 25, 5) { } }
public class UpgradePlusChanceToDoublePlant : UpgradeEntity { public UpgradePlusChanceToDoublePlant() : base(new PlusChanceToDoublePlant { Count = 0.05f }, 50, 5) { } }
public class UpgradeMinusPlantTime : UpgradeEntity { public UpgradeMinusPlantTime() : base(new MinusPlantTime { Count = 1 }, 30, 5) { } }
public class UpgradePlusChanceToInstaGrow : UpgradeEntity { public UpgradePlusChanceToInstaGrow() : base(new PlusChanceToInstaGrow { Count = 0.05f }, 100, 5) { } }
