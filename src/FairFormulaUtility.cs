/*
 * Static formulas for the fair event. The three InitOpp methods fill a store record from config:
 * GetFairStoreVO picks the store entry by walking a chain until it finds one with a prop not yet
 * unlocked, and GetFairStoreHeat turns a rank into a base heat that then gets a random boost. The
 * timing and heat methods map one clerk ability value into 15-point bands and then apply skill
 * multipliers, so editing a band table shifts every clerk inside that band. FairBattle and the
 * reward methods settle fights and payouts from ability values, rank and sales count.
 */
using UnityEngine;
using System.Collections.Generic;

public class FairFormulaUtility
{
    public FairFormulaUtility()
    { }

    /// <summary>
    /// Builds a new two-element list on each call, so a caller that edits it does not change what
    /// later callers receive.
    /// </summary>
    public static List<int> GetVisitorBusInterval()
    {
        List<int> il = new List<int>();
        il.Add(11);
        il.Add(15);
        return il;
    }

    /// <summary>
    /// Fills fsDA in place from store config 1, assigning fresh clerk and props lists rather than
    /// appending, so any entries it held before are replaced.
    /// </summary>
    public static void InitOpp1FairStoreData(FairStoreEntityData fsDA, int rank)
    {
        FairStoreVO sVO = GetFairStoreVO(1);
        fsDA.name = sVO.name;
        fsDA.logo = "lg" + sVO.icon;
        fsDA.logoColor = sVO.color;
        // Heat is the rank heat times a random factor in 1.15 to 1.25, truncated to int; rank 1
        // has base 30, which gives 34 to 37.
        int heat = GetFairStoreHeat(rank);
        fsDA.storeHeat = (int) (heat * Random.Range(1.15f, 1.25f));
        fsDA.clerkList = new List<ClerkData>();

        FairClerkVO caVO;
        ClerkData cDA;
        foreach(int cid in sVO.clerkList)
        {
            // Each clerk id must resolve to a clerk entry whose ability array has at least six
            // values, since indexes 0 to 5 are read.
            caVO = BaseSingle<ConfigManager>.GetInstance().GetFairClerkVO(cid);
            cDA = new ClerkData();
            cDA.name = caVO.name;
            cDA.headAssets = "fh" + caVO.image;
            cDA.bodyAssets = "fb" + caVO.image;
            cDA.eloq = caVO.ability[0];
            cDA.cashier = caVO.ability[1];
            cDA.speed = caVO.ability[2];
            cDA.arrange = caVO.ability[3];
            cDA.carry = caVO.ability[4];
            cDA.restock = caVO.ability[5];

            cDA.skills = new List<int>();
            // Every clerk built here starts at the same fixed hp, whatever its config.
            cDA.hp = 1000;
            // Skill ids go into a new list, so the clerk does not share the config entry's skills
            // collection.
            foreach(int ks in caVO.skills)
            {
                cDA.skills.Add(ks);
            }
            fsDA.clerkList.Add(cDA);
        }

        fsDA.propsList = new List<FairPropsInfoData>();
        FairPropsInfoData pfDA;
        foreach(int id in sVO.propsList)
        {
            pfDA = new FairPropsInfoData();
            pfDA.id = id;
            pfDA.storeCount = 100;
            pfDA.caseBoxPos = string.Empty;
            fsDA.propsList.Add(pfDA);
        }
    }

