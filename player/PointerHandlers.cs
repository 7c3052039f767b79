using System;
using UnityEngine;

/// <summary>
/// Stands in for a scene's button and pointer wiring: what a click, a hover and a leave on this
/// object call.
/// </summary>
public class PointerHandlers : MonoBehaviour
{
    public Action click;
    public Action hover;
    public Action leave;
}
