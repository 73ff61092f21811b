/// <summary>
/// Body regions as fixed integer codes; the codes skip 2 and 6.
/// </summary>
public enum BodyPart
{
    Top = 1,
    LHand = 3,
    Body = 4,
    RHand = 5,
    Trinket = 7
}