    /// <summary>
    /// Same steps as InitOpp1FairStoreData; the only difference is that the store lookup starts at
    /// config id 2.
    /// </summary>
    public static void InitOpp2FairStoreData(FairStoreEntityData fsDA, int rank)
    {
        FairStoreVO sVO = GetFairStoreVO(2);
        fsDA.name = sVO.name;
        fsDA.logo = "lg" + sVO.icon;
        fsDA.logoColor = sVO.color;
        int heat = GetFairStoreHeat(rank);
        fsDA.storeHeat = (int) (heat * Random.Range(1.15f, 1.25f));
        fsDA.clerkList = new List<ClerkData>();

        FairClerkVO caVO;
        ClerkData cDA;
        foreach (int cid in sVO.clerkList)
        {
            caVO = BaseSingle<ConfigManager>.GetInstance().GetFairClerkVO(cid);
            cDA = new ClerkData();
            cDA.name = caVO.name;
            cDA.headAssets = "fh" + caVO.image;
            cDA.bodyAssets = "fb" + caVO.image;
            cDA.eloq = caVO.ability[0];
            cDA.cashier = caVO.ability[1];
            cDA.speed = caVO.ability[2];
            cDA.arrange = caVO.ability[3];
            cDA.carry = caVO.ability[4];
            cDA.restock = caVO.ability[5];

            cDA.skills = new List<int>();
            cDA.hp = 1000;
            foreach (int ks in caVO.skills)
            {
                cDA.skills.Add(ks);
            }
            fsDA.clerkList.Add(cDA);
        }

        fsDA.propsList = new List<FairPropsInfoData>();
        FairPropsInfoData pfDA;
        foreach (int id in sVO.propsList)
        {
            pfDA = new FairPropsInfoData();
            pfDA.id = id;
            pfDA.storeCount = 100;
            pfDA.caseBoxPos = string.Empty;
            fsDA.propsList.Add(pfDA);
        }
    }

    /// <summary>
    /// Same steps as InitOpp1FairStoreData; the only difference is that the store lookup starts at
    /// config id 3.
    /// </summary>
    public static void InitOpp3FairStoreData(FairStoreEntityData fsDA, int rank)
    {
        FairStoreVO sVO = GetFairStoreVO(3);
        fsDA.name = sVO.name;
        fsDA.logo = "lg" + sVO.icon;
        fsDA.logoColor = sVO.color;
        int heat = GetFairStoreHeat(rank);
        fsDA.storeHeat = (int) (heat * Random.Range(1.15f, 1.25f));
        fsDA.clerkList = new List<ClerkData>();

        FairClerkVO caVO;
        ClerkData cDA;
        foreach (int cid in sVO.clerkList)
        {
            caVO = BaseSingle<ConfigManager>.GetInstance().GetFairClerkVO(cid);
            cDA = new ClerkData();
            cDA.name = caVO.name;
            cDA.headAssets = "fh" + caVO.image;
            cDA.bodyAssets = "fb" + caVO.image;
            cDA.eloq = caVO.ability[0];
            cDA.cashier = caVO.ability[1];
            cDA.speed = caVO.ability[2];
            cDA.arrange = caVO.ability[3];
            cDA.carry = caVO.ability[4];
            cDA.restock = caVO.ability[5];

            cDA.skills = new List<int>();
            cDA.hp = 1000;
            foreach (int ks in caVO.skills)
            {
                cDA.skills.Add(ks);
            }
            fsDA.clerkList.Add(cDA);
        }

        fsDA.propsList = new List<FairPropsInfoData>();
        FairPropsInfoData pfDA;
        foreach (int id in sVO.propsList)
        {
            pfDA = new FairPropsInfoData();
            pfDA.id = id;
            pfDA.storeCount = 100;
            pfDA.caseBoxPos = string.Empty;
            fsDA.propsList.Add(pfDA);
        }
    }

    /// <summary>
    /// Starts at config id and follows nextId links, returning the first entry whose propsList
    /// holds a prop id absent from the unlock list. If every prop along the chain is unlocked, it
    /// returns the last entry reached, and if the very first lookup finds nothing it returns null.
    /// An entry with an empty propsList is passed over. The walk stops only on a missing entry or
    /// nextId -1, so the configured chain must reach one of them.
    /// </summary>
    public static FairStoreVO GetFairStoreVO(int id)
    {
        ConfigManager gInstance = BaseSingle<ConfigManager>.GetInstance();
        FairStoreVO fsVO = null;
        FairStoreVO tmVO;
        List<int> unlockList = BaseSingle<GameManager>.GetInstance().GetFairUnlockPropsList();

        while (true)
        {
            tmVO = gInstance.GetFairStoreVO(id);
            if (tmVO == null)
            {
                // Reached when id has no config entry; fsVO then holds the previous entry in the
                // chain, or null if this was the first lookup.
                break;
            }
            else
            {
                fsVO = tmVO;
                foreach(int pid in fsVO.propsList)
                {
                    // One prop missing from the unlock list is enough to pick this store, so
                    // stores are used in chain order until all of a store's props are unlocked.
                    if (unlockList.IndexOf(pid) == -1)
                    {
                        return fsVO;
                    }
                }

                if (fsVO.nextId == -1)
                {
                    break;
                }
                else
                {
                    id = fsVO.nextId;
                }
            }
        }

        return fsVO;
    }

