/*
 * Selects the data that builds the title screen from master-data lists, judging each entry against
 * the current save state read through SaveDataManager.instance. Each getter takes a list the
 * caller has already loaded and returns null, or an empty list for progress IDs, when that list is
 * null or empty. Terrain is matched by floor, then by area. Characters are filtered by
 * scenario-progress range, event flags and a per-entry condition, which may compare artifact
 * combinations with the static m_characterCondition table, and one survivor is picked at random by
 * ratio. Lost points are sorted and trimmed to ARTIFACT_MAX, while the artifact, ship, airship,
 * moon and sky getters take the first list entry.
 */
using System;
using System.Collections.Generic;
using static Garveto.ExcelDefine;

namespace Garveto
{
    /// <summary>
    /// タイトルで使用するデータの管理
    /// </summary>
    public static class TitleDataManager
    {
        /// <summary>
        /// 進行度010
        /// </summary>
        public const int PROGRESS_010 = 10;

        /// <summary>
        /// 進行度020
        /// </summary>
        public const int PROGRESS_020 = 20;

        /// <summary>
        /// 進行度030
        /// </summary>
        public const int PROGRESS_030 = 30;

        /// <summary>
        /// 進行度040
        /// </summary>
        public const int PROGRESS_040 = 40;

        /// <summary>
        /// 進行度041
        /// </summary>
        public const int PROGRESS_041 = 41;

        /// <summary>
        /// 進行度050
        /// </summary>
        public const int PROGRESS_050 = 50;

        /// <summary>
        /// 進行度060
        /// </summary>
        public const int PROGRESS_060 = 60;

        /// <summary>
        /// 進行度061
        /// </summary>
        public const int PROGRESS_061 = 61;

        /// <summary>
        /// 進行度062
        /// </summary>
        public const int PROGRESS_062 = 62;

        /// <summary>
        /// 進行度070
        /// </summary>
        public const int PROGRESS_070 = 70;

        /// <summary>
        /// 進行度080
        /// </summary>
        public const int PROGRESS_080 = 80;
        
        /// <summary>
        /// 進行度200
        /// </summary>
        public const int PROGRESS_200 = 200;

        /// <summary>
        /// フィールドキャラクターのプレハブＩＤ
        /// </summary>
        public const string CHARACTER_ID_CP_HEAD = "CP_";

        /// <summary>
        /// フィールドキャラクターのプレハブＩＤ
        /// </summary>
        public const string CHARACTER_ID_CM_HEAD = "CM_";

        /// <summary>
        /// フィールドキャラクターのプレハブＩＤ
        /// </summary>
        public const string CHARACTER_ID_CN_HEAD = "CN_";

        /// <summary>
        /// フィールドキャラクターのプレハブＩＤ
        /// </summary>
        public const string CHARACTER_ID_CE_HEAD = "CE_";

        /// <summary>
        /// 地形のFbxアセットファイルの名称：初期
        /// </summary>
        public const string GRAPHICID_HILL_DEFAULT = "tt_hill_01";

        /// <summary>
        /// 地形のFbxアセットファイルの名称：ロスト
        /// </summary>
        public const string GRAPHICID_HILL_LOST = "tt_hill_02";


        /// <summary>
        /// タイトルキャラクター出現条件:料理の記録
        /// </summary>
        public const int CHARACTER_CONDITION_FOOD_COUNT = 100;

        /// <summary>
        /// タイトルキャラクター出現条件:総所持金
        /// </summary>
        public const int CHARACTER_CONDITION_TOTAL_MONEY = 1000000;

        /// <summary>
        /// タイトルキャラクター出現条件:買い物での使用額
        /// </summary>
        public const int CHARACTER_CONDITION_SHOP_BUY_MONEY = 500000;

        /// <summary>
        /// タイトルキャラクター出現条件:魚の種類
        /// </summary>
        public const int CHARACTER_CONDITION_FISHING_COUNT = 30;

        /// <summary>
        /// タイトルキャラクター出現条件:発光リングの記録
        /// </summary>
        public const int CHARACTER_CONDITION_SHINING_POINT_COUNT = 100;

