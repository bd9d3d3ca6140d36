/*
 * Holds the player's persistent account state as a singleton: currencies, control settings,
 * selected ship, faction, commander and flag, unlocked commanders and the count of each special
 * power. Awake calls Load to read everything from PlayerPrefs and SecurePlayerPrefs, and the
 * control getters call Load earlier if they are read before Awake. Most property setters write
 * their value straight back and raise OnChanged through AccountChanged; Save writes the full set
 * and ends with ZPlayerPrefs.Save. The EventManager handlers subscribed in OnEnable answer control
 * and special-power queries, credit pickups and spend specials, and offer a rewarded video when
 * funds or stock run out.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WelbeVel;
using WelbeVel.UI;
using WelbeVel.Serialize;

/// <summary>
/// Serializable pair of a special power type and a count, so Unity can store it in inspector data.
/// </summary>
[System.Serializable]
public class SpecialPowerInfo
{
    public SpecialType SpecialType;
    public int Ammount;
}

public class Account : Singleton<Account>
{
    #region Inspector
    /// <summary>
    /// Menu that PurchaseItem opens when there is not enough gold.
    /// </summary>
    [Header("Menus"), MenuName]
    public string ShopMenu;
    #endregion

    #region Fields
    /// <summary>
    /// Set at the start of Load; the control getters check it so that a read made before Awake
    /// loads first.
    /// </summary>
    protected bool _loaded = false;

    /// <summary>
    /// Together with lastShownTime, this lets ShownSpecialOffer expire 600 seconds of real time
    /// after it was set.
    /// </summary>
    private bool shownSpecialOffer = false;
    private float lastShownTime = 0f;
    /// <summary>
    /// Counts each switch of ShownSpecialOffer from false to true.
    /// </summary>
    public int SpecialOfferShownCounter = 0;

    /// <summary>
    /// Inspector values are replaced when Load runs in Awake.
    /// </summary>
    [SerializeField] protected int _hardCurrency;
    [SerializeField] protected int _softCurrency;

    public const int MaxUpgradeLevel = 5;

    /// <summary>
    /// Raised by AccountChanged; it is null when nothing has subscribed.
    /// </summary>
    public Action OnChanged;

    [SerializeField] protected ControlType _rotateControls;
    [SerializeField] protected ThrottleType _movementControls;
    [SerializeField] protected bool _autoaim = true;

    protected int _currentShipIndex;
    protected int _currentFactionIndex;
    protected int _currentCommandorIndex;

    protected string _currentFlag;

    /// <summary>
    /// Indices of unlocked commanders; UnlockCommandor keeps the list free of duplicates, and Save
    /// stores it as an XML string.
    /// </summary>
    protected List<int> _unlockedCommandors = new List<int>();

    /// <summary>
    /// Load puts an entry for each SpecialType here, and reading a missing key throws
    /// KeyNotFoundException, so the handlers that index this dictionary rely on Load having run.
    /// </summary>
    public Dictionary<SpecialType, int> SpecialPowerAmounts = new Dictionary<SpecialType, int>();

    #endregion

    #region Properties
    public int HardCurrency
    {
        get { return _hardCurrency; }
        // Stores the value as given, without clamping, writes it through SecurePlayerPrefs and
        // raises OnChanged, so a += from a pickup or a product is persisted at once.
        set
        {
            _hardCurrency = value;
            SecurePlayerPrefs.SetInt("HardCurrency", _hardCurrency);
            AccountChanged();
        }
    }

    public int SoftCurrency
    {
        get { return _softCurrency; }
        set
        {
            _softCurrency = value;
            SecurePlayerPrefs.SetInt("SoftCurrency", _softCurrency);
            AccountChanged();
        }
    }

    public bool CanShowAd
    {
        // Read from storage on every access; a key that was never written counts as true.
        get { return SecurePlayerPrefs.GetInt("CanShowAd", 1) == 1; }
        set { SecurePlayerPrefs.SetInt("CanShowAd", value == false ? 0 : 1); }
    }

    public bool ShownSpecialOffer
    {
        get 
        {
            // Resets the flag once 600 seconds have passed: if it was set at realtime 100, reads
            // at 699 return true and reads from 700 on return false.
            if(Time.realtimeSinceStartup - lastShownTime >= 600f)
            {
                shownSpecialOffer = false;
            }

            return shownSpecialOffer; 
        }
        set
        {
            // Compares the field, not the getter, so after 600 seconds a new true only restarts
            // the timer and counts again if some read of the getter has already cleared the flag.
            if(shownSpecialOffer == false && value == true)
            {
                lastShownTime = Time.realtimeSinceStartup;
                SpecialOfferShownCounter++;
            }

            shownSpecialOffer = value;
        }
    }
    /// <summary>
    /// When true, Save returns without writing; Awake sets it to false.
    /// </summary>
    public bool IgnoreSave { get; set; }
    public ControlType RotateControls
    {
        get
        {
            // Lazy load for reads made before Awake runs Load.
            if (!_loaded)
                Load();
            return _rotateControls;
        }
        set
        {
            _rotateControls = value;
            // Control values go to plain PlayerPrefs and raise OnChanged. Because Load uses these
            // setters, OnChanged fires three times during Load, before the currencies and the
            // other values are read.
            PlayerPrefs.SetInt("RotateControls", (int)_rotateControls);
            AccountChanged();
        }
    }

    public bool AutoAim
    {
        get
        {
            if (!_loaded)
                Load();
            return _autoaim;
        }
        set
        {
            _autoaim = value;
            PlayerPrefs.SetInt("AutoAim", _autoaim == false ? 0 : 1);
            AccountChanged();
        }
    }

    public ThrottleType MovementControls
    {
        get
        {
            if (!_loaded)
                Load();
            return _movementControls;
        }
        set
        {
            _movementControls = value;
            PlayerPrefs.SetInt("MovementControls", (int)_movementControls);
            AccountChanged();
        }
    }

    public int CurrentShipIndex
    {
        get { return _currentShipIndex; }
        // Only raises OnChanged; the index reaches storage through Save or SaveShipIndex.
        set
        {
            _currentShipIndex = value;
            AccountChanged();
        }
    }

    public int CurrentFactionIndex
    {
        get { return _currentFactionIndex; }
        // Written to plain PlayerPrefs only here, since Save leaves it out, and raises no
        // OnChanged.
        set
        {
            _currentFactionIndex = value;
            PlayerPrefs.SetInt("CurrentFactionIndex", _currentFactionIndex);
        }
    }

    public int CurrentCommandorIndex
    {
        get { return _currentCommandorIndex; }
        set
        {
            // Assigning the current value does nothing: no write and no OnChanged.
            if (_currentCommandorIndex != value)
            {
                _currentCommandorIndex = value;
                SecurePlayerPrefs.SetInt("CurrentCommandorIndex", _currentCommandorIndex);

                AccountChanged();
            }
        }
    }
    
    public string CurrentFlag
    {
        get
        {
            return _currentFlag;
        }
        // Kept in memory only until Save writes it; Load defaults it to "Default".
        set
        {
            if (_currentFlag != value)
            {
                _currentFlag = value;
            }
        }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();

        IgnoreSave = false;
        // Loads again even when a control read before Awake already loaded; Load overwrites the
        // entries of SpecialPowerAmounts.
        Load();
    }

    void OnEnable()
    {
        // Each subscription made here is removed in OnDisable, so the handlers run only while the
        // component is enabled.
        EventManager.OnMovementControlSetup += EventManager_OnRequestMovementControls;
        EventManager.OnMovementSetupChanged += EventManager_OnMovementControlsChanged;

        EventManager.OnRequestRotateControlSetup += EventManager_OnRequestRotateControlSetup;
        EventManager.OnRotateControlSetupChanged += EventManager_OnRotateControlSetupChanged;

        EventManager.OnPickup += EventManager_OnPickup;

        EventManager.OnSpecialClick += EventManager_OnSpecialClicked;
        EventManager.OnRequestSpecialAmount += EventManager_OnRequestSpecialAmount;
    }

    void OnDisable()
    {
        EventManager.OnMovementControlSetup -= EventManager_OnRequestMovementControls;
        EventManager.OnMovementSetupChanged -= EventManager_OnMovementControlsChanged;

        EventManager.OnRequestRotateControlSetup -= EventManager_OnRequestRotateControlSetup;
        EventManager.OnRotateControlSetupChanged -= EventManager_OnRotateControlSetupChanged;

        EventManager.OnPickup -= EventManager_OnPickup;

        EventManager.OnSpecialClick -= EventManager_OnSpecialClicked;
        EventManager.OnRequestSpecialAmount -= EventManager_OnRequestSpecialAmount;
    }

    public virtual bool PurchaseItem(int value, CurrencyType currencyType)
    {
        // Checks the balance before spending: with 500 soft currency and a price of 800, 500 - 800
        // < 0, so the purchase fails and nothing is deducted.
        if ((currencyType == CurrencyType.Gold ? Account.Instance.HardCurrency : Account.Instance.SoftCurrency) - value < 0)
        {
            if (currencyType == CurrencyType.Gold)
            {
                // A gold shortage opens ShopMenu and, when a rect came back, selects entry 0 of
                // its UISwitchMenu.
                MenuInfo info = MenuManager.Instance.OpenMenu(ShopMenu, false, true);

                if (info.MenuRect != null)
                {
                    info.MenuRect.GetComponent<UISwitchMenu>().SetSelection(0);
                }
            }
            else
            {
                Adunion4Unity.Instance.plusLog("PurchaseItem.lack money");

                string message = "Cash is not enough\nWatch Ad to Get 1000 Cash?";
                string title = "Insufficient Funds";

                // The dialog callback shows a rewarded video and registers a callback that adds
                // 1000 soft currency. PurchaseItem has already returned false by then, so the
                // caller has to try the purchase again.
                MenuManager.Instance.MessageBox(message, title, MessageType.Okay, delegate
                {
                    Adunion4Unity.Instance.ShowVideoAd("14");
                    AdVedioCallBack.Instance.SetCallback(()=> {
                        Singleton<Account>.Instance.SoftCurrency = Singleton<Account>.Instance.SoftCurrency + 1000;
                        Adunion4Unity.Instance.Toast("You got 1000 Cash From Video");
                    });
                }, null);
            }

            return false;
        }

        if (currencyType == CurrencyType.Gold)
        {
            // Spends through the setter, which stores the value and notifies; for example, 100
            // gold and a price of 30 leaves 70.
            HardCurrency = Mathf.Max(Account.Instance.HardCurrency - value, 0);
        }
        else
        {
            SoftCurrency = Mathf.Max(Account.Instance.SoftCurrency - value, 0);
        }

        return true;
    }

    public void UnlockCommandor(int index)
    {
        // Duplicates are skipped, yet OnChanged and Save still run.
        if (!_unlockedCommandors.Contains(index))
        {
            _unlockedCommandors.Add(index);
        }

        AccountChanged();
        Save();
    }

    public bool ContainsCommandor(int index)
    {
        return _unlockedCommandors.Contains(index);
    }
    #region Interactions
    void EventManager_OnPickup(PickupType pickup, float amount)
    {
        switch (pickup)
        {
            case PickupType.Gold:
                // The float amount is truncated toward zero, so 2.9 adds 2; pickup types other
                // than Gold and Cash are ignored.
                HardCurrency += (int)amount;
                break;
            case PickupType.Cash:
                SoftCurrency += (int)amount;
                break;
        }
    }

    void EventManager_OnRequestSpecialAmount(Action<SpecialType, int> item)
    {
        // Casts 0 to count-1 to SpecialType, so the loop reaches every member only when the enum's
        // values run from 0 without gaps; each call hands the requester one type and its count.
        for (int i = 0; i < System.Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            item((SpecialType)i, SpecialPowerAmounts[(SpecialType)i]);
        }
    }

    void EventManager_OnSpecialClicked(SpecialType item, int amount)
    {
            Adunion4Unity.Instance.plusLog("EventManager_OnSpecialClicked,Type== "+ item.ToString()+ " ,Current Amount== "+ SpecialPowerAmounts[item]);

        // A flamethrower on the tank whose ID matches this literal is used without checking or
        // spending stock.
        if(item == SpecialType.Flamethrower && Database.Instance.Tanks[CurrentShipIndex].ID == "UK_Crocodile")
        {
            EventManager.SpecialUsed(item, amount); 
            return;
        }

        if (amount > 0 && SpecialPowerAmounts[item] > 0)
        {
            // Clamps the stock at zero but reports the requested amount: with stock 1 and amount
            // 3, the stock becomes 0 and SpecialUsed gets 3.
            SpecialPowerAmounts[item] = Math.Max(SpecialPowerAmounts[item] - amount, 0);
            EventManager.SpecialUsed(item, amount);
            AccountChanged();
        }
        else
        {
            // Maps the special to the pickup type raised after the ad reward; any type not listed
            // keeps Airstrike.
            PickupType pickupType = PickupType.Airstrike;
            switch (item)
            {
                case SpecialType.Airstrike:
                    pickupType = PickupType.Airstrike;
                    break;
                case SpecialType.Flamethrower:
                    pickupType = PickupType.Flamethrower;
                    break;
                case SpecialType.Armor:
                    pickupType = PickupType.Repair;
                    break;
            }

            // With no stock, or with an amount of zero or less, this offers a video whose callback
            // adds 3 to the count, raises OnChanged and raises a pickup of 3; nothing is saved
            // here.
            MenuManager.Instance.MessageBox("Do you want watch a video ad\nto get 3 "+ item.ToString(), "Item Lack", MessageType.Okay, delegate
            {
                Adunion4Unity.Instance.ShowVideoAd("14");
                AdVedioCallBack.Instance.SetCallback(()=> {
                        Singleton<Account>.Instance.SpecialPowerAmounts[item] =  Singleton<Account>.Instance.SpecialPowerAmounts[item] + 3;
                        Singleton<Account>.Instance.AccountChanged();
                        EventManager.Pickup(pickupType, 3);    
                });      
            }, null);
        }
    }
    #endregion

    #region EventManager

    void EventManager_OnRequestMovementControls(Action<int> cb)
    {
        // Reads the field, not the getter, so it skips the lazy Load.
        cb((int)_movementControls);
    }

    void EventManager_OnMovementControlsChanged(int item)
    {
        // Assigns the field and bypasses the setter, so the value is not written until Save runs.
        _movementControls = (ThrottleType)item;
        Save();
    }
        
    void EventManager_OnRequestRotateControlSetup(Action<int> cb)
    {
        cb((int)RotateControls);
    }

    void EventManager_OnRotateControlSetupChanged(int item)
    {
        // Goes through the setter, so the value is written there and again by Save.
        RotateControls = (ControlType)item;
        Save();
    }
    #endregion

    #region Save/Load
    public void SaveSpecials()
    {
        // Writes only the special counts; it ignores IgnoreSave and does not call
        // ZPlayerPrefs.Save.
        for (int i = 0; i < System.Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            SecurePlayerPrefs.SetInt(((SpecialType)i).ToString(), SpecialPowerAmounts[(SpecialType)i]);
        }
    }

    public void Save()
    {
        // IgnoreSave skips every write, including ZPlayerPrefs.Save.
        if (IgnoreSave)
            return;

        // These getters call Load when nothing has loaded yet, which replaces the in-memory
        // currencies and other values with the stored ones before they are written.
        PlayerPrefs.SetInt("RotateControls", (int)RotateControls);
        PlayerPrefs.SetInt("AutoAim", _autoaim == false ? 0 : 1);
        PlayerPrefs.SetInt("MovementControls", (int)MovementControls);

        SecurePlayerPrefs.SetInt("HardCurrency", _hardCurrency);
        SecurePlayerPrefs.SetInt("SoftCurrency", _softCurrency);
        // CurrentFactionIndex is not written here; its own setter stores it.
        SecurePlayerPrefs.SetInt("CurrentShipIndex", CurrentShipIndex);
        SecurePlayerPrefs.SetInt("CurrentCommandorIndex", _currentCommandorIndex);
        SecurePlayerPrefs.SetString("UnlockedCommandors", SerializeToString.XmlSerializeToString(_unlockedCommandors));
        SecurePlayerPrefs.SetString("CurrentFlag", _currentFlag);

        for (int i = 0; i < System.Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            SecurePlayerPrefs.SetInt(((SpecialType)i).ToString(), SpecialPowerAmounts[(SpecialType)i]);
        }

        ZPlayerPrefs.Save();
    }

    public void Load()
    {
        // Set first, so that a getter read by an OnChanged subscriber during Load does not start
        // Load again.
        _loaded = true;
        // Control settings are kept in plain PlayerPrefs, where Save and the setters write them.
        RotateControls = (ControlType)PlayerPrefs.GetInt("RotateControls", 1);
        AutoAim = PlayerPrefs.GetInt("AutoAim", 1) == 1;
        MovementControls = (ThrottleType)PlayerPrefs.GetInt("MovementControls", 1);
        _hardCurrency = SecurePlayerPrefs.GetInt("HardCurrency", 0);
        _softCurrency = SecurePlayerPrefs.GetInt("SoftCurrency", 0);
        _currentShipIndex = SecurePlayerPrefs.GetInt("CurrentShipIndex");
        _currentCommandorIndex = SecurePlayerPrefs.GetInt("CurrentCommandorIndex");
        // Falls back to an empty list when deserialization yields null.
        _unlockedCommandors = SerializeToString.XmlDeserializeFromString<List<int>>(SecurePlayerPrefs.GetString("UnlockedCommandors", string.Empty)) ?? new List<int>();
        _currentFactionIndex = PlayerPrefs.GetInt("CurrentFactionIndex");
        _currentFlag = SecurePlayerPrefs.GetString("CurrentFlag", "Default");

        // Indexer, not Add: a second Load overwrites the entries instead of throwing.
        for (int i = 0; i < System.Enum.GetValues(typeof(SpecialType)).Length; i++)
        {
            SpecialPowerAmounts[(SpecialType)i] = SecurePlayerPrefs.GetInt(((SpecialType)i).ToString(), 0);
        }
    }

    /// <summary>
    /// Writes only the ship index, without checking IgnoreSave or calling ZPlayerPrefs.Save.
    /// </summary>
    public void SaveShipIndex()
    {
        SecurePlayerPrefs.SetInt("CurrentShipIndex", _currentShipIndex);
    }
    #endregion

    /// <summary>
    /// Public; StarterPackProduct and the ad reward call it after editing SpecialPowerAmounts
    /// directly.
    /// </summary>
    public void AccountChanged()
    {
        if (OnChanged != null)
            OnChanged();
    }
}
