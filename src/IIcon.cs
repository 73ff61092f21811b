/*
 * Shared icon data: name, texture, description, count, owner, plus a bool-argument click handler.
 */
using UnityEngine;


public interface IIcon
{
    string entityName { get; set; }
    Texture2D icon { get; set; }
    string description { get; set; }
    int count { get; set; }
    GameObject owner { get; set; }
    void Click(bool button);

}
