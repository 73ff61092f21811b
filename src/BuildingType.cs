/// <summary>
/// Building kinds as consecutive integer codes starting at zero.
/// </summary>
public enum BuildingType
{
    Base = 0,
    Farm = 1,
    Barracks = 2,
    Tower = 3,
    Smoke = 4,
}
