/*
 * Static events let game systems reach one another without references. Each raiser invokes its
 * event if anything has subscribed and otherwise does nothing. The three request events carry a
 * callback that subscribers answer by calling it with their current value.
 */
using System;
using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Game-wide events; each is raised through the method of the same name.
    /// </summary>
    public static class EventManager
    {
        #region Events
        /// <summary>
        /// For request events, the raiser passes a callback that each subscriber may call, so one
        /// request can get no answer or several.
        /// </summary>
        public static event Action<Action<int>> OnMovementControlSetup;
        public static event Action<int> OnMovementSetupChanged;
        public static event Action<Action<int>> OnRequestRotateControlSetup;
        public static event Action<int> OnRotateControlSetupChanged;
        public static event Action<PickupType, float> OnPickup;
        public static event Action<SpecialType, int> OnSpecialClick;
        public static event Action<SpecialType, int> OnSpecialUsed;
        public static event Action<Action<SpecialType, int>> OnRequestSpecialAmount;
        public static event Action<Transform> OnTargetChanged;
        /// <summary>
        /// Subscribers stay on these static events until they remove themselves, even after their
        /// object is gone.
        /// </summary>
        public static event Action<Transform> OnRegisterPlayer;
        #endregion

        #region Raisers
        /// <summary>
        /// The null-conditional invoke makes raising with no subscriber do nothing, so a request's
        /// callback then never runs.
        /// </summary>
        public static void MovementControlSetup(Action<int> callback) => OnMovementControlSetup?.Invoke(callback);
        public static void MovementSetupChanged(int value) => OnMovementSetupChanged?.Invoke(value);
        public static void RequestRotateControlSetup(Action<int> callback) => OnRequestRotateControlSetup?.Invoke(callback);
        public static void RotateControlSetupChanged(int value) => OnRotateControlSetupChanged?.Invoke(value);
        public static void Pickup(PickupType type, float amount) => OnPickup?.Invoke(type, amount);
        public static void SpecialClick(SpecialType type, int amount) => OnSpecialClick?.Invoke(type, amount);
        public static void SpecialUsed(SpecialType type, int amount) => OnSpecialUsed?.Invoke(type, amount);
        public static void RequestSpecialAmount(Action<SpecialType, int> callback) => OnRequestSpecialAmount?.Invoke(callback);
        public static void TargetChanged(Transform target) => OnTargetChanged?.Invoke(target);
        public static void RegisterPlayer(Transform player) => OnRegisterPlayer?.Invoke(player);
        #endregion
    }
}
