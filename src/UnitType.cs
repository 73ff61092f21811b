/// <summary>
/// Unit categories as integer codes; Monster is -1, and 1 and 4 are unused.
/// </summary>
public enum UnitType
{
    Monster = -1,
    Worker = 0,
    Warrior = 2,
    Archer = 3,
    Mage = 5,
}
