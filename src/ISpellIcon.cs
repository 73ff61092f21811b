/*
 * Icon for a spell with stats and a cost, cast and stopped explicitly.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ISpellIcon : IIcon
{
    List<BaseStat> stats { get; set; }
    int cost { get; set; }

    void CastSpell();

    void StopSpell();
}
