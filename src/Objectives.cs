/*
 * Tracks a player's objectives in three lists: active ObjectiveData entries with progress and
 * target, completed objective values, and the weight classes whose top-tier belt has been won.
 * Game events come in through ModifyObjectiveProgress, UpgradeGymToLevel, UnlockTier and WonBelt,
 * and each of them hands the finished objective to CompleteObjective. CompleteObjective moves the
 * entry from active to completed, adds follow-on objectives through UnlockNewObjective, pays the
 * reward, and shows the modal and the achievement. Titles and descriptions are localisation terms
 * built from the enum name. Save and Load handle the lists and the fix-up flag in one fixed order,
 * so the two must change together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

//========================================================================================
[Serializable]
public class ObjectiveData
{
        //=========================================================================================
        private EObjective m_Objective;
        /// <summary>
        /// Progress needed to complete. It stays 0 when only the objective is given, so the first
        /// ModifyObjectiveProgress call with a delta of 0 or more completes it, because Current
        /// then satisfies Current &gt;= 0.
        /// </summary>
        private int        m_ObjectiveTarget;
        /// <summary>
        /// Running total of the deltas from ModifyObjectiveProgress. A negative delta can take it
        /// below zero.
        /// </summary>
        private int        m_Current;
	
        //=========================================================================================
                //default constructor
        public ObjectiveData()
        {
        }
		
        //=========================================================================================
        public ObjectiveData(EObjective objective)
        {
            // Target is left at 0 here, which makes this objective complete on its first progress
            // update.
            m_Objective = objective;
        }
        //=========================================================================================
        public ObjectiveData(EObjective objective, int target)
        {
            m_Objective = objective;
            m_ObjectiveTarget = target;
        }
        //=========================================================================================
        public EObjective Objective
        {
            get { return m_Objective; }
            set { m_Objective = value; }
        }
        //=========================================================================================
        public int Target
        {
            get { return m_ObjectiveTarget; }
            set { m_ObjectiveTarget = value; }
        }
        //=========================================================================================
        public int Current
        {
            get { return m_Current; }
            set { m_Current = value; }
        }

}//end of ObjectiveData


//========================================================================================
[Serializable]
public class Objectives
{
        //=========================================================================================
        const string UPGRADE_GYM = "UpgradeGym";
        const string UNLOCK_TIER = "UnlockTier";
        const string WON_BELT = "WinBelt_";
        const string OBJECTIVE_REWARD = "ObjectiveReward";
        /// <summary>
        /// Prefix for localisation terms, giving for example "Objectives/RecruitFighter".
        /// </summary>
        const string OBJECTIVES = "Objectives/";
        /// <summary>
        /// Suffix for description terms, giving for example "Objectives/RecruitFighterDesc".
        /// </summary>
        const string DESC = "Desc";
        const string TOP_LEAGUE = "FightLeagueTier4";
        const string WIN_BELT = "WinBelt";
        /// <summary>
        /// Load rejects a count equal to or above this, so at most 99 active entries can be loaded.
        /// </summary>
        const int MAX_OBJECTIVES = 100;
        const int MAX_COMPLETED_OBJECTIVES = 200;
        /// <summary>
        /// Also caps loaded top-tier belts at 9, and is passed as the default win-streak target to
        /// the balance lookup.
        /// </summary>
        const int MAX_TOP_TIER_BELTS = 10;

        //=========================================================================================
        private List<ObjectiveData> m_Objectives = new List<ObjectiveData>();
        /// <summary>
        /// Completed objectives in completion order. HasCompletedObjective searches this list.
        /// </summary>
        private List<EObjective> m_CompletedObjectives = new List<EObjective>();
        /// <summary>
        /// Distinct weight classes with a tier-4 belt. WonBelt keeps duplicates out.
        /// </summary>
        private List<WeightClassEnums> m_TopTierBelts = new List<WeightClassEnums>();

        /// <summary>
        /// Set once the post-load achievement fix-up has finished or had nothing to do. It is
        /// saved, so the fix-up does not repeat on later loads.
        /// </summary>
        private bool m_FixedUp;

        //=========================================================================================
            //default constructor
        public Objectives()
        {
        }

        //=========================================================================================
        public void SetupObjectives()
        {
            // Seeds the four starting objectives, all with target 0. Nothing here checks for
            // existing entries, so a second call adds each one again.
            m_Objectives.Add(new ObjectiveData(EObjective.RecruitFighter));
            m_Objectives.Add(new ObjectiveData(EObjective.RecruitCoach));
            m_Objectives.Add(new ObjectiveData(EObjective.UpgradeGym1));
            m_Objectives.Add(new ObjectiveData(EObjective.UnlockTier2));
        }

        //=========================================================================================
        public bool HasCompletedObjective(EObjective objective)
        {
            return m_CompletedObjectives.Contains(objective);
        }

        //=========================================================================================
        public void CompleteObjective(EObjective objective)
        {
            // Only an objective still in the active list can complete. Calling this for one
            // already completed, or never unlocked, does nothing, so each active entry pays its
            // reward once.
            ObjectiveData data = m_Objectives.Find(item => item.Objective == objective);
            if(data != null)
            {
                // The event name comes from the enum name, for example "Objective:RecruitFighter".
                Analytics.CustomEvent("Objective:" + System.Enum.GetName(typeof(EObjective), objective));

                // The objective is recorded as completed and removed before follow-ons are added,
                // so the active list never holds the finished entry alongside its successors.
                m_CompletedObjectives.Add(objective);
                m_Objectives.Remove(data);

                UnlockNewObjective(objective);

                // The amount comes from GetObjectiveReward, which falls back to 1 when the balance
                // data has no value.
                PlayerData.Earn(EIncomeReason.Objective, GetObjectiveReward(objective));

                ObjectiveCompleteModal.ShowObjectiveComplete(objective);

                Achievements.UnlockAchievement(objective);
            }  
        }

        //=========================================================================================
        public void ModifyObjectiveProgress(EObjective objective, int delta)
        {
            // Progress for an objective not in the active list is ignored.
            ObjectiveData data = m_Objectives.Find(item => item.Objective == objective);
            if(data != null)
            {
                data.Current += delta;
                // Worked example: with Target 5 and Current 4, a delta of 1 makes Current 5, which
                // is at least 5, so the objective completes.
                if(data.Current >= data.Target)
                    CompleteObjective(objective);
            }
        }

        //=========================================================================================
        public void ResetObjectiveProgress(EObjective objective)
        {
            // Clears progress but keeps the target, and does nothing for inactive objectives.
            ObjectiveData data = m_Objectives.Find(item => item.Objective == objective);
            if(data != null)
                data.Current = 0;
        }

        //=========================================================================================
        public void UpgradeGymToLevel(int level)
        {
            // For example, level 2 gives "UpgradeGym2". Enum.Parse throws ArgumentException if no
            // member has that name, unlike UnlockTier, which checks first.
            EObjective objective = (EObjective)Enum.Parse(typeof(EObjective), UPGRADE_GYM+level);
            CompleteObjective(objective);
        }

        //=========================================================================================
        public void UnlockTier(int tier)
        {
            string unlock_name = UNLOCK_TIER+tier;
            // A tier with no matching "UnlockTier" member is ignored without error.
            if(Enum.IsDefined(typeof(EObjective), unlock_name))
            {
                EObjective objective = (EObjective)Enum.Parse(typeof(EObjective), unlock_name);
                CompleteObjective(objective);
            }   
        }

        //=========================================================================================
        public void WonBelt(string league, WeightClassEnums weight_class, int tier)
        {
            // Tier 4 belts count toward AllBeltsInTopTier by weight class. Any other tier expects
            // league to be the exact name of an EObjective member.
            if (tier == 4)
            {
                for (int index = 0; index < m_TopTierBelts.Count; ++index)
                {
                    // A weight class already recorded returns early, so winning the same class
                    // twice counts once.
                    if (m_TopTierBelts[index] == weight_class)
                    {
                        return;
                    }
                }

                m_TopTierBelts.Add(weight_class);
                // This fires only when the count reaches exactly 3, so a fourth class does not
                // trigger it again. CompleteObjective ignores it unless AllBeltsInTopTier is
                // active, which happens after UnlockTier4 completes.
                if (m_TopTierBelts.Count == 3)
                {
                    CompleteObjective(EObjective.AllBeltsInTopTier);
                }
            }
            else
            {
                // Enum.Parse throws ArgumentException if league is not a member name.
                EObjective objective = (EObjective)Enum.Parse(typeof(EObjective), league);
                CompleteObjective(objective);
            }   
        }

        //=========================================================================================
        private void UnlockNewObjective(EObjective completed_objective)
        {
            // Adds the follow-on objectives for a completed one. Completed objectives with no case
            // here unlock nothing.
            switch(completed_objective)
            {
            case EObjective.RecruitFighter:
                // The WinStreak and LosingStreak targets come from the balance database, with
                // defaults of MAX_TOP_TIER_BELTS and 5. GetObjectiveDescription uses the same keys
                // and defaults, so the text matches the target.
                m_Objectives.Add(new ObjectiveData(EObjective.WinStreak, BalanceDatabase.GetMiscBalanceInt(1210852705, MAX_TOP_TIER_BELTS)));
                m_Objectives.Add(new ObjectiveData(EObjective.LosingStreak, BalanceDatabase.GetMiscBalanceInt(-1567995799, 5)));
                // These four have target 0, so they complete on their first progress update or
                // through a direct CompleteObjective call.
                m_Objectives.Add(new ObjectiveData(EObjective.RetiresWithBelt));
                m_Objectives.Add(new ObjectiveData(EObjective.WonInEveryTier));
                m_Objectives.Add(new ObjectiveData(EObjective.UnlockTier3));
                m_Objectives.Add(new ObjectiveData(EObjective.UnlockTier4));
                break;
            case EObjective.RecruitCoach:
                m_Objectives.Add(new ObjectiveData(EObjective.GymRep));
                break;
            case EObjective.UpgradeGym1:
                m_Objectives.Add(new ObjectiveData(EObjective.UpgradeGym2));
                break;
            case EObjective.UpgradeGym2:
                m_Objectives.Add(new ObjectiveData(EObjective.UpgradeGym3));
                break;
            case EObjective.UnlockTier2:
                m_Objectives.Add(new ObjectiveData(EObjective.FightLeagueTier2_US1));
                m_Objectives.Add(new ObjectiveData(EObjective.FightLeagueTier2_US2));
                m_Objectives.Add(new ObjectiveData(EObjective.FightLeagueTier2_EURO));
                m_Objectives.Add(new ObjectiveData(EObjective.FightLeagueTier2_ASIA));
                break;
            case EObjective.UnlockTier3:
                m_Objectives.Add(new ObjectiveData(EObjective.FightLeagueTier3_1));
                m_Objectives.Add(new ObjectiveData(EObjective.FightLeagueTier3_2));
                m_Objectives.Add(new ObjectiveData(EObjective.FightLeagueTier3_3));
                m_Objectives.Add(new ObjectiveData(EObjective.FightLeagueTier3_4));
                break;
            case EObjective.UnlockTier4:
                m_Objectives.Add(new ObjectiveData(EObjective.AllBeltsInTopTier));
                break;
            }
        }

        //=========================================================================================
        public bool DoesObjectiveUnlockNewOnes(EObjective obj)
        {
            // Its cases must match the cases in UnlockNewObjective that add entries, or the answer
            // will differ from what completion actually unlocks.
            switch(obj)
            {
            case EObjective.RecruitFighter:
            case EObjective.RecruitCoach:
            case EObjective.UpgradeGym1:
            case EObjective.UpgradeGym2:
            case EObjective.UnlockTier2:
            case EObjective.UnlockTier3:
            case EObjective.UnlockTier4:
                return true;
            default:
                return false;
            }
        }

        //=========================================================================================
        public int GetObjectiveReward(EObjective objective)
        {
            // The balance key is taken from ObjectiveRewardNames at the objective's integer value,
            // so that array needs an entry at every index an objective can have. The default is 1.
            return BalanceDatabase.GetMiscBalanceInt(DataAccessHelper.ObjectiveRewardNames[(int)objective], 1);
        }

        //=========================================================================================
        private bool IsLeagueBasedObjective(EObjective objective)
        {
            // League objectives share one localised title and description, with the league name
            // passed in as a parameter.
            return (objective == EObjective.FightLeagueLocalPro ||
                    objective == EObjective.FightLeagueTier2_US1 ||
                    objective == EObjective.FightLeagueTier2_US2 ||
                    objective == EObjective.FightLeagueTier2_EURO ||
                    objective == EObjective.FightLeagueTier2_ASIA ||
                    objective == EObjective.FightLeagueTier3_1 ||
                    objective == EObjective.FightLeagueTier3_2 ||
                    objective == EObjective.FightLeagueTier3_3 ||
                    objective == EObjective.FightLeagueTier3_4 ||
                    objective == EObjective.AllBeltsInTopTier
                   );
        }

        //=========================================================================================
        public string GetObjectiveTitle(EObjective objective)
        {
            string name = System.Enum.GetName(typeof(EObjective), objective);
            if (IsLeagueBasedObjective(objective))
            {
                // AllBeltsInTopTier keeps its own term but takes the translated "FightLeagueTier4"
                // name as its parameter.
                if (objective == EObjective.AllBeltsInTopTier)
                {
                    List<string> parameters = new List<string>();
                    parameters.Add(I2.Loc.LocUtils.GetTranslationWithDefault(TOP_LEAGUE));
                    return I2.Loc.LocUtils.GetTermTranslationWithParameters(OBJECTIVES + name, parameters);
                }
                else
                {
                    List<string> parameters = new List<string>();
                    // Every other league objective uses the shared "Objectives/WinBelt" term, with
                    // its own translated enum name as the parameter.
                    parameters.Add(I2.Loc.LocUtils.GetTranslationWithDefault(name));
                    return I2.Loc.LocUtils.GetTermTranslationWithParameters(OBJECTIVES + WIN_BELT, parameters);

                }
            }
            else
            {
                // Non-league titles are a plain translation of "Objectives/<name>".
                return I2.Loc.LocUtils.GetTranslationWithDefault(OBJECTIVES + name);
            }
        }

        //=========================================================================================
        public string GetObjectiveDescription(EObjective objective)
        {
            string name = System.Enum.GetName(typeof(EObjective), objective);
            // For example, WinStreak gives "WinStreakDesc", which is looked up as
            // "Objectives/WinStreakDesc".
            string desc_name = name + DESC;

            List<string> parameters = new List<string>();

            if (IsLeagueBasedObjective(objective))
            {
                if (objective == EObjective.AllBeltsInTopTier)
                {
                    parameters.Add(I2.Loc.LocUtils.GetTranslationWithDefault(TOP_LEAGUE));
                    return I2.Loc.LocUtils.GetTermTranslationWithParameters(OBJECTIVES + desc_name, parameters);
                }
                else
                {
                    parameters.Add(I2.Loc.LocUtils.GetTranslationWithDefault(name));
                    // League descriptions share "Objectives/WinBeltDesc".
                    return I2.Loc.LocUtils.GetTermTranslationWithParameters(OBJECTIVES + WIN_BELT + DESC, parameters);
                }
            }
            else if(objective == EObjective.WinStreak)
            {
                // This uses the same key and default as the WinStreak target in
                // UnlockNewObjective, so the number shown equals the number required.
                int winstreak_count = BalanceDatabase.GetMiscBalanceInt(1210852705, MAX_TOP_TIER_BELTS);
                parameters.Add(winstreak_count.ToString());
            }
            else if(objective == EObjective.LosingStreak)
            {
                int losestreak_count = BalanceDatabase.GetMiscBalanceInt(-1567995799, 5);
                parameters.Add(losestreak_count.ToString());
            }

            // Objectives other than the streaks reach this point with an empty parameter list.
            return I2.Loc.LocUtils.GetTermTranslationWithParameters(OBJECTIVES + desc_name, parameters);
        }

        //=========================================================================================
        public List<ObjectiveData> ObjectivesList
        {
            get { return m_Objectives; }
            // The setter replaces the list reference itself, and all later lookups and saves use
            // the assigned list.
            set { m_Objectives = value; }
        }

        //=========================================================================================
        public List<EObjective> CompletedObjectives
        {
            get { return m_CompletedObjectives; }
            set { m_CompletedObjectives = value; }
        }
        //=========================================================================================
        public List<WeightClassEnums> TopTierBelts
        {
            get { return m_TopTierBelts; }
            set { m_TopTierBelts = value; }
        }
        //=========================================================================================
        public void PostLoadFixup()
        {
            // The fix-up runs only while it is not yet done and something has been completed. The
            // list is passed by ref, so Achievements may replace it, and FixupCompleted is handed
            // over as the callback that sets the flag.
            if (!m_FixedUp && m_CompletedObjectives.Count > 0)
            {
                Achievements.FixupAchievements(ref m_CompletedObjectives, FixupCompleted);
            }
            else
            {
                // With nothing completed there is nothing to fix, so the flag is set right away.
                m_FixedUp = true;
            }
        }
        //=========================================================================================
        public void FixupCompleted()
        {
            m_FixedUp = true;
        }
        //=========================================================================================
        public void DebugUnlockAll()
        {
            // Rewrites only the completed list. Active objectives and top-tier belts are left as
            // they are, and no rewards, analytics or modals are triggered.
            m_CompletedObjectives.Clear();
            m_CompletedObjectives.Add(EObjective.RecruitFighter);
            m_CompletedObjectives.Add(EObjective.RecruitCoach);
            m_CompletedObjectives.Add(EObjective.WinStreak);
            m_CompletedObjectives.Add(EObjective.LosingStreak);
            m_CompletedObjectives.Add(EObjective.RetiresWithBelt);
            m_CompletedObjectives.Add(EObjective.GymRep);
            m_CompletedObjectives.Add(EObjective.UpgradeGym1);
            m_CompletedObjectives.Add(EObjective.UpgradeGym2);
            m_CompletedObjectives.Add(EObjective.UpgradeGym3);
            m_CompletedObjectives.Add(EObjective.UnlockTier2);
            m_CompletedObjectives.Add(EObjective.UnlockTier3);
            m_CompletedObjectives.Add(EObjective.UnlockTier4);
            m_CompletedObjectives.Add(EObjective.FightLeagueTier2_US1);
            m_CompletedObjectives.Add(EObjective.FightLeagueTier2_US2);
            m_CompletedObjectives.Add(EObjective.FightLeagueTier2_EURO);
            m_CompletedObjectives.Add(EObjective.FightLeagueTier2_ASIA);
            m_CompletedObjectives.Add(EObjective.FightLeagueTier3_1);
            m_CompletedObjectives.Add(EObjective.FightLeagueTier3_2);
            m_CompletedObjectives.Add(EObjective.FightLeagueTier3_3);
            m_CompletedObjectives.Add(EObjective.FightLeagueTier3_4);
            m_CompletedObjectives.Add(EObjective.AllBeltsInTopTier);
            m_CompletedObjectives.Add(EObjective.WonInEveryTier);
        }
        //=========================================================================================
            //this is used to save the game
        public void Save(ref BinaryWriter bw)
        {
            // Save layout: active count, then objective, Current and Target for each entry;
            // completed count and values; belt count and values; and last the fix-up flag. Load
            // reads them in the same order.
            bw.Write(m_Objectives.Count);
            for (int i = 0; i < m_Objectives.Count; i++)
            {
                bw.Write((int)m_Objectives[i].Objective);
                bw.Write(m_Objectives[i].Current);
                bw.Write(m_Objectives[i].Target);
            }

            bw.Write(m_CompletedObjectives.Count);
            for (int i = 0; i < m_CompletedObjectives.Count; i++)
            {
                bw.Write((int)m_CompletedObjectives[i]);
            }

            bw.Write(m_TopTierBelts.Count);
            for (int i = 0; i < m_TopTierBelts.Count; i++)
            {
                bw.Write((int)m_TopTierBelts[i]);
            }
            
            // Written last, so Load can skip it for saves older than version 31.
            bw.Write(m_FixedUp);
        }
		
        //=========================================================================================
            //this is used to load the game
        public void Load(ref BinaryReader br)
        {
            // Loaded entries are appended to the existing lists, so a fresh instance is expected.
            // Each count is checked before its entries are read, and a count equal to its limit is
            // also rejected.
            int num = br.ReadInt32();
            if(num >= MAX_OBJECTIVES || num < 0)
            {
                throw new System.ArgumentException("Num entries for objs is too large or negative, save data is misaligned!");
            }

            //set the objectives
            for(int i = 0; i < num; i++)
            {
                ObjectiveData data = new ObjectiveData();
                data.Objective = (EObjective)br.ReadInt32();
                data.Current   = br.ReadInt32();
                // Current is read before Target, matching the order Save writes them.
                data.Target    = br.ReadInt32();

                m_Objectives.Add(data);
            }

            num = br.ReadInt32();
            if(num >= MAX_COMPLETED_OBJECTIVES || num < 0)
            {
                throw new System.ArgumentException("Num entries for completed objs is too large or negative, save data is misaligned!");
            }
            
            //set the completed objectives
            for(int i = 0; i < num; i++)
            {
                m_CompletedObjectives.Add((EObjective)br.ReadInt32());
            }

            num = br.ReadInt32();
            if (num >= MAX_TOP_TIER_BELTS || num < 0)
            {
                throw new System.ArgumentException("Num entries for top tier belts is too large or negative, save data is misaligned!");
            }

            //set the top tier belts
            for (int i = 0; i < num; i++)
            {
                m_TopTierBelts.Add((WeightClassEnums)br.ReadInt32());
            }

            // Saves older than version 31 carry no flag, so m_FixedUp keeps its current value,
            // which is false on a new instance, and PostLoadFixup will then run.
            if (PlayerData.LoadingSaveVersion >= 31)
            {
                m_FixedUp = br.ReadBoolean();
            }
        }

}//end of objectives

//end of file
