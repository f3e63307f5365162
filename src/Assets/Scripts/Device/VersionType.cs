/*
 * Enum of build variants, from a lite edition up to an HD one.
 */
using UnityEngine;

namespace Assets.Scripts.Device
{
    public enum VersionType
    {
        Lite,
        Default,
        Pro,
        Hd
    }
}