    /// <summary>
    /// Returns the plain rank heat, without the 1.15 to 1.25 factor the InitOpp methods apply.
    /// </summary>
    public static int GetFairMyStoreHeat(int rank)
    {
        int heat = GetFairStoreHeat(rank);
        return heat;
    }

    public static int GetFairStoreHeat(int rank)
    {
        // (1000 - rank) / 50 is integer division, so heat steps once per 50 ranks: rank 1 gives 19
        // + 1 + 10 = 30, rank 1000 gives 11, and rank 1100 gives -2 + 1 + 10 = 9.
        int heat = 10 + Mathf.CeilToInt((1000 - rank) / 50 + 1);
        return heat;
    }

    /// <summary>
    /// Duration comes from the Carry value: 8 at 1 to 15, then 0.5 lower for each 15-point band,
    /// down to 4 at 121 and above; zero or negative keeps the default 15. Skill 5 halves it, skill
    /// 11 doubles it, and the result is halved at the end. Example: Carry 50 gives 6.5, then 3.25
    /// with no skills, or 1.625 with skill 5.
    /// </summary>
    public static float FairDestructionBoxTime(ClerkData clerkDA)
    {
        float targetTime = 15;
        int carry = clerkDA.Carry;
        if (carry >= 1 && carry <= 15)
        {
            targetTime = 8f;
        }
        else if (carry >= 16 && carry <= 30)
        {
            targetTime = 7.5f;
        }
        else if (carry >= 31 && carry <= 45)
        {
            targetTime = 7f;
        }
        else if (carry >= 46 && carry <= 60)
        {
            targetTime = 6.5f;
        }
        else if (carry >= 61 && carry <= 75)
        {
            targetTime = 6f;
        }
        else if (carry >= 76 && carry <= 90)
        {
            targetTime = 5.5f;
        }
        else if (carry >= 91 && carry <= 105)
        {
            targetTime = 5f;
        }
        else if (carry >= 106 && carry <= 120)
        {
            targetTime = 4.5f;
        }
        else if (carry >= 121)
        {
            targetTime = 4f;
        }

        // The two skill checks multiply independently, so a clerk holding both 5 and 11 ends at
        // the plain band value.
        if (clerkDA.skills.IndexOf(5) != -1)
        {
            targetTime *= 0.5f;
        }
        if (clerkDA.skills.IndexOf(11) != -1)
        {
            targetTime *= 2f;
        }
        targetTime *= 0.5f;

        return targetTime;
    }

    /// <summary>
    /// Same band scheme as FairDestructionBoxTime but on Restock, from 5 at 1 to 15 down to 1 at
    /// 121 and above. Skill 4 halves, skill 10 doubles, and the result is halved at the end, so
    /// Restock 100 gives 2, then 1.
    /// </summary>
    public static float FairFixBoxTime(ClerkData clerkDA)
    {
        float targetTime = 15f;
        int restock = clerkDA.Restock;
        if (restock >= 1 && restock <= 15)
        {
            targetTime = 5f;
        }
        else if (restock >= 16 && restock <= 30)
        {
            targetTime = 4.5f;
        }
        else if (restock >= 31 && restock <= 45)
        {
            targetTime = 4f;
        }
        else if (restock >= 46 && restock <= 60)
        {
            targetTime = 3.5f;
        }
        else if (restock >= 61 && restock <= 75)
        {
            targetTime = 3f;
        }
        else if (restock >= 76 && restock <= 90)
        {
            targetTime = 2.5f;
        }
        else if (restock >= 91 && restock <= 105)
        {
            targetTime = 2f;
        }
        else if (restock >= 106 && restock <= 120)
        {
            targetTime = 1.5f;
        }
        else if (restock >= 121)
        {
            targetTime = 1f;
        }

        if (clerkDA.skills.IndexOf(4) != -1)
        {
            targetTime *= 0.5f;
        }
        if (clerkDA.skills.IndexOf(10) != -1)
        {
            targetTime *= 2f;
        }
        targetTime *= 0.5f;

        return targetTime;
    }

