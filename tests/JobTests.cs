/*
 * Runs the game's jobs as xUnit tests against the stubbed engine. Each test gets a new instance,
 * so the constructor clears the prefs, makes the store unpaid, builds the scene and hooks two
 * static events, and Dispose unhooks them and destroys every live object. Tests drive the game
 * with text actions through Program.Act and assert on Account, menus and spawned objects. Parallel
 * runs are off for the assembly because all of this is static state shared across tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BattleShip;
using BehaviorDesigner.Runtime;
using UnityEngine;
using WelbeVel;
using WelbeVel.IAP.Products;
using WelbeVel.MiniGames.Treasury;
using WelbeVel.Serialize;
using WelbeVel.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of shared/JOBS.md, run through the start's scene and actions, then the rules they rest on.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Raised SpecialUsed and Pickup events in arrival order as text, for example "Pickup Repair
    /// 3".
    /// </summary>
    private readonly List<string> _events = new List<string>();

    public JobTests()
    {
        // Cleared before the scene is built so values set by a previous test don't reach it.
        PlayerPrefs.DeleteAll();
        BillingStore.Pays = false;
        Program.BuildScene();
        // Hooked after BuildScene, so events raised while the scene is built are not recorded.
        EventManager.OnSpecialUsed += SpecialUsed;
        EventManager.OnPickup += Pickup;
    }

    public void Dispose()
    {
        // The events are static; without unhooking, handlers of finished test instances would keep
        // being called.
        EventManager.OnSpecialUsed -= SpecialUsed;
        EventManager.OnPickup -= Pickup;
        // ToList copies the list first, because Destroy removes each object from GameObject.Live
        // and enumerating it directly would throw.
        foreach (GameObject gameObject in GameObject.Live.ToList())
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    void SpecialUsed(SpecialType type, int amount) => _events.Add("SpecialUsed " + type + " " + amount);
    void Pickup(PickupType type, float amount) => _events.Add("Pickup " + type + " " + amount);

    static void Act(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Act(line);
        }
    }

    static int Charges(SpecialType type) => Account.Instance.SpecialPowerAmounts[type];
    /// <summary>
    /// FindObjectsOfType returns them in creation order; Skip(1) leaves out the first BehaviorTree
    /// and counts every later one as an aircraft.
    /// </summary>
    static BehaviorTree[] Aircraft => UnityEngine.Object.FindObjectsOfType<BehaviorTree>().Skip(1).ToArray();

    #region Account
    [Fact]
    public void Profile_comes_back_after_restart()
    {
        // The "ok" accepts the offer made for Armor without charges, giving the three charges
        // expected after restart; "ads off" makes CanShowAd false.
        Act("pickup Gold 40", "pickup Cash 30", "ship 1", "faction 1", "flag Red", "special Armor", "ok", "ads off", "restart");
        Account account = Account.Instance;
        Assert.Equal((40, 30, 1, 1, "Red", 3, false), (account.HardCurrency, account.SoftCurrency, account.CurrentShipIndex,
            account.CurrentFactionIndex, account.CurrentFlag, Charges(SpecialType.Armor), account.CanShowAd));
    }

    [Fact]
    public void Control_settings_are_read_through_events_and_kept_across_restarts()
    {
        // Two restarts check that the settings survive more than one reload, not just one.
        Act("rotate 0", "move 0", "autoaim off", "restart", "restart");
        int rotate = -1, move = -1;
        EventManager.RequestRotateControlSetup(value => rotate = value);
        EventManager.MovementControlSetup(value => move = value);
        Assert.Equal((0, 0, false), (rotate, move, Account.Instance.AutoAim));
        // Added while inactive, the Account gets no Awake, so its setting reads 0; activating the
        // object runs Awake and makes it the Instance.
        GameObject early = new GameObject("Account read before Awake");
        early.SetActive(false);
        Account account = early.AddComponent<Account>();
        Assert.Equal((ControlType)0, account.RotateControls);
        early.SetActive(true);
        Assert.Same(account, Account.Instance);
    }

    [Fact]
    public void Auto_aim_is_kept_when_the_game_quits_without_saving()
    {
        Act("autoaim off");
        // Destroy sends OnDestroy and drops the object without a Save; MakeAccount then builds a
        // new Instance that must still read auto aim as off.
        UnityEngine.Object.Destroy(Account.Instance.gameObject);
        Program.MakeAccount();
        Assert.False(Account.Instance.AutoAim);
    }

    [Fact]
    public void Pickups_credit_truncated_gold_and_cash()
    {
        // Fractions are dropped, not rounded: 50.7 credits 50 and 20.9 credits 20.
        Act("pickup Gold 50.7", "pickup Cash 20.9");
        Assert.Equal((50, 20), (Account.Instance.HardCurrency, Account.Instance.SoftCurrency));
    }

    [Fact]
    public void Buying_charges_the_currency_when_enough()
    {
        Act("pickup Cash 500", "buy 300 Cash");
        Assert.Equal(200, Account.Instance.SoftCurrency);
    }

    [Fact]
    public void Buying_short_charges_nothing_and_opens_the_shop_or_offers_a_video()
    {
        // With 100 gold against a price of 300, nothing is charged and the shop opens on its first
        // tab only; with 0 cash against 300, a message box appears instead, and its "ok" credits
        // 1000 cash.
        Act("pickup Gold 100", "buy 300 Gold");
        GameObject shop = Program.Menus.Menus[0].MenuRect;
        Assert.True(shop.activeSelf && shop.GetComponent<UISwitchMenu>().Tabs[0].activeSelf);
        Assert.False(shop.GetComponent<UISwitchMenu>().Tabs[1].activeSelf);
        Act("buy 300 Cash");
        Assert.Equal(("Insufficient Funds", 100, 0), (Program.Menus.MessageBoxTitle.text, Account.Instance.HardCurrency, Account.Instance.SoftCurrency));
        Act("ok");
        Assert.Equal(1000, Account.Instance.SoftCurrency);
    }

    [Fact]
    public void Commanders_unlocked_and_current_are_kept()
    {
        Act("commander 2", "restart");
        Assert.Equal((true, false, 2), (Account.Instance.ContainsCommandor(2), Account.Instance.ContainsCommandor(1), Account.Instance.CurrentCommandorIndex));
    }

    [Fact]
    public void Special_power_without_charges_offers_three_then_spends_one()
    {
        // With no charges a message box offers more; accepting raises a pickup of 3, then the use
        // spends one, so the HUD later reads Armor 2.
        Act("special Armor");
        Assert.Equal(("Item Lack", 0), (Program.Menus.MessageBoxTitle.text, Charges(SpecialType.Armor)));
        Act("ok", "special Armor");
        Assert.Equal(new[] { "Pickup Repair 3", "SpecialUsed Armor 1" }, _events);
        List<string> hud = new List<string>();
        // The callback is called once per special type, Airstrike, Flamethrower, Armor in that
        // order.
        EventManager.RequestSpecialAmount((type, amount) => hud.Add(type + " " + amount));
        Assert.Equal(new[] { "Airstrike 0", "Flamethrower 0", "Armor 2" }, hud);
    }

    [Fact]
    public void Flamethrower_of_UK_Crocodile_is_free()
    {
        // On ship 1 the flamethrower fires, raising SpecialUsed with 1, while its charges stay 0
        // and no message box opens.
        Act("ship 1", "special Flamethrower");
        Assert.Equal(("SpecialUsed Flamethrower 1", 0, false), (Assert.Single(_events), Charges(SpecialType.Flamethrower), Program.Menus.MessageBoxRect.activeSelf));
    }

    [Fact]
    public void Special_offer_counts_one_showing_and_clears_after_600_seconds()
    {
        Assert.True(Account.Instance.CanShowAd);
        // Two offers count as one showing; 599 seconds run as 4792 frames of 0.125, and the flag
        // clears only once the 600th second has passed.
        Act("offer", "offer", "wait 599");
        Assert.Equal((true, 1), (Account.Instance.ShownSpecialOffer, Account.Instance.SpecialOfferShownCounter));
        Act("wait 1");
        Assert.False(Account.Instance.ShownSpecialOffer);
    }
    #endregion

    #region Airstrike
    [Fact]
    public void Airstrike_spawns_above_the_camera_toward_the_nearest_enemy()
    {
        Transform camera = Camera.main.transform;
        // With the camera yawed 30 degrees, the aircraft must head at 30 and spawn 20 units above
        // the camera.
        camera.rotation = Quaternion.Euler(20f, 30f, 0f);
        Act("special Airstrike", "ok", "wait 3", "special Airstrike");
        Transform aircraft = Assert.Single(Aircraft).transform;
        Assert.Equal((camera.position.y + 20f, 30f), (aircraft.position.y, aircraft.eulerAngles.y));
        Assert.Same(Program.Enemies["Enemy1"], ((SharedTransform)aircraft.GetComponent<BehaviorTree>().GetVariable("Target")).Value);
        Assert.Equal(2, Charges(SpecialType.Airstrike));
    }

    [Fact]
    public void Airstrike_refused_in_cooldown_at_a_dead_target_or_with_none_gives_the_charge_back()
    {
        // Trace: "ok" grants 3 charges, the strike at Enemy2 spends one, leaving 2; the repeat in
        // cooldown, the strike at dead Enemy2 and the one with no target each give their charge
        // back, so one aircraft and 2 charges remain.
        Act("special Airstrike", "ok", "wait 3", "target Enemy2", "special Airstrike", "special Airstrike");
        Assert.Same(Program.Enemies["Enemy2"], ((SharedTransform)Assert.Single(Aircraft).GetVariable("Target")).Value);
        Act("kill Enemy2", "wait 3", "special Airstrike", "target none", "kill Enemy1", "special Airstrike");
        Assert.Equal((1, 2), (Aircraft.Length, Charges(SpecialType.Airstrike)));
    }
    #endregion

    #region In-app products and garage
    [Fact]
    public void Unpaid_store_credits_nothing()
    {
        // The store is unpaid, so no tap credits anything and the shop button stays shown.
        Act("tap gold.pack", "tap cash.pack", "tap starter.pack", "tap shop");
        Assert.Equal((0, 0, 0, true), (Account.Instance.HardCurrency, Account.Instance.SoftCurrency, Charges(SpecialType.Airstrike), Program.ShopButton.gameObject.activeSelf));
    }

    [Fact]
    public void Paid_store_credits_currencies_and_the_starter_pack()
    {
        BillingStore.Pays = true;
        // A paid store credits 600 gold, 6000 cash and, from the starter pack, 2 airstrike
        // charges.
        Act("tap gold.pack", "tap cash.pack", "tap starter.pack");
        Assert.Equal((600, 6000, 2), (Account.Instance.HardCurrency, Account.Instance.SoftCurrency, Charges(SpecialType.Airstrike)));
    }

    [Fact]
    public void Paid_ship_is_unlocked_and_its_buy_button_stays_hidden()
    {
        BillingStore.Pays = true;
        // Buying ship 1 stores its stats as XML in SecurePlayerPrefs under UK_Crocodile_Stats;
        // after restart that ship's buy button stays hidden, and switching to ship 0 shows the
        // destroyer's button again.
        Act("garage 1", "tap shop", "restart");
        Assert.True(SerializeToString.XmlDeserializeFromString<ShipStats>(SecurePlayerPrefs.GetString("UK_Crocodile_Stats")).Unlocked);
        Assert.True(Program.Garage.Items[1].Stats.Unlocked);
        Assert.Equal((true, false, false), (DefaultProduct.Find("ship.crocodile").IsPurchased, DefaultProduct.Find("ship.destroyer").IsPurchased, Program.ShopButton.gameObject.activeSelf));
        Act("garage 0");
        Assert.Equal(("ship.destroyer", true, true), (Program.ShopButton.IAPProduct.ProductId, Program.ShopButton.gameObject.activeSelf, Program.SpecialButton.gameObject.activeSelf));
    }

    [Fact]
    public void Garage_buttons_follow_the_ship_shown()
    {
        Act("garage 1");
        // Ship 1 shows the +25% reward modifier; on ship 0 it is hidden, the discount reads 50%,
        // and the timer text changes between two one-second waits.
        Assert.Equal(("ship.crocodile", true, "+25% REWARDS"), (Program.ShopButton.IAPProduct.ProductId, Program.SpecialButton.RewardModifierObject.activeSelf, Program.SpecialButton.RewardModifier.text));
        Act("garage 0", "wait 1");
        string timer = Program.SpecialButton.TimerText.text;
        Act("wait 1");
        Assert.Equal((false, "50%"), (Program.SpecialButton.RewardModifierObject.activeSelf, Program.SpecialButton.DiscountText.text));
        Assert.NotEqual(timer, Program.SpecialButton.TimerText.text);
    }
    #endregion

    #region Chest, billboard, serializer
    [Fact]
    public void Chest_merges_its_gold_rolls_into_one_reward_and_credits_it()
    {
        // With both bounds at 100, each gold roll gives 100; the two rolls merge into one 200-gold
        // item, which is also credited.
        Program.Chest.MinGold = Program.Chest.MaxGold = 100;
        TreasureItem reward = Assert.Single(Program.Chest.Open());
        Assert.Equal(("Gold", 200, 200), (reward.Name, reward.Amount, Account.Instance.HardCurrency));
    }

    [Fact]
    public void Billboard_faces_the_camera()
    {
        // One 0.125-second frame runs the billboard's Update; its forward vector must be parallel
        // to the direction to the camera, so the cosine is 1 to four places.
        Act("wait 0.125");
        Transform billboard = Program.Billboard.transform;
        Vector3 toCamera = Camera.main.transform.position - billboard.position;
        Assert.Equal(1f, Vector3.Dot(billboard.forward, toCamera) / Vector3.Distance(toCamera, Vector3.zero), 4);
    }

    [Fact]
    public void Serializer_gives_default_on_empty_or_unreadable_text()
    {
        // Empty text and an unterminated tag both give null, the default for these reference
        // types, rather than throwing.
        Assert.Null(SerializeToString.XmlDeserializeFromString<List<int>>(string.Empty));
        Assert.Null(SerializeToString.XmlDeserializeFromString<ShipStats>("<ShipStats"));
    }
    #endregion
}
