/*
 * Tracks money, upgrade purchases and weapons for four players, numbered 1 to 4, in one instance
 * that survives scene loads. Awake keeps the first instance as the static self and destroys any
 * later copy. Start builds the per-player lists and then seeds them. PurchaseUpgrade checks the
 * prerequisite, the funds and the limit before charging through AdjustMoney, and SellUpgrade
 * undoes one purchase for a partial refund.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeManager : MonoBehaviour {

    [HideInInspector]
    public static UpgradeManager self;
    public WeaponInfo[] BaseWeapons;
    private struct UpgradeData
    {
        public UPGRADES PrerequisiteUpgrade;
        public int Cost;
        /// <summary>
        /// One purchase count per player, indexed by player - 1.
        /// </summary>
        public List<int> PlayerPurchases;
        public int PurchaseLimit;
        /// <summary>
        /// With startWith set, every player begins owning one purchase of the upgrade.
        /// </summary>
        public UpgradeData(int cost, UPGRADES prereq = UPGRADES.Nothing,
                            int purchaseLimit = 1, bool startWith = false)
        {
            Cost = cost;
            PurchaseLimit = purchaseLimit;
            PrerequisiteUpgrade = prereq;
            PlayerPurchases = new List<int>();
            if (startWith)
                for (int i = 0; i < 4; i++)
                    PlayerPurchases.Add(1);
            else
                for (int i = 0; i < 4; i++)
                    PlayerPurchases.Add(0);
        }
    }
    private Dictionary<UPGRADES, UpgradeData> upgradesList;
    private List<int> playerMoney;

    public int StartingMoney;
    public GameObject StartingWeapon;

    private List<List<WeaponInfo>> playerWeapons;
    public float SellRate;

    // Use this for initialization
    void Awake () {
	    if(!self)
        {
            self = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
	}
	
	void Start () {
        upgradesList = new Dictionary<UPGRADES, UpgradeData>();
        playerMoney = new List<int>();
        playerWeapons = new List<List<WeaponInfo>>();
        for (int i = 0; i < 4; i++)
            playerWeapons.Add(new List<WeaponInfo>());
        // Must run after the lists above exist, since it appends to playerWeapons[i].
        InitializeData();
	}

    public int PlayerMoney(int player)
    {
        // Returns -1 for a player number outside 1 to 4.
        if(player > 0 && player < 5)
        {
            return playerMoney[player - 1];
        }
        return -1;
    }

    public int AdjustMoney(int player, int value)
    {
        if (player > 0 && player < 5)
        {
            playerMoney[player - 1] += value;
            
            // Clamps at zero, so charging 50 against a balance of 30 leaves 0, not -20.
            if (playerMoney[player - 1] < 0)
                playerMoney[player - 1] = 0;

            return playerMoney[player - 1];
        }
        return -1;
    }

    public bool HasUpgrade(int player, UPGRADES upgrade)
    {
        if(player > 0 && player < 5)
        {
            if (upgradesList[upgrade].PlayerPurchases[player - 1] > 0)
                return true;
        }

        return false;
    }

    public UPGRADE_RESULTS PurchaseUpgrade(int player, UPGRADES upgrade)
    {
        // Player 1-4 only
        if (player < 1 || player > 4)
            return UPGRADE_RESULTS.Error;

        // Has prerequisite upgrade?
        if(upgradesList[upgrade].PrerequisiteUpgrade != UPGRADES.Nothing)
        {
            // A prerequisite counts as owned once its purchase count is above zero.
            if(!HasUpgrade(player, upgradesList[upgrade].PrerequisiteUpgrade))
            {
                return UPGRADE_RESULTS.DoNotHavePrereq;
            }
        }

        // Can afford
        if (playerMoney[player - 1] < upgradesList[upgrade].Cost)
            return UPGRADE_RESULTS.NotEnoughMoney;
        // Has not purchased limit
        if (upgradesList[upgrade].PurchaseLimit <= upgradesList[upgrade].PlayerPurchases[player - 1])
            return UPGRADE_RESULTS.AtLimit;

        // All conditions met, allow purchase
        AdjustMoney(player, -upgradesList[upgrade].Cost);
        // UpgradeData is a struct, but PlayerPurchases is a List reference, so this increment
        // changes the stored count.
        upgradesList[upgrade].PlayerPurchases[player - 1]++;
        return UPGRADE_RESULTS.Purchased;
    }

    public bool SellUpgrade(int player, UPGRADES upgrade)
    {
        if (player > 0 && player < 5)
        {
            if (upgradesList[upgrade].PlayerPurchases[player - 1] > 0)
            {
                upgradesList[upgrade].PlayerPurchases[player - 1]--;
                // The refund rounds up, so a Cost of 15 with a SellRate of 0.5 gives
                // CeilToInt(7.5) = 8.
                AdjustMoney(player, Mathf.CeilToInt(upgradesList[upgrade].Cost * SellRate));
                return true;
            }
        }

        return false;
    }

    public WeaponInfo GetWeapon(int player, int slot)
    {
        // Slot 0 holds the starting weapon added in InitializeData.
        return playerWeapons[player - 1][slot];
    }

    private void InitializeData()
    {
        for (int i = 0; i < 4; i++)
            playerMoney.Add(StartingMoney);
        for (int i = 0; i < 4; i++)
            playerWeapons[i].Add(StartingWeapon.GetComponent<WeaponInfo>());
    }
}
