/*
 * Runs registered callbacks in order until one returns true; Event reports whether any did.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class 交互脚本 : MonoBehaviour
{
    public readonly List<Func<bool>> functions = new List<Func<bool>>();

    public bool Event(Vector2 directionVector)
    {
        return functions.Any(function => function());
    }
}
