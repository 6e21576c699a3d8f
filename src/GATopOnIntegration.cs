/*
 * ListenForImpressions takes a string callback and returns without calling it.
 */
using System;
using UnityEngine;

public class GATopOnIntegration
{
    public static void ListenForImpressions(Action<string> callback)
    {
    }
}