        /// <summary>
        /// タイトルキャラクター出現条件:アーティファクトの最大数
        /// </summary>
        public const int ARTIFACT_MAX = 3;

        /// <summary>
        /// 地形データを取得する
        /// </summary>
        /// <returns>
        /// 地形データ<br />
        /// nullを返却する場合がある
        /// </returns>
        public static MstTitleTerrainData.Param GetTerrainData(List<MstTitleTerrainData.Param> terrainDataList)
        {
            if (terrainDataList.IsNullOrEmpty())
            {
                return null;
            }

            // Reads both save locations up front. The floor ID is converted with
            // GameManager.GetPlacementSceneName before it is compared with m_floorId.
            int areaId = SaveDataManager.instance.areaId;

            string floorId = GameManager.GetPlacementSceneName(SaveDataManager.instance.floorId);
            MstTitleTerrainData.Param titleTerrainData = null;
            // Lookup order is floor, then area, then a fallback, so a floor match wins even if
            // another entry matches the area. FindIndex returns the first match, so list order
            // decides ties.
            if (!floorId.IsNullOrEmpty())
            {
                int index = terrainDataList.FindIndex((MstTitleTerrainData.Param terrainData) =>
                {
                    return terrainData.m_floorId == floorId;
                });
                if (index >= 0)
                {
                    titleTerrainData = terrainDataList[index];
                }
            }
            // The area search runs only when no floor entry matched and the area ID is positive,
            // so an area ID of 0 never matches here.
            if (titleTerrainData == null && areaId > 0)
            {
                int index = terrainDataList.FindIndex((MstTitleTerrainData.Param terrainData) =>
                {
                    return terrainData.m_areaId == areaId;
                });
                if (index >= 0)
                {
                    titleTerrainData = terrainDataList[index];
                }
            }
            // The fallback runs only when there is neither a floor nor an area. It looks for an
            // entry whose m_floorId equals that same floor value under == and whose m_areaId is 0.
            // An unknown floor with area 5 and no area-5 entry therefore returns null.
            if (titleTerrainData == null && floorId.IsNullOrEmpty() && areaId == 0)
            {
                int index = terrainDataList.FindIndex((MstTitleTerrainData.Param terrainData) =>
                {
                    return terrainData.m_floorId == floorId && terrainData.m_areaId == areaId;
                });
                if (index >= 0)
                {
                    titleTerrainData = terrainDataList[index];
                }
            }
            return titleTerrainData;
        }