    /// <summary>
    /// Uses the same Restock bands and skills 4 and 10 as FairFixBoxTime, with a 20-to-4 table in
    /// steps of 2 and a final quarter instead of a half. Example: Restock 70 gives 12, then 3;
    /// Restock 0 or less keeps 15 and yields 3.75.
    /// </summary>
    public static float FairClerkShelvesTime(ClerkData clerkDA)
    {
        float targetTime = 15;
        int restock = clerkDA.Restock;
        if (restock >= 1 && restock <= 15)
        {
            targetTime = 20f;
        }
        else if (restock >= 16 && restock <= 30)
        {
            targetTime = 18f;
        }
        else if (restock >= 31 && restock <= 45)
        {
            targetTime = 16f;
        }
        else if (restock >= 46 && restock <= 60)
        {
            targetTime = 14f;
        }
        else if (restock >= 61 && restock <= 75)
        {
            targetTime = 12f;
        }
        else if (restock >= 76 && restock <= 90)
        {
            targetTime = 10f;
        }
        else if (restock >= 91 && restock <= 105)
        {
            targetTime = 8f;
        }
        else if (restock >= 106 && restock <= 120)
        {
            targetTime = 6f;
        }
        else if (restock >= 121)
        {
            targetTime = 4f;
        }

        if (clerkDA.skills.IndexOf(4) != -1)
        {
            targetTime *= 0.5f;
        }
        if (clerkDA.skills.IndexOf(10) != -1)
        {
            targetTime *= 2f;
        }
        targetTime *= 0.25f;

        return targetTime;
    }

    /// <summary>
    /// Cashier bands start at 2 for 1 to 15 and fall by 0.2 per band to 0.4 at 121 and above. Skill
    /// 2 halves, skill 8 doubles, and the final halving makes Cashier 121 with no skills give 0.2.
    /// </summary>
    public static float FairClerkPaymentTime(ClerkData clerkDA)
    {
        float targetTime = 15;
        int cashier = clerkDA.Cashier;
        if (cashier >= 1 && cashier <= 15)
        {
            targetTime = 2f;
        }
        else if (cashier >= 16 && cashier <= 30)
        {
            targetTime = 1.8f;
        }
        else if (cashier >= 31 && cashier <= 45)
        {
            targetTime = 1.6f;
        }
        else if (cashier >= 46 && cashier <= 60)
        {
            targetTime = 1.4f;
        }
        else if (cashier >= 61 && cashier <= 75)
        {
            targetTime = 1.2f;
        }
        else if (cashier >= 76 && cashier <= 90)
        {
            targetTime = 1f;
        }
        else if (cashier >= 91 && cashier <= 105)
        {
            targetTime = 0.8f;
        }
        else if (cashier >= 106 && cashier <= 120)
        {
            targetTime = 0.6f;
        }
        else if (cashier >= 121)
        {
            targetTime = 0.4f;
        }

        if (clerkDA.skills.IndexOf(2) != -1)
        {
            targetTime *= 0.5f;
        }
        if (clerkDA.skills.IndexOf(8) != -1)
        {
            targetTime *= 2f;
        }
        targetTime *= 0.5f;

        return targetTime;
    }

    /// <summary>
    /// The duration is a fixed 5, the same for every clerk.
    /// </summary>
    public static float FairSendLeafletsTime(ClerkData clerkDA)
    {
        return 5;
    }

    /// <summary>
    /// Across the nine 15-point Eloq ranges the bands give 1, 1, 2, 2, 3, 3, 4, 5, 5; zero or less
    /// keeps 15.
    /// </summary>
    public static int FairSendLeafletsAddHeat(ClerkData clerkDA)
    {
        int heat = 15;
        int eloq = clerkDA.Eloq;
        if (eloq >= 1 && eloq <= 15)
        {
            heat = 1;
        }
        else if (eloq >= 16 && eloq <= 30)
        {
            heat = 1;
        }
        else if (eloq >= 31 && eloq <= 45)
        {
            heat = 2;
        }
        else if (eloq >= 46 && eloq <= 60)
        {
            heat = 2;
        }
        else if (eloq >= 61 && eloq <= 75)
        {
            heat = 3;
        }
        else if (eloq >= 76 && eloq <= 90)
        {
            heat = 3;
        }
        else if (eloq >= 91 && eloq <= 105)
        {
            heat = 4;
        }
        else if (eloq >= 106 && eloq <= 120)
        {
            heat = 5;
        }
        else if (eloq >= 121)
        {
            heat = 5;
        }

        // Halving truncates to int before any doubling, so with both skills 1 and 7 a base of 3
        // becomes 1 then 2, while a base of 1 becomes 0 and stays 0.
        if (clerkDA.skills.IndexOf(1) != -1)
        {
            heat = (int) (heat * 0.5f);
        }
        if (clerkDA.skills.IndexOf(7) != -1)
        {
            heat *= 2;
        }

        return heat;
    }

