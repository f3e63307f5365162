/*
 * Unity layer masks for single layers, each setting the bit of its layer number so that values can
 * be ORed.
 */
using System;

namespace Assets.Scripts.Utils
{
    [Flags]
    public enum LayerBitMask
    {
        Water = 1 << 4,
        Turret = 1 << 8,
        Helicopter = 1 << 9,
    }
}
