/*
 * Enemy kinds that level configs count (EnemyTypeConfig) and enemy prefabs carry (EnemyLevelConfig): one per enemy
 * class a room spawns, the first-met first.
 */
public enum EnemyType
{
    AngryBrain = 0,

    Slowboat,
    Sweety,
    SadSlug,
    Slytherin,
    Tank,
    Turret,
    Unicorn,
    Mimicry,
    Chest,
    Snuppy
}