        /// <summary>
        /// キャラクターデータを取得する
        /// </summary>
        /// <returns>
        /// キャラクターデータ<br />
        /// nullを返却する場合がある
        /// </returns>
        public static MstTitleCharacterData.Param GetCharacterData(List<MstTitleCharacterData.Param> characterDataList, MstArtifactData.Param[] createArtifactData)
        {
            if (characterDataList.IsNullOrEmpty())
            {
                return null;
            }

            // Save values are read once, before the loop, so every entry is judged against the
            // same snapshot. The four event flags feed the Food and ChangeChicken conditions.
            int scenarioProgress = SaveDataManager.instance.scenarioProgress;
            bool isEnableFlag810 = SaveDataManager.instance.GetEventValue(2016) > 0;
            bool isEnableFlag820 = SaveDataManager.instance.GetEventValue(2017) > 0;
            bool isEnableFlag830 = SaveDataManager.instance.GetEventValue(2018) > 0;
            bool isEnableFlag840 = SaveDataManager.instance.GetEventValue(2019) > 0;
            List<MstTitleCharacterData.Param> checkedCharacterDataList = new List<MstTitleCharacterData.Param>();
            for (int i = 0; i < characterDataList.Count; i++)
            {
                MstTitleCharacterData.Param characterData = characterDataList[i];

                // 進行度
                int minProgress = characterData.m_minProgress;
                int maxProgress = characterData.m_maxProgress;
                // A positive m_minProgress is an inclusive lower bound, a positive m_maxProgress
                // an inclusive upper bound, and a value of 0 or less disables that bound. For
                // example, min 20 and max 41 accept progress 20 through 41 and skip 50, while min
                // 0 and max 0 accept any progress.
                if (minProgress > 0)
                {
                    if (maxProgress > 0)
                    {
                        if (scenarioProgress < minProgress || scenarioProgress > maxProgress)
                        {
                            continue;
                        }
                    }
                    else if (scenarioProgress < minProgress)
                    {
                        continue;
                    }
                }
                // Handles the max-only case, which the block above never reaches because it runs
                // only when a minimum is set.
                if (maxProgress > 0 && minProgress <= 0 && scenarioProgress > maxProgress)
                {
                    continue;
                }

                // 出現フラグ
                if (!characterData.m_enableFlag.IsNullOrEmpty())
                {
                    // m_enableFlag can hold several flags, which Common.DelimiterToArray splits.
                    // The entry is skipped as soon as any flag has an event value of 0 or less, so
                    // every listed flag must be positive.
                    string[] flags = Common.DelimiterToArray(characterData.m_enableFlag);
                    int index = Array.FindIndex(flags, (string flag) =>
                    {
                        return SaveDataManager.instance.GetEventValue(flag) <= 0;
                    });
                    if (index >= 0)
                    {
                        continue;
                    }
                }

                // The raw m_condition number is cast to the enum. A value that has no case here
                // and lies outside the artifact range falls into default and is accepted without
                // any check.
                TitleCharacterCondition condition = (TitleCharacterCondition)characterData.m_condition;
                switch (condition)
                {
                    case TitleCharacterCondition.LevelMax:
                        {
                            // LevelMax is met when any entry in playerParameterList has reached
                            // level 99 or higher.
                            int index = SaveDataManager.instance.playerParameterList.FindIndex((PlayerParameter playerParameter) =>
                            {
                                return playerParameter.level >= 99;
                            });
                            if (index < 0)
                            {
                                continue;
                            }
                        }
                        break;
                    case TitleCharacterCondition.Food:
                        // Food needs the first three flags read above and a food count of at least
                        // 100; a count of 99 skips the entry.
                        if (!isEnableFlag810 || !isEnableFlag820 || !isEnableFlag830 || SaveDataManager.instance.foodCount < CHARACTER_CONDITION_FOOD_COUNT)
                        {
                            continue;
                        }
                        break;
                    case TitleCharacterCondition.TotalMoney:
                        // Each threshold is inclusive: the entry is skipped only when the save
                        // value is below the constant, so exactly 1000000 total money passes.
                        if (SaveDataManager.instance.totalMoney < CHARACTER_CONDITION_TOTAL_MONEY)
                        {
                            continue;
                        }
                        break;
                    case TitleCharacterCondition.ShopBuyMoney:
                        if (SaveDataManager.instance.shopBuyMoney < CHARACTER_CONDITION_SHOP_BUY_MONEY)
                        {
                            continue;
                        }
                        break;
                    case TitleCharacterCondition.FishingCount:
                        if (SaveDataManager.instance.fishingCount < CHARACTER_CONDITION_FISHING_COUNT)
                        {
                            continue;
                        }
                        break;
                    case TitleCharacterCondition.ShiningPointCount:
                        if (SaveDataManager.instance.shiningPointCount < CHARACTER_CONDITION_SHINING_POINT_COUNT)
                        {
                            continue;
                        }
                        break;
                    case TitleCharacterCondition.ChangeChicken:
                        // ChangeChicken depends only on the fourth flag.
                        if (!isEnableFlag840)
                        {
                            continue;
                        }
                        break;
                    default:
                        // Enum values strictly between LevelMax and ChangeChicken select a row of
                        // m_characterCondition by index = condition - LevelMax - 1. LevelMax + 1
                        // maps to row 0 and LevelMax + 20 to row 19, the last of the table's 20
                        // rows. The first 16 rows are ordered three-slot combinations, the next
                        // three are unordered single-artifact rows, and the last is an ordered
                        // single-artifact row.
                        if (condition > TitleCharacterCondition.LevelMax && condition < TitleCharacterCondition.ChangeChicken)
                        {
                            int conditionCharacter = (int)condition - (int)TitleCharacterCondition.LevelMax - 1;
                            if (conditionCharacter < 0 || conditionCharacter >= m_characterCondition.Length)
                            {
                                // An index outside the table leaves this branch without a
                                // continue, so the entry is still accepted.
                                break;
                            }
                            CharacterCondition characterCondition = m_characterCondition[conditionCharacter];
                            // The created artifact array must be present and exactly as long as
                            // the row, which is three for every row, so a shorter array rejects
                            // the entry even if its artifacts would otherwise match.
                            if (createArtifactData.IsNullOrEmpty() || characterCondition.m_artifactId.Length != createArtifactData.Length)
                            {
                                continue;
                            }
                            // Ordered mode compares slot by slot: a null created slot counts as an
                            // empty ID, empty required slots are not checked, and the first
                            // mismatch rejects the entry. Row {A, "", ""} accepts created {A, X,
                            // Y} but rejects {X, A, Y}.
                            if (characterCondition.m_isCheckOrder)
                            {
                                bool isMatchError = false;
                                for (int k = 0; k < characterCondition.m_artifactId.Length; k++)
                                {
                                    string artifactId = characterCondition.m_artifactId[k];
                                    string createArtifactId = createArtifactData[k] != null ? createArtifactData[k].m_id : string.Empty;
                                    if (artifactId.IsNullOrEmpty())
                                    {
                                        // 条件が空の場合はチェックしない
                                        continue;
                                    }
                                    if (artifactId == createArtifactId)
                                    {
                                        continue;
                                    }
                                    isMatchError = true;
                                    break;
                                }
                                if (isMatchError)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                // 被らないようにチェック
                                string[] artifactIds = new string[characterCondition.m_artifactId.Length];
                                // Unordered mode works on a copy of the row, so blanking matched
                                // IDs never alters the static table.
                                for (int k = 0; k < characterCondition.m_artifactId.Length; k++)
                                {
                                    artifactIds[k] = characterCondition.m_artifactId[k];
                                }
                                // Each non-null created artifact consumes the first
                                // still-unmatched required ID equal to it. Because a matched slot
                                // is blanked, a row that requires the same ID twice needs two
                                // created artifacts with that ID. The loop bound is the row
                                // length, which the check above has made equal to
                                // createArtifactData.Length.
                                for (int k = 0; k < characterCondition.m_artifactId.Length; k++)
                                {
                                    if (createArtifactData[k] == null)
                                    {
                                        continue;
                                    }
                                    string createArtifactId = createArtifactData[k].m_id;
                                    int index = Array.FindIndex(artifactIds, (string artifactId) =>
                                    {
                                        return artifactId == createArtifactId;
                                    });
                                    if (index < 0)
                                    {
                                        continue;
                                    }
                                    artifactIds[index] = string.Empty;
                                }
                                // Any required ID still non-empty was not supplied. For row {A,
                                // "", ""} and created {X, A, Y}, the A at position 1 blanks slot
                                // 0, only empty strings remain, and the entry is accepted.
                                int index2 = Array.FindIndex(artifactIds, (string artifactId) =>
                                {
                                    return !artifactId.IsNullOrEmpty();
                                });
                                if (index2 >= 0)
                                {
                                    // アーティファクトがマッチしていなければスルー
                                    continue;
                                }
                            }
                        }
                        break;
                }

                // Only entries that passed the progress, flag and condition checks reach this
                // point.
                checkedCharacterDataList.Add(characterData);
            }

            if (checkedCharacterDataList.Count <= 0)
            {
                return null;
            }

            int characterIndex = 0;
            // A single candidate is returned directly. With several, their m_ratio values go to
            // Common.RandomChoose and its result indexes the candidates, so repeated calls can
            // return different entries.
            if (checkedCharacterDataList.Count > 1)
            {
                float[] ratioList = new float[checkedCharacterDataList.Count];
                for (int i = 0; i < ratioList.Length; i++)
                {
                    ratioList[i] = checkedCharacterDataList[i].m_ratio;
                }
                characterIndex = Common.RandomChoose(ratioList);
            }
            return checkedCharacterDataList[characterIndex];
        }


