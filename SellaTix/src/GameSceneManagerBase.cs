/*
 * Gives the scene manager one public property per controller, and in Setup puts the same instance
 * into both the property and the IOC container, so code using the property and code resolved from
 * the container work on one object. Setup keeps a fixed order: the base setup, then every
 * controller is created and registered, then one InjectAll runs over the container, then the two
 * shared models are made. The models come from their controllers only after injection. Because
 * injection waits for the last registration, a controller registered late is still visible to one
 * registered early.
 */
using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base scene manager. Setup creates one controller per element, registers each in the container,
/// injects them all, and then registers the single game and achievements models.
/// </summary>
public abstract class GameSceneManagerBase : SceneManager
{
    /// <summary>
    /// Each controller property stays null until Setup or another caller assigns it.
    /// </summary>
    public AchievementsController AchievementsController { get; set; }
    public AffinityBuffController AffinityBuffController { get; set; }
    public BaseGameController BaseGameController { get; set; }
    public BuffController BuffController { get; set; }
    public BuffPotionController BuffPotionController { get; set; }
    public CastableController CastableController { get; set; }
    public CoinController CoinController { get; set; }
    public DamageBuffController DamageBuffController { get; set; }
    public EnemyController EnemyController { get; set; }
    public EntityController EntityController { get; set; }
    public EnvironmentController EnvironmentController { get; set; }
    public EquipmentController EquipmentController { get; set; }
    public GemController GemController { get; set; }
    public HealBuffController HealBuffController { get; set; }
    public ItemController ItemController { get; set; }
    public ItemStackController ItemStackController { get; set; }
    public KeyController KeyController { get; set; }
    public OrbController OrbController { get; set; }
    public PlayerController PlayerController { get; set; }
    public StatBuffController StatBuffController { get; set; }
    public TalismanController TalismanController { get; set; }
    public WeaponController WeaponController { get; set; }

    public override void Setup()
    {
        // Base setup runs before anything here uses Container.
        base.Setup();
        AchievementsController = new AchievementsController();
        // Every registration here passes false, and the controllers are injected together by the
        // InjectAll that follows the last one.
        Container.RegisterInstance(AchievementsController, false);
        AffinityBuffController = new AffinityBuffController();
        Container.RegisterInstance(AffinityBuffController, false);
        BaseGameController = new BaseGameController();
        Container.RegisterInstance(BaseGameController, false);
        BuffController = new BuffController();
        Container.RegisterInstance(BuffController, false);
        BuffPotionController = new BuffPotionController();
        Container.RegisterInstance(BuffPotionController, false);
        CastableController = new CastableController();
        Container.RegisterInstance(CastableController, false);
        CoinController = new CoinController();
        Container.RegisterInstance(CoinController, false);
        DamageBuffController = new DamageBuffController();
        Container.RegisterInstance(DamageBuffController, false);
        EnemyController = new EnemyController();
        Container.RegisterInstance(EnemyController, false);
        EntityController = new EntityController();
        Container.RegisterInstance(EntityController, false);
        EnvironmentController = new EnvironmentController();
        Container.RegisterInstance(EnvironmentController, false);
        EquipmentController = new EquipmentController();
        Container.RegisterInstance(EquipmentController, false);
        GemController = new GemController();
        Container.RegisterInstance(GemController, false);
        HealBuffController = new HealBuffController();
        Container.RegisterInstance(HealBuffController, false);
        ItemController = new ItemController();
        Container.RegisterInstance(ItemController, false);
        ItemStackController = new ItemStackController();
        Container.RegisterInstance(ItemStackController, false);
        KeyController = new KeyController();
        Container.RegisterInstance(KeyController, false);
        OrbController = new OrbController();
        Container.RegisterInstance(OrbController, false);
        PlayerController = new PlayerController();
        Container.RegisterInstance(PlayerController, false);
        StatBuffController = new StatBuffController();
        Container.RegisterInstance(StatBuffController, false);
        TalismanController = new TalismanController();
        Container.RegisterInstance(TalismanController, false);
        WeaponController = new WeaponController();
        Container.RegisterInstance(WeaponController, false);
        // Runs once, after all 22 controllers are registered, so a dependency on any of them can
        // be met whatever order they were created in.
        Container.InjectAll();
        // Registered explicitly under BaseGameViewModel, so code resolving that type gets this one
        // game model whatever type CreateBaseGame returns. It is created after InjectAll, so it
        // comes from a controller whose dependencies are already set.
        Container.RegisterInstance<BaseGameViewModel>(BaseGameController.CreateBaseGame(), false);
        // The achievements model is registered the same way, as AchievementsViewModel, after the
        // game model.
        Container.RegisterInstance<AchievementsViewModel>(AchievementsController.CreateAchievements(), false);
    }
}
