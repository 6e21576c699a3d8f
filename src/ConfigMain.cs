/*
 * Serializable component definition of startup switches; GameMain.Start reads showLocOnStart to
 * decide whether to show the language panel.
 */
using System;
using UnityEngine;

[Serializable]
    public class ConfigMain : EntityComponentDefinition
    {
        [Header("Fade settings")]
        public bool showFading = true;
        [Header("Localization settings")]
        public bool showLocOnStart = true;
        public bool rewriteLocWithRus = false;
    }