    /// <summary>
    /// The value is a fixed 5 for every clerk.
    /// </summary>
    public static float FairRobGuest(ClerkData clerkDA)
    {
        return 5f;
    }

    /// <summary>
    /// Heat rises by 3 per Eloq band, from 3 at 1 to 15 up to 27 at 121 and above; zero or less
    /// keeps 15. Skill 1 halves with truncation and skill 7 doubles, so Eloq 50 gives 12, or 6 with
    /// skill 1.
    /// </summary>
    public static int FairRobGuestHeat(ClerkData clerkDA)
    {
        int heat = 15;
        int eloq = clerkDA.Eloq;
        if (eloq >= 1 && eloq <= 15)
        {
            heat = 3;
        }
        else if (eloq >= 16 && eloq <= 30)
        {
            heat = 6;
        }
        else if (eloq >= 31 && eloq <= 45)
        {
            heat = 9;
        }
        else if (eloq >= 46 && eloq <= 60)
        {
            heat = 12;
        }
        else if (eloq >= 61 && eloq <= 75)
        {
            heat = 15;
        }
        else if (eloq >= 76 && eloq <= 90)
        {
            heat = 18;
        }
        else if (eloq >= 91 && eloq <= 105)
        {
            heat = 21;
        }
        else if (eloq >= 106 && eloq <= 120)
        {
            heat = 24;
        }
        else if (eloq >= 121)
        {
            heat = 27;
        }

        if (clerkDA.skills.IndexOf(1) != -1)
        {
            heat = (int) (heat * 0.5f);
        }
        if (clerkDA.skills.IndexOf(7) != -1)
        {
            heat *= 2;
        }

        return heat;
    }

    /**
     * 战斗
     * return 战斗胜利者
     */
    public static ClerkData FairBattle(ClerkData atkClerk, ClerkData defClerk)
    {
        // The defender's Carry counts 1.5 times and the sum is truncated. Unity's integer
        // Random.Range excludes the upper bound, so the attacker wins with chance atkClerk.Carry /
        // rate; both at 40 give rate 100 and a 40% attacker win. If rate is 0 the roll is 0, which
        // is not below 0, so the defender wins.
        int rate = (int) (atkClerk.Carry + defClerk.Carry * 1.5f);
        if (Random.Range(0, rate) < atkClerk.Carry)
        {
            return atkClerk;
        }
        return defClerk;
    }

    /// <summary>
    /// Pays a fixed amount for ranks 1 to 4 and 0 for any other rank; the amount depends on rank
    /// alone.
    /// </summary>
    public static int FairRewardMoney(int rank, int sellCount)
    {
        int val = 0;
        if (rank == 1)
        {
            val = 3000;
        }
        if (rank == 2)
        {
            val = 2000;
        }
        if (rank == 3)
        {
            val = 1000;
        }
        if (rank == 4)
        {
            val = 500;
        }
        return val;
    }

    /// <summary>
    /// Coins follow the same rank-only scheme at one hundredth of FairRewardMoney: 30, 20, 10, 5,
    /// else 0.
    /// </summary>
    public static int FairRewardCoin(int rank, int sellCount)
    {
        int val = 0;
        if (rank == 1)
        {
            val = 30;
        }
        if (rank == 2)
        {
            val = 20;
        }
        if (rank == 3)
        {
            val = 10;
        }
        if (rank == 4)
        {
            val = 5;
        }
        return val;
    }

    /// <summary>
    /// Fame is 5% of sellCount, truncated, whatever the rank: 250 sales give 12.5, stored as 12,
    /// and fewer than 20 sales give 0.
    /// </summary>
    public static int FairRewardFame(int rank, int sellCount)
    {
        int val = 0;
        val = (int)(sellCount * 0.05f);
        return val;
    }
}
