/*
 * Exposes one shared read-only count of avatars, fixed at six.
 */
using UnityEngine;

public class AvatarHelper
{
    public static readonly int AvatarsCount = 6;
}
