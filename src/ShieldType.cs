/*
 * Enum of shield field types, with a single member.
 */
using UnityEngine;

public enum ShieldType                    // \brief Тип энергетического поля.
{
    Energy,
}