        /// <summary>
        /// プログレスIDリストを取得する
        /// </summary>
        /// <returns>
        /// プログレスIDリスト<br />
        /// 空のリストを返却する場合がある
        /// </returns>
        public static List<int> GetProgressList(List<MstTitleProgressData.Param> progressDataList)
        {
            // Returns an empty list rather than null, so callers can iterate the result without a
            // null check.
            List<int> progressIdList = new List<int>();
            if (progressDataList.IsNullOrEmpty())
            {
                return progressIdList;
            }

            int scenarioProgress = SaveDataManager.instance.scenarioProgress;
            for (int i = 0; i < progressDataList.Count; i++)
            {
                MstTitleProgressData.Param progressData = progressDataList[i];

                // 進行度
                int minProgress = progressData.m_minProgress;
                int maxProgress = progressData.m_maxProgress;
                // Uses the same inclusive min/max rule as GetCharacterData, where 0 or less
                // disables a bound.
                if (minProgress > 0)
                {
                    if (maxProgress > 0)
                    {
                        if (scenarioProgress < minProgress || scenarioProgress > maxProgress)
                        {
                            continue;
                        }
                    }
                    else if (scenarioProgress < minProgress)
                    {
                        continue;
                    }
                }
                if (maxProgress > 0 && minProgress <= 0 && scenarioProgress > maxProgress)
                {
                    continue;
                }

                // 出現フラグ
                if (!progressData.m_enableFlag.IsNullOrEmpty())
                {
                    // Unlike in GetCharacterData, m_enableFlag is passed whole as a single flag,
                    // and its value must be at least 1.
                    int progressFlag = SaveDataManager.instance.GetEventValue(progressData.m_enableFlag);
                    if (progressFlag < 1)
                    {
                        continue;
                    }
                }

                // 重複を避けてリストに追加
                progressIdList.SafeAdd(progressData.m_id);
            }

            return progressIdList;
        }


