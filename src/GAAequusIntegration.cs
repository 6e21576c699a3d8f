/*
 * ListenForImpressions takes a two-string callback and returns without calling it.
 */
using System;
using UnityEngine;

public class GAAequusIntegration
{
    public static void ListenForImpressions(Action<string, string> callback)
    {
    }
}
