/*
 * Runs a game scene in the console. BuildScene creates the objects and fills the static fields
 * that Act and Report read, so it must run before either of them. Main then passes each input line
 * to Act. Act parses the words and calls the account, the event manager, the menus, the garage, a
 * buy button or the chest. Act takes a Report before and after the action and prints the new one
 * only when it differs. It also prints every behaviour tree found beyond the count that existed
 * before the action, such as spawned aircraft.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BattleShip.IAP;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Garage;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.UI;
using WelbeVel.MiniGames.Treasury;
using WelbeVel.UI;

/// <summary>
/// The start: a console host that plays Unity's part. It builds the scene, runs frames and takes the
/// player's actions one a line on standard input, printing what changed after each.
/// </summary>
public static class Program
{
    #region Scene
    /// <summary>
    /// One-line help, printed at start and whenever Act catches a parse or lookup error.
    /// </summary>
    public const string Actions = "actions: pickup Gold|Cash N, buy N Gold|Cash, ok, cancel, special TYPE, target ENEMY|none, kill ENEMY, wait SECONDS, ship N, rotate N, move N, autoaim on|off, ads on|off, commander N, flag NAME, faction N, status, garage N, tap shop|special|PRODUCT, offer, chest, restart";

    /// <summary>
    /// Enemy transforms keyed by object name, which the target and kill actions look up; an unknown
    /// name throws KeyNotFoundException, which Act catches.
    /// </summary>
    public static readonly Dictionary<string, Transform> Enemies = new Dictionary<string, Transform>();
    public static GameObject Billboard;
    /// <summary>
    /// Set once by BuildScene and read by Act and Report.
    /// </summary>
    public static MenuManager Menus;
    public static GarageMenu Garage;
    public static IAPShopButton ShopButton;
    public static IAPSpecialButton SpecialButton;
    public static TreasureChest Chest;
    #endregion

    public static void Main()
    {
        BuildScene();
        // Subscribed after BuildScene, so these print only events raised by actions, not any
        // raised while the scene was built.
        EventManager.OnSpecialUsed += (type, amount) => Console.WriteLine("SpecialUsed " + type + " " + amount);
        EventManager.OnPickup += (type, amount) => Console.WriteLine("Pickup " + type + " " + amount);
        Console.WriteLine(Actions);
        Console.WriteLine(Report());
        // Ends when ReadLine gives null at the end of input; an empty line still goes to Act.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Act(line);
        }
        // Unity saves PlayerPrefs when the game quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// An object kept inactive while its components' fields are set, as Unity sets them before Awake.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Action<GameObject> setup)
    {
        GameObject gameObject = new GameObject(name);
        // While the object is inactive, setup can assign fields before activation runs Awake and
        // OnEnable. For example, IAPButtonDefault binds its ProductId in OnEnable, so the id must
        // already be set by then.
        gameObject.SetActive(false);
        gameObject.transform.position = position;
        setup(gameObject);
        gameObject.SetActive(true);
        return gameObject;
    }

    public static void MakeAccount()
    {
        // ShopMenu names the menu that BuildScene registers as Shop.
        Make("Account", Vector3.zero, go => go.AddComponent<Account>().ShopMenu = "Shop");
    }

    public static void BuildScene()
    {
        Make("Main Camera", new Vector3(0f, 10f, -10f), go => go.AddComponent<Camera>().transform.rotation = Quaternion.Euler(20f, 0f, 0f));
        // Database comes first because the product and garage setup below read
        // Database.Instance.Tanks, which its Awake makes available.
        Make("Database", Vector3.zero, go => go.AddComponent<Database>().Tanks = new List<ShipData>
        {
            new ShipData { ID = "Destroyer", IAPId = "ship.destroyer" },
            new ShipData { ID = "UK_Crocodile", IAPId = "ship.crocodile", RewardMultiplier = 1.25f }
        });
        GameObject shop = Make("Shop menu", Vector3.zero, go => go.AddComponent<UISwitchMenu>().Tabs = new[] { new GameObject("Gold tab"), new GameObject("Cash tab") });
        // Activated so its setup ran, then hidden: the shop menu and the message box start closed,
        // and Report mentions them only while they are active.
        shop.SetActive(false);
        GameObject box = Make("Message box", Vector3.zero, go => go.AddComponent<Text>());
        box.SetActive(false);
        Make("MenuManager", Vector3.zero, go =>
        {
            Menus = go.AddComponent<MenuManager>();
            Menus.Menus.Add(new MenuInfo { Name = "Shop", MenuRect = shop });
            Menus.MessageBoxRect = box;
            // The title is the Text created with the box; the body is a second Text added to the
            // same object.
            Menus.MessageBoxTitle = box.GetComponent<Text>();
            Menus.MessageBoxText = box.AddComponent<Text>();
        });
        MakeAccount();

        // A template aircraft with an empty Target variable for the spawner. It is itself a live
        // BehaviorTree, so Act's count of trees taken before an action includes it.
        GameObject aircraft = Make("Aircraft", Vector3.zero, go => go.AddComponent<BehaviorTree>().SetVariable("Target", new SharedTransform()));
        Make("AirstrikeSpawner", Vector3.zero, go => go.AddComponent<AirstrikeSpawner>().AircraftPrefab = aircraft);
        // The player gets PlayerHealth, a Health subtype, which sets it apart from the enemies'
        // plain Health. RegisterPlayer passes its transform to whatever has subscribed by then.
        EventManager.RegisterPlayer(Make("Player", Vector3.zero, go => { go.AddComponent<PlayerHealth>(); go.AddComponent<Collider>(); }).transform);
        foreach ((string name, float z) in new[] { ("Enemy1", 10f), ("Enemy2", 40f), ("Enemy3", 80f) })
        {
            // Enemies stand at z 10, 40 and 80.
            Enemies[name] = Make(name, new Vector3(0f, 0f, z), go => { go.AddComponent<Health>(); go.AddComponent<Collider>(); }).transform;
        }
        Billboard = Make("Billboard", new Vector3(0f, 5f, 10f), go => go.AddComponent<LookRotation>());

        Make("Products", Vector3.zero, go =>
        {
            HardCurrencyProduct gold = go.AddComponent<HardCurrencyProduct>();
            (gold.ProductId, gold.Amount) = ("gold.pack", 500);
            SoftCurrencyProduct cash = go.AddComponent<SoftCurrencyProduct>();
            (cash.ProductId, cash.Amount) = ("cash.pack", 5000);
            StarterPackProduct starter = go.AddComponent<StarterPackProduct>();
            (starter.ProductId, starter.HardCurrency, starter.SoftCurrency) = ("starter.pack", 100, 1000);
            starter.SpecialPowerItems = new[] { new SpecialPowerItem { SpecialType = SpecialType.Airstrike, Amount = 2 } };
            // One non-consumable product per ship, using the ship's IAPId as product id. Once
            // paid, DefaultProduct stores ProductId + "_Purchased" and IsPurchased stays true.
            foreach (ShipData ship in Database.Instance.Tanks)
            {
                ShipProduct product = go.AddComponent<ShipProduct>();
                (product.ProductId, product.ShipName, product.Consumable) = (ship.IAPId, ship.ID, false);
            }
        });
        // Built after Products because IAPButtonDefault.OnEnable binds through
        // DefaultProduct.Find, which sees only enabled products; made earlier, these buttons would
        // hold no product.
        Make("Shop buttons", Vector3.zero, go =>
        {
            foreach (string id in new[] { "gold.pack", "cash.pack", "starter.pack" })
            {
                go.AddComponent<IAPButtonDefault>().ProductId = id;
            }
        });
        // One GaragePlayer per ship in Database order, so the index N means the same ship for both
        // the garage and the ship actions.
        Garage = Make("Shop", Vector3.zero, go => go.AddComponent<GarageMenu>().Items = Database.Instance.Tanks
            .Select(ship => { GaragePlayer player = new GameObject(ship.ID).AddComponent<GaragePlayer>(); player.ShipID = ship.ID; return player; }).ToList())
            .GetComponent<GarageMenu>();
        ShopButton = Make("Buy button", Vector3.zero, go => go.AddComponent<IAPShopButton>().GarageMenu = Garage).GetComponent<IAPShopButton>();
        SpecialButton = Make("Special offer button", Vector3.zero, go =>
        {
            IAPSpecialButton button = go.AddComponent<IAPSpecialButton>();
            (button.GarageMenu, button.TimerText, button.DiscountText) = (Garage, go.AddComponent<Text>(), go.AddComponent<Text>());
            // The badge is its own object, so Report checks its activeSelf separately from the
            // button's.
            button.RewardModifierObject = new GameObject("Reward badge");
            button.RewardModifier = button.RewardModifierObject.AddComponent<Text>();
        }).GetComponent<IAPSpecialButton>();

        // Two GoldTreasure items. Open gives each item the value from GetFixedValue unless that is
        // -1, else a roll in 100..500. It merges the second item into the first when Duplicate
        // accepts it, so chest prints one or two rewards.
        Chest = Make("Treasure chest", Vector3.zero, go => go.AddComponent<TreasureChest>().Items = new List<TreasureItem>
        {
            ScriptableObject.CreateInstance<GoldTreasure>(),
            ScriptableObject.CreateInstance<GoldTreasure>()
        }).GetComponent<TreasureChest>();
    }

    /// <summary>
    /// The account, the message box and the garage buttons as the screen shows them.
    /// </summary>
    public static string Report()
    {
        // Looked up on every call because restart replaces the Account object.
        Account account = Account.Instance;
        string report = "gold " + account.HardCurrency + ", cash " + account.SoftCurrency + ", charges "
            + string.Join(", ", account.SpecialPowerAmounts.Select(pair => pair.Key + " " + pair.Value));
        if (Menus.MessageBoxRect.activeSelf)
        {
            // Line breaks in the box text become spaces, keeping the box on one report line.
            report += "\nbox: " + Menus.MessageBoxTitle.text + ": " + Menus.MessageBoxText.text.Replace("\n", " ");
        }
        // Index 0 is Shop, the only menu BuildScene registers.
        GameObject shop = Menus.Menus[0].MenuRect;
        if (shop.activeSelf)
        {
            // The first active tab's index, or -1 when no tab is active.
            report += "\nshop menu open on tab " + Array.FindIndex(shop.GetComponent<UISwitchMenu>().Tabs, tab => tab.activeSelf);
        }
        report += "\nbuy button " + (ShopButton.gameObject.activeSelf ? "shown for " + ShopButton.ProductId : "hidden");
        report += "; special offer button " + (SpecialButton.gameObject.activeSelf ? "shown for " + SpecialButton.ProductId + ", discount "
            + SpecialButton.DiscountText.text + ", timer " + SpecialButton.TimerText.text : "hidden");
        return report + (SpecialButton.RewardModifierObject.activeSelf ? ", badge " + SpecialButton.RewardModifier.text : ", no badge");
    }

    static bool OnOff(string word)
    {
        // Any word other than on or off throws FormatException, which Act answers with the action
        // list.
        return word == "on" ? true : word == "off" ? false : throw new FormatException();
    }

    static void Tap(IAPButtonDefault button)
    {
        // Null comes from tapping a product id that no button has; a hidden button is refused too.
        if (button == null || !button.gameObject.activeSelf)
        {
            Console.WriteLine("no such button shown");
            return;
        }
        button.Purchase();
    }

    /// <summary>
    /// Runs one action line as the HUD, the settings screen, the shop, the garage or a pickup would.
    /// </summary>
    public static void Act(string line)
    {
        // Before the action, take the report to compare against afterwards and the tree count, so
        // that only trees added by this action get printed.
        string before = Report();
        int aircraft = UnityEngine.Object.FindObjectsOfType<BehaviorTree>().Length;
        // Runs of spaces are dropped; an empty line becomes the empty command, which falls to
        // default and throws.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Account account = Account.Instance;
            switch (w.Length == 0 ? "" : w[0])
            {
                // Invariant culture, so 2.5 parses the same whatever the machine's locale.
                case "pickup": EventManager.Pickup(Enum.Parse<PickupType>(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
                case "buy": Console.WriteLine(account.PurchaseItem(int.Parse(w[1]), Enum.Parse<CurrencyType>(w[2])) ? "bought" : "not bought"); break;
                // CloseMessageBox hides the box and clears both actions before running the chosen
                // one. A second ok or cancel therefore runs nothing, and an action that opens a
                // new box leaves that box shown.
                case "ok": Menus.CloseMessageBox(true); break;
                case "cancel": Menus.CloseMessageBox(false); break;
                case "special":
                    // Each click asks for one charge, and SaveSpecials then stores the amounts.
                    EventManager.SpecialClick(Enum.Parse<SpecialType>(w[1]), 1);
                    account.SaveSpecials();
                    break;
                // The word none sends a null target.
                case "target": EventManager.TargetChanged(w[1] == "none" ? null : Enemies[w[1]]); break;
                // Zero health makes IsAlive false, since IsAlive needs CurrentHealth above zero.
                case "kill": Enemies[w[1]].GetComponent<Health>().CurrentHealth = 0f; break;
                case "wait": GameObject.RunFrames(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "ship":
                    account.CurrentShipIndex = int.Parse(w[1]);
                    account.SaveShipIndex();
                    break;
                case "rotate": EventManager.RotateControlSetupChanged(int.Parse(w[1])); break;
                case "move": EventManager.MovementSetupChanged(int.Parse(w[1])); break;
                case "autoaim": account.AutoAim = OnOff(w[1]); break;
                case "ads": account.CanShowAd = OnOff(w[1]); break;
                case "commander":
                    // The commander index is unlocked first, then selected.
                    account.UnlockCommandor(int.Parse(w[1]));
                    account.CurrentCommandorIndex = int.Parse(w[1]);
                    break;
                case "flag": account.CurrentFlag = w[1]; break;
                case "faction": account.CurrentFactionIndex = int.Parse(w[1]); break;
                case "status":
                    Console.WriteLine("ship " + account.CurrentShipIndex + ", faction " + account.CurrentFactionIndex + ", commander "
                        + account.CurrentCommandorIndex + " (unlocked " + account.ContainsCommandor(account.CurrentCommandorIndex) + "), flag "
                        + account.CurrentFlag + ", auto-aim " + account.AutoAim + ", ads " + account.CanShowAd);
                    // Each request hands subscribers a callback that they answer by calling; with
                    // no subscriber, nothing prints.
                    EventManager.RequestSpecialAmount((type, amount) => Console.WriteLine("charges " + type + " " + amount));
                    EventManager.RequestRotateControlSetup(value => Console.WriteLine("rotate controls " + value));
                    EventManager.MovementControlSetup(value => Console.WriteLine("movement controls " + value));
                    break;
                // The index is not range-checked here; CurrentItem gives null past the last ship.
                case "garage": Garage.ShowItem(int.Parse(w[1])); break;
                case "tap":
                    // For tap PRODUCT, the search covers every IAPButtonDefault, including the
                    // shop and special buttons since Tap accepts them, and takes the first whose
                    // ProductId matches.
                    Tap(w[1] == "shop" ? ShopButton : w[1] == "special" ? SpecialButton
                        : UnityEngine.Object.FindObjectsOfType<IAPButtonDefault>().FirstOrDefault(button => button.ProductId == w[1]));
                    break;
                case "offer":
                    account.ShownSpecialOffer = true;
                    Console.WriteLine("special offer shown " + account.ShownSpecialOffer + ", times " + account.SpecialOfferShownCounter);
                    break;
                case "chest":
                    foreach (TreasureItem reward in Chest.Open())
                    {
                        Console.WriteLine("reward " + reward.Name + " " + reward.Amount);
                    }
                    break;
                case "restart":
                    // Saves, then destroys the Account object and builds a fresh one through
                    // MakeAccount.
                    account.Save();
                    UnityEngine.Object.Destroy(account.gameObject);
                    MakeAccount();
                    break;
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is KeyNotFoundException)
        {
            Console.WriteLine(Actions);
        }

        // Trees beyond the count taken before the action, such as aircraft the spawner created,
        // are printed with their position, yaw and target.
        foreach (BehaviorTree tree in UnityEngine.Object.FindObjectsOfType<BehaviorTree>().Skip(aircraft))
        {
            Transform target = ((SharedTransform)tree.GetVariable("Target")).Value;
            // A null target prints as an empty name.
            Console.WriteLine("aircraft at " + tree.transform.position + ", yaw " + tree.transform.eulerAngles.y + ", target " + target?.gameObject.name);
        }
        string after = Report();
        // Printed only when the action changed what Report shows.
        if (after != before)
        {
            Console.WriteLine(after);
        }
    }
}