        /// <summary>
        /// アーティファクトデータを取得する
        /// </summary>
        /// <returns>
        /// アーティファクトデータ<br />
        /// nullを返却する場合がある
        /// </returns>
        public static MstTitleArtifactData.Param GetArtifactData(List<MstTitleArtifactData.Param> artifactDataList)
        {
            if (artifactDataList.IsNullOrEmpty())
            {
                return null;
            }

            // Only the first row is used and the rest of the list is ignored; the ship, airship,
            // moon and sky getters below work the same way.
            return artifactDataList[0];
        }


        /// <summary>
        /// 船データを取得する
        /// </summary>
        /// <returns>
        /// 船データ<br />
        /// nullを返却する場合がある
        /// </returns>
        public static MstTitleShipData.Param GetShipData(List<MstTitleShipData.Param> shipDataList)
        {
            if (shipDataList.IsNullOrEmpty())
            {
                return null;
            }

            return shipDataList[0];
        }


        /// <summary>
        /// ロストポイント一覧を取得する
        /// </summary>
        /// <returns>
        /// ロストポイント一覧<br />
        /// nullを返却する場合がある
        /// </returns>
        public static List<SaveDataManager.LostPoint> GetLostPointList(List<SaveDataManager.LostPoint> lostPointList)
        {
            // Null is returned only for empty input. If points exist but none carries an artifact
            // ID, the result is an empty list.
            if (lostPointList.IsNullOrEmpty())
            {
                return null;
            }

            // Works on a new list, so the caller's list keeps its order and contents.
            List<SaveDataManager.LostPoint> copyLostPointList = new List<SaveDataManager.LostPoint>();
            copyLostPointList.AddRange(lostPointList);
            // The comparer returns 1 when a is older, which puts newer m_createdTime values first.
            // List.Sort is not stable, so points with equal times may come out in any order.
            copyLostPointList.Sort((SaveDataManager.LostPoint a, SaveDataManager.LostPoint b) =>
            {
                if (a.m_createdTime < b.m_createdTime)
                {
                    return 1;
                }
                if (a.m_createdTime > b.m_createdTime)
                {
                    return -1;
                }
                return 0;
            });
            // Walks backwards so that RemoveAt never shifts entries still to be visited; points
            // without an artifact ID are dropped.
            for (int i = copyLostPointList.Count - 1; i >= 0; i--)
            {
                if (!copyLostPointList[i].m_artifactId.IsNullOrEmpty())
                {
                    continue;
                }
                copyLostPointList.RemoveAt(i);
            }
            // Keeps only the newest ARTIFACT_MAX points: five remaining points give count 2, which
            // removes indexes 3 and 4.
            if (copyLostPointList.Count > ARTIFACT_MAX)
            {
                int count = copyLostPointList.Count - ARTIFACT_MAX;
                copyLostPointList.RemoveRange(ARTIFACT_MAX, count);
            }
            return copyLostPointList;
        }


