/*
 * Contract for objects told of damage taken, with its amount and attacker.
 */
using UnityEngine;

public interface IDamageObserver
{
    void DamageReceived(int amount, GameObject attacker);
}
