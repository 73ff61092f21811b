/*
 * Contract for components told to engage another object's Transform.
 */
using UnityEngine;

public interface IEngage
{
    void Engage(Transform other);
}