        /// <summary>
        /// 飛行船データを取得する
        /// </summary>
        /// <returns>
        /// 飛行船データ<br />
        /// nullを返却する場合がある
        /// </returns>
        public static MstTitleAirshipData.Param GetAirshipData(List<MstTitleAirshipData.Param> airshipDataList)
        {
            if (airshipDataList.IsNullOrEmpty())
            {
                return null;
            }

            return airshipDataList[0];
        }


        /// <summary>
        /// 月データを取得する
        /// </summary>
        /// <returns>
        /// 月データ<br />
        /// nullを返却する場合がある
        /// </returns>
        public static MstTitleMoonData.Param GetMoonData(List<MstTitleMoonData.Param> moonDataList)
        {
            if (moonDataList.IsNullOrEmpty())
            {
                return null;
            }

            return moonDataList[0];
        }


        /// <summary>
        /// 空データを取得する
        /// </summary>
        /// <returns>
        /// 空データ<br />
        /// nullを返却する場合がある
        /// </returns>
        public static MstTitleSkyData.Param GetSkyData(List<MstTitleSkyData.Param> skyDataList)
        {
            if (skyDataList.IsNullOrEmpty())
            {
                return null;
            }

            return skyDataList[0];
        }
        
        /// <summary>
        /// タイトルキャラクター出現条件
        /// </summary>
        static readonly CharacterCondition[] m_characterCondition = new CharacterCondition[]
        {
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0026", "ART_MNT_0026"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0027", "ART_MNT_0026"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0028", "ART_MNT_0026"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0025", "ART_MNT_0026"}, true),

            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0026", "ART_MNT_0027"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0027", "ART_MNT_0027"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0028", "ART_MNT_0027"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0025", "ART_MNT_0027"}, true),

            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0026", "ART_MNT_0028"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0027", "ART_MNT_0028"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0028", "ART_MNT_0028"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0025", "ART_MNT_0028"}, true),
            
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0026", "ART_MNT_0025"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0027", "ART_MNT_0025"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0028", "ART_MNT_0025"}, true),
            new CharacterCondition(new string[] {"ART_MNT_0002", "ART_MNT_0025", "ART_MNT_0025"}, true),
            
            new CharacterCondition(new string[] {"ART_MNT_0014", string.Empty, string.Empty}, false),

            new CharacterCondition(new string[] {"ART_MNT_0015", string.Empty, string.Empty}, false),

            new CharacterCondition(new string[] {"ART_MNT_0016", string.Empty, string.Empty}, false),

            new CharacterCondition(new string[] {"ART_MNT_0001", string.Empty, string.Empty}, true),
        };

        /// <summary>
        /// タイトルキャラクター出現条件
        /// </summary>
        class CharacterCondition
        {
            /// <summary>
            /// チェック条件を順序通りにするか
            /// </summary>
            public bool m_isCheckOrder;

            /// <summary>
            /// アーティファクトID
            /// </summary>
            public string[] m_artifactId = new string[ARTIFACT_MAX];

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="artifactId"> アーティファクトID</param>
            public CharacterCondition(string[] artifactId, bool isCheckOrder)
            {
                // The argument array replaces the ARTIFACT_MAX-sized array from the field
                // initializer and is stored by reference, so a row's length is that of the array
                // passed in.
                m_artifactId = artifactId;
                m_isCheckOrder = isCheckOrder;
            }
        }
    }
}
