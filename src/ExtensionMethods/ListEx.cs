/*
 * Extension methods that run linear searches over the game's lists and sets. They find stage,
 * level, trigger and objective records by key fields, check product lists by bundle id, pick a
 * free pooled object and join bundle ids. Every search walks the collection in order and returns
 * the first match, so later duplicates are never seen. A miss returns null, except for two cases:
 * Max on stages returns a fresh empty record, and the integer Max returns int.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Statistics;

namespace ExtensionMethods
{
    public static class ListEx
    {
        /// <summary>
        /// Возвращает максимальный доступный индекс миссии указанной кампании или перестрелки.
        /// </summary>
        /// <param name="list">Коллекция.</param>
        /// <param name="isCampaign">Компания или перестрелка.</param>
        /// <returns>Максимальный индекс пройденной миссии.</returns>
        public static GameProgressStatistics.OpenedStageInfo Max(this List<GameProgressStatistics.OpenedStageInfo> list, bool isCampaign)
        {
            // Tracks the best match so far. Null means no entry of the requested kind has been
            // seen yet.
            GameProgressStatistics.OpenedStageInfo maxStage = null;
            foreach (var openedStageInfo in list)
            {
                if (openedStageInfo.isCampaign == isCampaign)
                {
                    // The first match seeds maxStage, and the strict comparison below keeps the
                    // earlier entry on ties. For example, indices 2, 5, 5 return the first 5.
                    if (maxStage == null)
                        maxStage = openedStageInfo;

                    if (maxStage.stageIndex < openedStageInfo.stageIndex)
                        maxStage = openedStageInfo;
                }
            }
            // When nothing matches, including on an empty list, callers get a new default record
            // instead of null, so they can read its fields without a null check.
            if (maxStage == null)
                maxStage = new GameProgressStatistics.OpenedStageInfo();
            return maxStage;
        } 

        /// <summary>
        /// Ищет информацию о результатах выполнения этапа.
        /// </summary>
        /// <param name="list">Коллекция.</param>
        /// <param name="StageIndex">Индекс этапа.</param>
        /// <param name="isCampaign">Кампания или перестрелка.</param>
        /// <returns></returns>
        public static GameProgressStatistics.OpenedStageInfo Find(this List<GameProgressStatistics.OpenedStageInfo> list, int StageIndex, bool isCampaign)
        {
            // Both the campaign flag and the index must match, and the first such entry wins.
            foreach (var openedStageInfo in list)
            {
                if (openedStageInfo.isCampaign == isCampaign && openedStageInfo.stageIndex == StageIndex)
                {
                    return openedStageInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Возвращает информацию о миссии уровня. 
        /// </summary>
        /// <param name="list">Коллекция с информацией по всем уровням.</param>
        /// <param name="LevelName">Уровень, по которому необходимо данные.</param>
        /// <returns></returns>
        public static LevelMissionInformation Find(this List<LevelMissionInformation> list, Level LevelName)
        {
            foreach (var levelInformation in list)
            {
                if (levelInformation.LevelName == LevelName)
                {
                    return levelInformation;
                }
            }
            return null;
        }

        /// <summary>
        /// Возвращает информацию о стадии.
        /// </summary>
        /// <param name="stageIndex">Индекс стадии.</param>
        /// <returns></returns>
        public static StageInformation Find(this List<StageInformation> list, int stageIndex)
        {
            foreach (var stinf in list)
            {
                if (stinf.stageIndex == stageIndex)
                {
                    return stinf;
                }
            }
            return null;
        }

        /// <summary>
        /// Возвращает информацию о событии.
        /// </summary>
        /// <param name="list">Коллекция с информацией по всем событиям.</param>
        /// <param name="name">Название события.</param>
        /// <param name="AffectUnits">Фрация-класс юнитов, которых затрагивает событие.</param>
        /// <returns></returns>
        public static TriggerInformation Find(this List<TriggerInformation> list, string name, UnitName AffectUnits)
        {
            foreach (TriggerInformation trinf in list)
            {
                // The name is compared with string ==, which compares by value and is
                // case-sensitive.
                if (trinf.Name == name && trinf.AffectUnits == AffectUnits)
                {
                    return trinf;
                }
            }
            return null;
        }

        /// <summary>
        /// Ищет объект с задачами для контроля наземных юнитов.
        /// </summary>
        /// <param name="list">Коллекция.</param>
        /// <param name="objectiveIndex">Номер стадии уровня.</param>
        /// <param name="state">Текущая задача, выполняемая юнитами.</param>
        /// <returns></returns>
        public static GroundUnitObjective Find(this List<GroundUnitObjective> list, int objectiveIndex, GroundUnitObjectiveState state)
        {
            foreach (GroundUnitObjective guo in list)
            {
                // Matches on both the state and the objective index, so the same index can hold
                // separate entries per state.
                if (guo.ObjectiveState == state && guo.ObjectiveIndex == objectiveIndex)
                {
                    return guo;
                }
            }
            return null;
        }

        /// <summary>
        /// Проверяет, содержит ли коллекциия элемент с указанным BundleId.
        /// </summary>
        /// <param name="list">Коллекция.</param>
        /// <param name="buidleId">BundleId продукта.</param>
        /// <returns></returns>
        public static bool Contains(this List<Product> list, string buidleId)
        {
            // Bundle ids are compared with string ==, which is ordinal and case-sensitive. An
            // empty list gives false.
            foreach (var product in list)
            {
                if (product.BundleId == buidleId)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Проверяет, содержит ли коллекциия хотя бы один элемент из другой коллекции.
        /// </summary>
        /// <param name="list">Текущая коллекция.</param>
        /// <param name="usedList">Другая коллекция.</param>
        /// <returns></returns>
        public static int ContainsDiffs(this List<Product> list, List<StoreKitProduct> usedList)
        {
            // Counts how many store products already appear in list by bundle id, via the Contains
            // overload above, so the work grows with the product of both sizes.
            int count = 0;
            foreach (var product in usedList)
            {
                if (list.Contains(product.productIdentifier))
                {
                    count++;
                }
            }

            // For example, three store products of which two are in list give 3 - 2 = 1. Zero
            // means every store product is present, and the result is never negative.
            return usedList.Count - count;
        }

        /// <summary>
        /// Возвращает максимальное значение.
        /// </summary>
        /// <param name="list">Коллекция.</param>
        /// <returns></returns>
        public static int Max(this List<int> list)
        {
            // Starting at int.MinValue means an empty list returns int.MinValue, which callers
            // must tell apart from a real value.
            int maxValue = int.MinValue;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] > maxValue)
                {
                    maxValue = list[i];
                }
            }
            return maxValue;
        }

        /// <summary>
        /// Возвращает неактивный объект из кэша. Если свободных объектов нет, возвращается объект с большим рангом,
        /// чем указанный.
        /// </summary>
        /// <param name="hs">Кэш объектов.</param>
        /// <param name="rank">Ранг для объекта, который будет возвращен в случае, если неактивных уже не осталось.</param>
        /// <returns></returns>
        public static HighRankUnitSpriteControl Free(this HashSet<HighRankUnitSpriteControl> hs, int rank)
        {
            // First pass: any object marked free is returned as is.
            foreach (HighRankUnitSpriteControl high in hs)
            {
                if (high.free)
                {
                    return high;
                }
            }

            // The second pass runs only when no object is free. It takes the first object whose
            // rank, cast to int, is below the requested rank; for example, rank 3 accepts ranks 0
            // to 2. HashSet order is unspecified, so which qualifying object comes back is not
            // fixed.
            foreach (HighRankUnitSpriteControl high in hs)
            {
                if ((int)high.rank < rank)
                {
                    return high;
                }
            }

            // Null when no object is free and none ranks below the given value.
            return null;
        }

        public static string[] ToStringArray(this List<Product> products)
        {
            // A null list maps to null, not to an empty array.
            if (products == null)
                return null;

            string[] bundleIds = new string[products.Count];
            for (int i = 0; i < products.Count; i++)
            {
                // Keeps the list order, one bundle id per slot.
                bundleIds[i] = products[i].BundleId;
            }
            return bundleIds;
        }

        public static string ToIOSinAppString(this List<Product> products)
        {
            // Unlike ToStringArray, a null list yields an empty string here.
            if (products == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (var product in products)
            {
                // Every id is followed by a comma, and the trailing one is cut below.
                sb.Append(product.BundleId + ",");
            }

            string result = sb.ToString();

            // For example, ids a and b give "a,b," which becomes "a,b". An empty list yields ""
            // and skips the Remove, which would throw on a length of 0.
            if (result.Length > 0)
                return result.Remove(result.Length - 1);

            return result;
        }

        public static AircraftSupportWeapon FirstFree(this List<AircraftSupportWeapon> cache)
        {
            // Returns the first inactive pooled weapon in list order, or null when every entry is
            // active.
            foreach (AircraftSupportWeapon asw in cache)
            {
                if (!asw.IsActive)
                    return asw;
            }

            return null;
        }

        public static ExplosionEffect FirstFree(this HashSet<ExplosionEffect> cache)
        {
            // Same rule for explosion effects, but HashSet order is unspecified, so any inactive
            // effect may be returned.
            foreach (ExplosionEffect ee in cache)
            {
                if (!ee.IsActive)
                    return ee;
            }

            return null;
        }

        public static bool ContainsKey(this List<KeyValuePair<ModifierEffect, int>> cache, ModifierEffect key)
        {
            // Linear scan of the pair list by enum equality. The list may hold a key more than
            // once, and any occurrence makes this true.
            foreach (var keyValuePair in cache)
            {
                if (keyValuePair.Key == key)
                    return true;
            }
            return false;
        }
    }
}
