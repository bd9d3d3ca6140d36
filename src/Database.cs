using System;
using System.Collections.Generic;
using WelbeVel;

/// <summary>
/// One ship's data, shared by the account and the garage.
/// </summary>
[Serializable]
public class ShipData
{
    public string ID;
    public string IAPId;
    public float RewardMultiplier = 1f;
}

/// <summary>
/// The ships of the game, by index.
/// </summary>
public class Database : Singleton<Database>
{
    #region Inspector
    public List<ShipData> Tanks = new List<ShipData>();
    #endregion
}
