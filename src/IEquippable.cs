/*
 * Icon-bearing item with stats, a scene object, integer body-part and unit-type codes, and an
 * equipped flag.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IEquippable : IIcon
{
    List<BaseStat> stats { get; set; }
    GameObject item { get; set; }
    int bodyPart { get; set; }
    int unitTypes { get; set; }
    bool equipped { get; set; }
}
