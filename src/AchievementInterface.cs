/*
 * Sends achievement unlocks to Steam through one static backend that is created when the class
 * loads. Every AchievementInterface instance, and the static isInitialized property, forwards to
 * that single shared SteamInterface object. OpenAchievement turns an AchievementID into a name
 * string and unlocks it if SteamManager reports it locked. It then checks whether the entry at
 * index 0 can be unlocked. The SteamManager singleton must exist before any unlock, and
 * BootInitialize creates it before AchievementManager.
 */
using System;
using System.Collections.Generic;

namespace Garveto
{
    public class AchievementInterface
    {
        /// <summary>
        /// Default backend. Initialize only sets isInitialized, and every other virtual member is
        /// empty, so a subclass overrides just what its platform needs.
        /// </summary>
        private class BaseInterface
        {
            private bool m_isInitialized;

            private bool m_isShowTrophyList;

            /// <summary>
            /// Callers can only read this flag; only a backend subclass can change it, through the
            /// protected setter.
            /// </summary>
            public bool isInitialized
            {
                get
                {
                    return this.m_isInitialized;
                }
                protected set
                {
                    this.m_isInitialized = value;
                }
            }

            public bool isShowTrophyList
            {
                get
                {
                    return this.m_isShowTrophyList;
                }
                protected set
                {
                    this.m_isShowTrophyList = value;
                }
            }

            public virtual void Initialize()
            {
                this.isInitialized = true;
            }

            public virtual void UnInitialize()
            {
            }

            public virtual void OpenAchievement(AchievementManager.AchievementID achieveId)
            {
            }

            public virtual void ShowAchievementList()
            {
            }
        }

        private class SteamInterface : AchievementInterface.BaseInterface
        {
            /// <summary>
            /// Index 0 is the entry CheckPlatinumAchievement unlocks, and indexes 1 to 49 are
            /// reached from AchievementID values. The list is a read-only wrapper, so writing
            /// through it throws NotSupportedException.
            /// </summary>
            private readonly IList<string> AchievementIDList = Array.AsReadOnly<string>(new string[]
            {
                "SKI_ACHIEVEMENT_01",
                "SKI_ACHIEVEMENT_02",
                "SKI_ACHIEVEMENT_03",
                "SKI_ACHIEVEMENT_04",
                "SKI_ACHIEVEMENT_05",
                "SKI_ACHIEVEMENT_06",
                "SKI_ACHIEVEMENT_07",
                "SKI_ACHIEVEMENT_08",
                "SKI_ACHIEVEMENT_09",
                "SKI_ACHIEVEMENT_10",
                "SKI_ACHIEVEMENT_11",
                "SKI_ACHIEVEMENT_12",
                "SKI_ACHIEVEMENT_13",
                "SKI_ACHIEVEMENT_14",
                "SKI_ACHIEVEMENT_15",
                "SKI_ACHIEVEMENT_16",
                "SKI_ACHIEVEMENT_17",
                "SKI_ACHIEVEMENT_18",
                "SKI_ACHIEVEMENT_19",
                "SKI_ACHIEVEMENT_20",
                "SKI_ACHIEVEMENT_21",
                "SKI_ACHIEVEMENT_22",
                "SKI_ACHIEVEMENT_23",
                "SKI_ACHIEVEMENT_24",
                "SKI_ACHIEVEMENT_25",
                "SKI_ACHIEVEMENT_26",
                "SKI_ACHIEVEMENT_27",
                "SKI_ACHIEVEMENT_28",
                "SKI_ACHIEVEMENT_29",
                "SKI_ACHIEVEMENT_30",
                "SKI_ACHIEVEMENT_31",
                "SKI_ACHIEVEMENT_32",
                "SKI_ACHIEVEMENT_33",
                "SKI_ACHIEVEMENT_34",
                "SKI_ACHIEVEMENT_35",
                "SKI_ACHIEVEMENT_36",
                "SKI_ACHIEVEMENT_37",
                "SKI_ACHIEVEMENT_38",
                "SKI_ACHIEVEMENT_39",
                "SKI_ACHIEVEMENT_40",
                "SKI_ACHIEVEMENT_41",
                "SKI_ACHIEVEMENT_42",
                "SKI_ACHIEVEMENT_43",
                "SKI_ACHIEVEMENT_44",
                "SKI_ACHIEVEMENT_45",
                "SKI_ACHIEVEMENT_46",
                "SKI_ACHIEVEMENT_47",
                "SKI_ACHIEVEMENT_48",
                "SKI_ACHIEVEMENT_49",
                "SKI_ACHIEVEMENT_50"
            });

            public override void Initialize()
            {
                this.isInitialized = true;
            }

            /// <summary>
            /// Skips the unlock when the name is already unlocked. The platinum check still runs on
            /// every call, even when nothing new was unlocked.
            /// </summary>
            public override void OpenAchievement(AchievementManager.AchievementID achieveId)
            {
                string text = this.AchievementIDToString(achieveId);
                if (!SingletonMonoBehaviour<SteamManager>.instance.IsUnlockedAchievement(text))
                {
                    SingletonMonoBehaviour<SteamManager>.instance.UnlockAchievement(text);
                }
                this.CheckPlatinumAchievement();
            }

            public override void ShowAchievementList()
            {
            }

            /// <summary>
            /// Adds one to the enum value to skip index 0. A value of 0 gives index 1,
            /// "SKI_ACHIEVEMENT_02", and 48 gives index 49, the last entry. A value below -1 or
            /// above 48 makes the indexer throw.
            /// </summary>
            private string AchievementIDToString(AchievementManager.AchievementID achieveId)
            {
                int index = (int)(achieveId + 1);
                return this.AchievementIDList[index];
            }

            /// <summary>
            /// Does nothing once index 0 is unlocked. Otherwise it checks indexes 1 through 48 in
            /// order and returns at the first locked one. It unlocks index 0 only when every one of
            /// those is unlocked.
            /// </summary>
            private void CheckPlatinumAchievement()
            {
                if (!SingletonMonoBehaviour<SteamManager>.instance.IsUnlockedAchievement(this.AchievementIDList[0]))
                {
                    for (int i = 1; i < 49; i++)
                    {
                        if (!SingletonMonoBehaviour<SteamManager>.instance.IsUnlockedAchievement(this.AchievementIDList[i]))
                        {
                            return;
                        }
                    }
                    SingletonMonoBehaviour<SteamManager>.instance.UnlockAchievement(this.AchievementIDList[0]);
                }
            }
        }

        /// <summary>
        /// Built during static initialization and shared by all instances. Putting another
        /// BaseInterface subclass here changes the backend for every caller.
        /// </summary>
        private static AchievementInterface.BaseInterface m_interface = new AchievementInterface.SteamInterface();

        /// <summary>
        /// Static, unlike the forwarding methods. It reads the shared backend's flag, which is true
        /// once Initialize has run.
        /// </summary>
        public static bool isInitialized
        {
            get
            {
                return AchievementInterface.m_interface.isInitialized;
            }
        }

        public void Initialize()
        {
            AchievementInterface.m_interface.Initialize();
        }

        public void UnInitialize()
        {
            AchievementInterface.m_interface.UnInitialize();
        }

        public void OpenAchievement(AchievementManager.AchievementID achieveId)
        {
            AchievementInterface.m_interface.OpenAchievement(achieveId);
        }

        public void ShowAchievementList()
        {
            AchievementInterface.m_interface.ShowAchievementList();
        }
    }
}
