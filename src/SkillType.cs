/// <summary>
/// Seven skills; their values 0 to 6 index the store units and the saved skill step keys.
/// </summary>
public enum SkillType {
    attack,
    speed,
    interval,
    cross,
    shotNum,
    range,
    criptRate,
}
