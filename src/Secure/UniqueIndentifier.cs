/*
 * Returns a device id that persists in PlayerPrefs under one key. The first id read is saved and
 * preferred afterwards, so later changes to the platform id do not alter it. One accessor saves on
 * first use, and the other only reads, favoring the saved id when present.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Secure
{
    /// <summary>
    /// Класс для получения недекодированного идентификатора устройства.
    /// </summary>
    public static class UniqueIndentifier
    {
        /// <summary>
        /// Возвращает недекодированный идентификатор устройства.
        /// </summary>
        public static string GetEncodeDeviceId
        {
            get
            {
                string id = PlayerPrefs.GetString("devId");
                // Only an absent or empty stored value triggers reading the platform id and saving
                // it at once.
                if (String.IsNullOrEmpty(id))
                {
                    id = SystemInfo.deviceUniqueIdentifier;
                    PlayerPrefs.SetString("devId", id);
                    PlayerPrefs.Save();
                }
                return id;
            }
        }

        /// <summary>
        /// Возвращает декодированный идентификатор устройства.
        /// Дело в том, что реальный идентификатор устройства мог батьбб сменен руками, а сохранен ранее успевшим
        /// побывать в основной памяти идентификатором. Таким образом, можно соврать игре, что вы другое устройство,
        /// и получить бонус за новичка.
        /// </summary>
        public static string GetDecodeDeviceId
        {
            get
            {
                string id = PlayerPrefs.GetString("devId");
                string realId = SystemInfo.deviceUniqueIdentifier;
                // When the saved id equals the live one, both returns give the same string. So the
                // result is the saved id if there is one, else the live id, and nothing is written
                // here.
                if (!String.IsNullOrEmpty(id) && id != realId)
                {
                    return id;
                }
                return realId;
            }
        }
    }
}
