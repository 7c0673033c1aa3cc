/*
 * Runs one registered entry at a time out of an ordered list and forwards Unity's per-frame,
 * physics, GUI and collision messages only to that active entry's callbacks. Every public add,
 * remove and permit method does not change the list directly; it queues a closure in reflects, and
 * Update applies the whole queue before it selects the active entry. The list is scanned from the
 * front, so an entry's position alone sets its priority. Each event callback returns a bool, and
 * one false result from any callback ends the active entry after that event's callbacks have all
 * run. Entries have activate, deactivate and removed hooks that fire when an entry is selected,
 * when it ends, and when it is taken off the list or the component is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// 
/// 命令を一括で管理するスクリプト
/// 管理されている各イベントで条件を満たすかチェックし、最初の条件を満たしたイベントの命令を実行する
/// イベントは優先度に関係なく、追加された順にチェックされる
/// 
/// </summary>
public class Caller : MonoBehaviour
{

    #region "valiable & property"

    // =========================== 変数関係 ============================

    // 可変長イベント
    private List<Action> reflects = null;

    /// <summary>
    /// Ordered list of entries; the index is the priority in DecideStep (index 0 is tried first)
    /// and is also the bit position source for PermitCall. It is created by Start or lazily by the
    /// AddCall/AddBefore overloads, whichever comes first.
    /// </summary>
    private List<Call> mCalls = null;

    /// <summary>
    /// Seconds since the active entry was selected, passed to its update and late-update callbacks.
    /// DecideStep resets it to 0 on every switch, and Update adds Time.deltaTime only after the
    /// update callbacks have run, so the first frame of an entry sees 0.
    /// </summary>
    private float updateTimer = 0.0f;
    /// <summary>
    /// Same as updateTimer but for fixed-update callbacks; it is reset together with updateTimer in
    /// DecideStep and advanced only in FixedUpdate.
    /// </summary>
    private float fixedUpdateTimer = 0.0f;

    /// <summary>
    /// 許可フラグ
    /// </summary>
    private int permitFlag = 0;

    /// <summary>
    /// 現在使用中のcall
    /// </summary>
    public string id
    {
        // Gives the id of the active entry, or null while no entry is active (before the first
        // selection, or after the active one ended and no other was picked).
        get
        {
            if (preCall != null)
            {
                return preCall.id;
            }

            return null;
        }
    }

    // 単回呼び出し禁止のための変数
    private int onceCount = 0;
    private int onceChecker = 0;

    // 前Call
    private Call preCall = null;

    // ======== インスペクタ変数 ========

    public bool LogCall = false;
    /// <summary>
    /// When true, DecideStep rescans every Update so an entry nearer the front can take over from
    /// the active one; when false, a new entry is only chosen once the active one has ended or was
    /// removed.
    /// </summary>
    public bool AlwaysCheck = true;

    /// <summary>
    /// Decides how an entry whose condition is null is treated: true makes it count as satisfied,
    /// false makes it selectable only through PermitCall.
    /// </summary>
    public bool NullPermit = true;

    #endregion

    // ============================ 関数宣言 ============================

    #region "functions"

    /// <summary>
    /// イベント終了時に実行する内容をまとめた関数
    /// </summary>
    private void FinalizeCall()
    {
        // Ends the active entry: its deactivate callbacks run in list order, then preCall is
        // cleared. It does nothing but the clearing when no entry is active, so callers need not
        // check first.
        if (preCall != null && preCall.callDeactivateCalls != null)
        {
            for (int i = 0; i < preCall.callDeactivateCalls.Count; i++)
            {
                preCall.callDeactivateCalls[i]();
            }
        }

        // Clearing here makes every event method skip callbacks until the next DecideStep picks an
        // entry, and it forces that next DecideStep to scan even when AlwaysCheck is false.
        preCall = null;
    }

    /// <summary>
    /// Called once at the start of each Update. It first applies every queued change in the order
    /// the public methods were called, then picks the active entry, then drops the permit bits.
    /// Because of this order, an entry added and permitted in the same frame is already in mCalls
    /// and already flagged when DecideStep runs.
    /// </summary>
    private void PreProcess()
    {

        // delegateの処理をする
        for (int i = 0; i < reflects.Count; i++)
        {
            reflects[i]();
        }
        // The queue is emptied only after all queued actions have run, so each queued change is
        // applied exactly once.
        reflects.Clear();

        // 現イベントの選択
        DecideStep();

        // Permit bits last for a single selection pass; PermitCall has to be called again for
        // every frame in which it should apply.
        permitFlag = 0;
    }

    /// <summary>
    /// Picks the active entry by scanning mCalls from index 0. The first entry that is permitted or
    /// whose condition holds becomes active, but the scan stops as soon as it reaches the active
    /// entry, so only entries in front of it can replace it and the active entry's own condition is
    /// never rechecked. Example: with [A, B, C] and B active, A is tested; if A passes it replaces
    /// B, otherwise B stays and C is not looked at.
    /// </summary>
    private void DecideStep()
    {
        // 必要ならチェックする
        if (AlwaysCheck || preCall == null)
        {
            // Runs only when AlwaysCheck is set or nothing is active; otherwise the active entry
            // is kept unchanged until a callback returns false or it is removed.
            for (int i = 0; i < mCalls.Count; i++)
            {
                // 現コールに到達した場合はreturn
                if (mCalls[i] == preCall)
                {
                    // Reaching the active entry means no entry in front of it qualified, so it
                    // stays active without its activate hooks running again and without its timers
                    // being reset.
                    return;
                }


                // An entry is skipped unless its permit bit is set or its condition passes; with
                // the bit set the condition is not evaluated at all, thanks to the short-circuit
                // &&. The bit for index i is 1 << (i - 1), and C# masks an int shift count to its
                // low five bits, so index 0 uses bit 31, index 1 bit 0 and index 2 bit 1; indices
                // 32 apart share one bit. A null condition passes exactly when NullPermit is true.
                if ((permitFlag & (1 << (i - 1))) == 0 && (mCalls[i].condition == null ? !NullPermit : !mCalls[i].condition()))
                {
                    continue;
                }

                // 使用中のコールの処理をする
                FinalizeCall();

                onceChecker = 0;
                // Both timers restart at 0 so the new entry's callbacks measure time from its own
                // selection, not from the previous entry's.
                updateTimer = 0.0f;
                fixedUpdateTimer = 0.0f;

                // コールを変更
                preCall = mCalls[i];

                // コール開始時処理
                if (preCall.callActivateCalls != null)
                {
                    // Activate hooks run after preCall points at the new entry, so the id property
                    // already returns the new id inside them.
                    for (int j = 0; j < preCall.callActivateCalls.Count; j++)
                    {
                        preCall.callActivateCalls[j]();
                    }
                }

                // コールにログを送る
                if (LogCall)
                {
                    // With LogCall enabled, the id is written to the Unity console on every
                    // switch, including re-selection after an entry ended.
                    Debug.Log(mCalls[i].id);
                }

                return;
            }

            // true出なかった場合はnull
            preCall = null;

        }

    }

    /// <summary>
    /// Creates the lists only if an Add call made before Start has not already done so, so entries
    /// registered from another object's Awake are kept.
    /// </summary>
    private void Start()
    {
        // リストの作成
        if (mCalls == null)
        {
            mCalls = new List<Call>();
        }

        if (reflects == null)
        {
            reflects = new List<Action>();
        }

    }

    /// <summary>
    /// Applies queued changes and selects the active entry, then runs its update callbacks with
    /// updateTimer. A false result from any callback ends the entry right away, so later events in
    /// this frame (LateUpdate, OnGUI and the physics messages) no longer reach it, and the next
    /// Update selects again.
    /// </summary>
    void Update()
    {

        onceCount = 0;

        // Must run before the callbacks below so they see this frame's additions and removals and
        // the freshly chosen entry.
        PreProcess();

        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.updateCalls != null)
        {

            for (int i = 0; i < preCall.updateCalls.Count; i++)
            {
                // The compound &= on bool evaluates its right side every time, so every update
                // callback runs even after an earlier one returned false; the entry ends if any of
                // them returned false.
                keepCall &= preCall.updateCalls[i](updateTimer);
            }

        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            // Deactivate hooks run here in the same frame the callback asked to stop.
            FinalizeCall();
        }

        // Advanced after the callbacks, so on frame n after selection (starting at 0) the update
        // callbacks see the sum of the previous n frame times.
        updateTimer += Time.deltaTime;

    }

    /// <summary>
    /// Runs the active entry's late-update callbacks with the same rule as Update: all of them run,
    /// and a single false ends the entry. It does not select or apply queued changes itself.
    /// </summary>
    void LateUpdate()
    {
        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.lateUpdateCalls != null)
        {

            for (int i = 0; i < preCall.lateUpdateCalls.Count; i++)
            {
                // Receives updateTimer, which Update has already advanced this frame; on an
                // entry's first frame the update callbacks see 0 but these see that frame's
                // deltaTime.
                keepCall &= preCall.lateUpdateCalls[i](updateTimer);
            }

        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }
    }

    /// <summary>
    /// Runs the active entry's fixed-update callbacks with fixedUpdateTimer; a false result ends
    /// the entry until the next Update selects again. No selection happens here, so fixed steps
    /// that come before the first Update see no active entry.
    /// </summary>
    void FixedUpdate()
    {

        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.fixedUpdateCalls != null)
        {
            for (int i = 0; i < preCall.fixedUpdateCalls.Count; i++)
            {
                keepCall &= preCall.fixedUpdateCalls[i](fixedUpdateTimer);
            }

        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }

        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed time step, so this timer
        // counts fixed steps times that step.
        fixedUpdateTimer += Time.deltaTime;

    }

    /// <summary>
    /// Unity may call OnGUI several times per frame (once per GUI event), so the gui callbacks run
    /// that many times, and any false result ends the entry for the rest of the frame.
    /// </summary>
    void OnGUI()
    {

        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.guiCalls != null)
        {

            for (int i = 0; i < preCall.guiCalls.Count; i++)
            {
                keepCall &= preCall.guiCalls[i]();
            }
        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }
    }


    /// <summary>
    /// The collision and trigger handlers below all share one pattern: the message is passed to
    /// every callback of the active entry's matching list, and the entry ends if any callback
    /// returned false. Messages arriving while nothing is active are dropped.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.collisionEnterCalls != null)
        {

            for (int i = 0; i < preCall.collisionEnterCalls.Count; i++)
            {
                keepCall &= preCall.collisionEnterCalls[i](collision);
            }
        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }
    }

    /// <summary>
    /// Called by Unity every physics step while the contact lasts, so these callbacks can end the
    /// entry in the middle of a frame.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.collisionStayCalls != null)
        {

            for (int i = 0; i < preCall.collisionStayCalls.Count; i++)
            {
                keepCall &= preCall.collisionStayCalls[i](collision);
            }
        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }
    }

    /// <summary>
    /// Same rule as OnCollisionEnter, applied to the active entry's collision-exit callbacks.
    /// </summary>
    void OnCollisionExit(Collision collision)
    {
        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.collisionExitCalls != null)
        {

            for (int i = 0; i < preCall.collisionExitCalls.Count; i++)
            {
                keepCall &= preCall.collisionExitCalls[i](collision);
            }
        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }
    }

    /// <summary>
    /// Trigger variants take the other Collider instead of a Collision but follow the same all-run,
    /// any-false-ends rule.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.triggerEnterCalls != null)
        {

            for (int i = 0; i < preCall.triggerEnterCalls.Count; i++)
            {
                keepCall &= preCall.triggerEnterCalls[i](collider);
            }
        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }
    }

    /// <summary>
    /// Same rule as OnTriggerEnter, called each physics step while the overlap lasts.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.triggerStayCalls != null)
        {

            for (int i = 0; i < preCall.triggerStayCalls.Count; i++)
            {
                keepCall &= preCall.triggerStayCalls[i](collider);
            }
        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }
    }

    /// <summary>
    /// Same rule as OnTriggerEnter, applied to the trigger-exit callbacks.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        bool keepCall = true;

        // 前コールの処理
        if (preCall != null && preCall.triggerExitCalls != null)
        {

            for (int i = 0; i < preCall.triggerExitCalls.Count; i++)
            {
                keepCall &= preCall.triggerExitCalls[i](collider);
            }
        }

        // 禁止条件が満たされた時の処理
        if (!keepCall)
        {
            FinalizeCall();
        }
    }


    /// <summary>
    /// Runs every entry's removed hooks in list order and empties the list. Deactivate hooks of the
    /// active entry are not called here. Changes still waiting in reflects are never applied, so
    /// entries queued but not yet added get no removed hook.
    /// </summary>
    void OnDestroy()
    {

        // 全てのコールの終了時処理（作成時の処理に戻す）
        while (mCalls.Count > 0)
        {
            // Removing from the front one by one keeps mCalls[0] pointing at the entry whose hooks
            // are running.
            if (mCalls[0].callRemovedCalls != null)
            {
                for (int i = 0; i < mCalls[0].callRemovedCalls.Count; i++)
                {
                    mCalls[0].callRemovedCalls[i]();
                }
            }

            // After this loop the list is already empty, so the Clear below leaves it as it is.
            mCalls.RemoveAt(0);
        }

        // リストを削除
        mCalls.Clear();

    }

    // ============================== Call(具象クラス) ================================

    private class Call
    {

        // 名前
        public string id;

        /// <summary>
        /// プログラムの実行条件
        /// </summary>
        public Func<bool> condition;

        /// <summary>
        /// Update相当の実行メソッド
        /// </summary>
        public List<Func<float, bool>> updateCalls;

        /// <summary>
        /// FixedUpdate相当の実行メソッド
        /// </summary>
        public List<Func<float, bool>> fixedUpdateCalls;

        /// <summary>
        /// LateUpdate相当の実行メソッド
        /// </summary>
        public List<Func<float, bool>> lateUpdateCalls;

        /// <summary>
        /// OnGUI相当の実行メソッド
        /// </summary>
        public List<Func<bool>> guiCalls;

        /// <summary>
        /// OnCollisionEnter相当の実行メソッド
        /// </summary>
        public List<Func<Collision, bool>> collisionEnterCalls;

        /// <summary>
        /// OnCollisionStay相当の実行メソッド
        /// </summary>
        public List<Func<Collision, bool>> collisionStayCalls;

        /// <summary>
        /// OnCollisionExit相当の実行メソッド
        /// </summary>
        public List<Func<Collision, bool>> collisionExitCalls;

        /// <summary>
        /// OnTriggerEnter相当の実行メソッド
        /// </summary>
        public List<Func<Collider, bool>> triggerEnterCalls;

        /// <summary>
        /// OnTriggerStay相当の実行メソッド
        /// </summary>
        public List<Func<Collider, bool>> triggerStayCalls;

        /// <summary>
        /// OnTriggerExit相当の実行メソッド
        /// </summary>
        public List<Func<Collider, bool>> triggerExitCalls;

        /// <summary>
        /// 起動時に実行されるメソッド
        /// </summary>
        public List<Action> callActivateCalls;

        // <summary>
        // 終了時に実行されるメソッド
        // </summary>
        public List<Action> callDeactivateCalls;

        /// <summary>
        /// 取り消し時に実行されるメソッド
        /// Caller関数からのみの呼び出し、次にCallがあるかは保障できない
        /// </summary>
        public List<Action> callRemovedCalls;

    }

    #endregion


    #region "function models - add"


    /// <summary>
    /// Builds an entry with only an id and a condition; every callback list stays null, and each
    /// event method and hook loop treats null as having no callbacks. The Add* methods create a
    /// list only when they first store something in it.
    /// </summary>
    private Call CreateCall(string id, Func<bool> condition)
    {
        Call call = new Call();

        call.id = id;

        call.condition = condition;

        call.updateCalls = null;
        call.fixedUpdateCalls = null;
        call.lateUpdateCalls = null;
        call.guiCalls = null;
        call.collisionEnterCalls = null;
        call.collisionStayCalls = null;
        call.collisionExitCalls = null;
        call.triggerEnterCalls = null;
        call.triggerStayCalls = null;
        call.triggerExitCalls = null;
        call.callActivateCalls = null;
        call.callDeactivateCalls = null;
        call.callRemovedCalls = null;

        return call;

    }

    #region AddCall

    /// <summary>
    /// Queues appending a bare entry at the end, the lowest priority. The id is not checked for
    /// duplicates; later lookups by id always hit the first entry with that id. Callbacks can be
    /// attached right after this call in the same frame, since the queue preserves order.
    /// </summary>
    public void AddCall(string id, Func<bool> condition)
    {

        if (reflects == null)
        {
            reflects = new List<Action>();
        }
        if (mCalls == null)
        {
            mCalls = new List<Call>();
        }

        reflects.Add(() =>
        {

            // Runs during the next PreProcess, not at call time, so the entry cannot be seen by
            // lookups or by the id property until then.
            mCalls.Add(CreateCall(id, condition));

        });
    }

    /// <summary>
    /// Queues inserting a bare entry in front of the first entry whose id equals before, which
    /// gives it higher priority than that entry. Entries further back move one index, which also
    /// moves their permit bits.
    /// </summary>
    public void AddBefore(string id, string before, Func<bool> condition)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }
        if (mCalls == null)
        {
            mCalls = new List<Call>();
        }

        reflects.Add(() =>
        {

            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == before)
                {
                    // Insert is done when the queued action runs, so before is looked up in the
                    // list as it is at that moment, including entries added earlier in the same
                    // queue.
                    mCalls.Insert(i, CreateCall(id, condition));
                    return;
                }
            }

            // If no entry has id before, the new one is appended at the end instead, and no error
            // is logged.
            mCalls.Add(CreateCall(id, condition));
        });
    }

    /// <summary>
    /// Builds the entry at call time and puts each non-null callback into a new one-element list,
    /// then queues only the append. updateCall has no default value but may be passed as null like
    /// the others.
    /// </summary>
    public void AddCall(
        string id,
        Func<bool> condition,
        Func<float, bool> updateCall,
        Func<bool> guiCall = null,
        Func<float, bool> fixedUpdateCall = null,
        Func<float, bool> lateUpdateCall = null,
        Func<Collision, bool> collisionEnterCall = null,
        Func<Collision, bool> collisionStayCall = null,
        Func<Collision, bool> collisionExitCall = null,
        Func<Collider, bool> triggerEnterCall = null,
        Func<Collider, bool> triggerStayCall = null,
        Func<Collider, bool> triggerExitCall = null,
        Action callActivateCall = null,
        Action callDeactivateCall = null,
        Action callRemovedCall = null)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }
        if (mCalls == null)
        {
            mCalls = new List<Call>();
        }

        // The entry is complete before it is queued, so all of its callbacks are in place on the
        // same PreProcess that adds it.
        Call call = CreateCall(id, condition);

        if (updateCall != null)
        {
            call.updateCalls = new List<Func<float, bool>>();
            call.updateCalls.Add(updateCall);
        }

        if (guiCall != null)
        {
            call.guiCalls = new List<Func<bool>>();
            call.guiCalls.Add(guiCall);
        }

        if (fixedUpdateCall != null)
        {
            call.fixedUpdateCalls = new List<Func<float, bool>>();
            call.fixedUpdateCalls.Add(fixedUpdateCall);
        }

        if (lateUpdateCall != null)
        {
            call.lateUpdateCalls = new List<Func<float, bool>>();
            call.lateUpdateCalls.Add(lateUpdateCall);
        }

        if (collisionEnterCall != null)
        {
            call.collisionEnterCalls = new List<Func<Collision, bool>>();
            call.collisionEnterCalls.Add(collisionEnterCall);
        }

        if (collisionStayCall != null)
        {
            call.collisionStayCalls = new List<Func<Collision, bool>>();
            call.collisionStayCalls.Add(collisionStayCall);
        }

        if (collisionExitCall != null)
        {
            call.collisionExitCalls = new List<Func<Collision, bool>>();
            call.collisionExitCalls.Add(collisionExitCall);
        }

        if (triggerEnterCall != null)
        {
            call.triggerEnterCalls = new List<Func<Collider, bool>>();
            call.triggerEnterCalls.Add(triggerEnterCall);
        }

        if (triggerStayCall != null)
        {
            call.triggerStayCalls = new List<Func<Collider, bool>>();
            call.triggerStayCalls.Add(triggerStayCall);
        }

        if (triggerExitCall != null)
        {
            call.triggerExitCalls = new List<Func<Collider, bool>>();
            call.triggerExitCalls.Add(triggerExitCall);
        }

        if (callActivateCall != null)
        {
            call.callActivateCalls = new List<Action>();
            call.callActivateCalls.Add(callActivateCall);
        }

        if (callDeactivateCall != null)
        {
            call.callDeactivateCalls = new List<Action>();
            call.callDeactivateCalls.Add(callDeactivateCall);
        }

        if (callRemovedCall != null)
        {
            call.callRemovedCalls = new List<Action>();
            call.callRemovedCalls.Add(callRemovedCall);
        }


        // The closure captures this exact instance, so the entry added to mCalls is the one built
        // above.
        reflects.Add(() =>
        {
            mCalls.Add(call);
        });

    }

    /// <summary>
    /// Full-featured form of AddBefore: the entry is built now as in the full AddCall, and the
    /// queued action inserts it in front of the first entry with id before, or appends it when no
    /// entry has that id.
    /// </summary>
    public void AddBefore(
    string id,
    string before,

    Func<bool> condition,
    Func<float, bool> updateCall,
    Func<bool> guiCall = null,
    Func<float, bool> fixedUpdateCall = null,
    Func<float, bool> lateUpdateCall = null,
    Func<Collision, bool> collisionEnterCall = null,
    Func<Collision, bool> collisionStayCall = null,
    Func<Collision, bool> collisionExitCall = null,
    Func<Collider, bool> triggerEnterCall = null,
    Func<Collider, bool> triggerStayCall = null,
    Func<Collider, bool> triggerExitCall = null,
    Action callActivateCall = null,
    Action callDeactivateCall = null,
    Action callRemovedCall = null)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }
        if (mCalls == null)
        {
            mCalls = new List<Call>();
        }

        // Built at call time, so its callback lists are fixed before the insertion is queued.
        Call call = CreateCall(id, condition);

        if (updateCall != null)
        {
            call.updateCalls = new List<Func<float, bool>>();
            call.updateCalls.Add(updateCall);
        }

        if (guiCall != null)
        {
            call.guiCalls = new List<Func<bool>>();
            call.guiCalls.Add(guiCall);
        }

        if (fixedUpdateCall != null)
        {
            call.fixedUpdateCalls = new List<Func<float, bool>>();
            call.fixedUpdateCalls.Add(fixedUpdateCall);
        }

        if (lateUpdateCall != null)
        {
            call.lateUpdateCalls = new List<Func<float, bool>>();
            call.lateUpdateCalls.Add(lateUpdateCall);
        }

        if (collisionEnterCall != null)
        {
            call.collisionEnterCalls = new List<Func<Collision, bool>>();
            call.collisionEnterCalls.Add(collisionEnterCall);
        }

        if (collisionStayCall != null)
        {
            call.collisionStayCalls = new List<Func<Collision, bool>>();
            call.collisionStayCalls.Add(collisionStayCall);
        }

        if (collisionExitCall != null)
        {
            call.collisionExitCalls = new List<Func<Collision, bool>>();
            call.collisionExitCalls.Add(collisionExitCall);
        }

        if (triggerEnterCall != null)
        {
            call.triggerEnterCalls = new List<Func<Collider, bool>>();
            call.triggerEnterCalls.Add(triggerEnterCall);
        }

        if (triggerStayCall != null)
        {
            call.triggerStayCalls = new List<Func<Collider, bool>>();
            call.triggerStayCalls.Add(triggerStayCall);
        }

        if (triggerExitCall != null)
        {
            call.triggerExitCalls = new List<Func<Collider, bool>>();
            call.triggerExitCalls.Add(triggerExitCall);
        }

        if (callActivateCall != null)
        {
            call.callActivateCalls = new List<Action>();
            call.callActivateCalls.Add(callActivateCall);
        }

        if (callDeactivateCall != null)
        {
            call.callDeactivateCalls = new List<Action>();
            call.callDeactivateCalls.Add(callDeactivateCall);
        }

        if (callRemovedCall != null)
        {
            call.callRemovedCalls = new List<Action>();
            call.callRemovedCalls.Add(callRemovedCall);
        }


        // Same lookup as the bare AddBefore; only the first entry with the matching id is used.
        reflects.Add(() =>
        {

            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == before)
                {
                    mCalls.Insert(i, call);
                    return;
                }
            }

            mCalls.Add(call);
        });

    }
    #endregion

    #region Add Update

    /// <summary>
    /// Queues attaching one more update callback to the first entry with this id, creating its list
    /// if needed. mCalls is not created here because the queued action only runs from Update, after
    /// Start. Callbacks run in the order they were attached.
    /// </summary>
    public void AddUpdate(string id, Func<float, bool> updateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].updateCalls == null)
                    {
                        mCalls[i].updateCalls = new List<Func<float, bool>>();
                    }

                    mCalls[i].updateCalls.Add(updateCall);
                    return;
                }
            }

            // Reached only when no entry has this id when the queue runs, for example when the
            // entry was removed earlier in the same batch; the callback is then dropped.
            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region Add GUI

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for GUI callbacks; an unknown id logs an error
    /// and drops the callback.
    /// </summary>
    public void AddGUI(string id, Func<bool> guiCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].guiCalls == null)
                    {
                        mCalls[i].guiCalls = new List<Func<bool>>();
                    }

                    mCalls[i].guiCalls.Add(guiCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }
    #endregion

    #region Add FixedUpdate

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for fixed-update callbacks.
    /// </summary>
    public void AddFixedUpdate(string id, Func<float, bool> fixedUpdateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].fixedUpdateCalls == null)
                    {
                        mCalls[i].fixedUpdateCalls = new List<Func<float, bool>>();
                    }

                    mCalls[i].fixedUpdateCalls.Add(fixedUpdateCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }
    #endregion

    #region Add LateUpdate

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for late-update callbacks.
    /// </summary>
    public void AddLateUpdate(string id, Func<float, bool> lateUpdateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].lateUpdateCalls == null)
                    {
                        mCalls[i].lateUpdateCalls = new List<Func<float, bool>>();
                    }

                    mCalls[i].lateUpdateCalls.Add(lateUpdateCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }
    #endregion

    #region Add CollisionEnter

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for collision-enter callbacks.
    /// </summary>
    public void AddCollisionEnter(string id, Func<Collision, bool> collisionEnterCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].collisionEnterCalls == null)
                    {
                        mCalls[i].collisionEnterCalls = new List<Func<Collision, bool>>();
                    }

                    mCalls[i].collisionEnterCalls.Add(collisionEnterCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }
    #endregion

    #region Add CollisionStay

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for collision-stay callbacks.
    /// </summary>
    public void AddCollisionStay(string id, Func<Collision, bool> collisionStayCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].collisionStayCalls == null)
                    {
                        mCalls[i].collisionStayCalls = new List<Func<Collision, bool>>();
                    }

                    mCalls[i].collisionStayCalls.Add(collisionStayCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region Add CollisionExit

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for collision-exit callbacks.
    /// </summary>
    public void AddCollisionExit(string id, Func<Collision, bool> collisionExitCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].collisionExitCalls == null)
                    {
                        mCalls[i].collisionExitCalls = new List<Func<Collision, bool>>();
                    }

                    mCalls[i].collisionExitCalls.Add(collisionExitCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region Add TriggerEnter

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for trigger-enter callbacks.
    /// </summary>
    public void AddTriggerEnter(string id, Func<Collider, bool> triggerEnterCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].triggerEnterCalls == null)
                    {
                        mCalls[i].triggerEnterCalls = new List<Func<Collider, bool>>();
                    }

                    mCalls[i].triggerEnterCalls.Add(triggerEnterCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region Add TriggerStay

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for trigger-stay callbacks.
    /// </summary>
    public void AddTriggerStay(string id, Func<Collider, bool> triggerStayCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].triggerStayCalls == null)
                    {
                        mCalls[i].triggerStayCalls = new List<Func<Collider, bool>>();
                    }

                    mCalls[i].triggerStayCalls.Add(triggerStayCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region Add TriggerExit

    /// <summary>
    /// Same queued lookup-and-append as AddUpdate, for trigger-exit callbacks.
    /// </summary>
    public void AddTriggerExit(string id, Func<Collider, bool> triggerExitCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].triggerExitCalls == null)
                    {
                        mCalls[i].triggerExitCalls = new List<Func<Collider, bool>>();
                    }

                    mCalls[i].triggerExitCalls.Add(triggerExitCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region Add CallStart

    /// <summary>
    /// Queues attaching an activate hook. Unlike the other Add methods, it also runs the hook at
    /// once when the target entry is already active, so a hook attached late still sees the current
    /// activation.
    /// </summary>
    public void AddCallActivate(string id, Action callActivateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].callActivateCalls == null)
                    {
                        mCalls[i].callActivateCalls = new List<Action>();
                    }

                    mCalls[i].callActivateCalls.Add(callActivateCall);

                    // The active entry is matched by id rather than by reference, and the hook
                    // runs during PreProcess, before DecideStep may switch entries in the same
                    // frame.
                    if(preCall != null && mCalls[i].id == preCall.id)
                    {
                        callActivateCall();
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region Add CallEnd

    /// <summary>
    /// Queues attaching a deactivate hook; it first runs the next time this entry ends through
    /// FinalizeCall, whether from a false callback, a switch or RemoveCall.
    /// </summary>
    public void AddCallDeactivate(string id, Action callDeactivateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].callDeactivateCalls == null)
                    {
                        mCalls[i].callDeactivateCalls = new List<Action>();
                    }

                    mCalls[i].callDeactivateCalls.Add(callDeactivateCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region Add CallRemoved

    /// <summary>
    /// Queues attaching a removed hook, which runs from RemoveCall or OnDestroy.
    /// </summary>
    public void AddCallRemoved(string id, Action callRemovedCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].callRemovedCalls == null)
                    {
                        mCalls[i].callRemovedCalls = new List<Action>();
                    }

                    mCalls[i].callRemovedCalls.Add(callRemovedCall);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #endregion

    #region function models - remove

    #region RemoveCall

    /// <summary>
    /// Queues removing the first entry with this id. If it is active it is ended first, so its
    /// deactivate hooks run before its removed hooks, and the next Update selects again. Entries
    /// behind it move one index forward.
    /// </summary>
    public void RemoveCall(string id)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {

            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    // Reference comparison, so only this exact entry is ended, not another entry
                    // that shares its id.
                    if(preCall == mCalls[i])
                    {
                        FinalizeCall();
                    }

                    if(mCalls[i].callRemovedCalls != null)
                    {
                        for(int j = 0; j < mCalls[i].callRemovedCalls.Count; j++)
                        {
                            mCalls[i].callRemovedCalls[j]();
                        }
                    }

                    // Removal uses the index found above; the loop returns immediately, so the
                    // shifted indices are never visited.
                    mCalls.RemoveAt(i);
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveUpdate

    /// <summary>
    /// Queues removing one update callback from the first entry with this id. Delegates are
    /// compared with delegate equality (same method and same target), so the caller must pass a
    /// delegate equal to the one that was added; only the first match is removed.
    /// </summary>
    public void RemoveUpdate(string id, Func<float, bool> updateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].updateCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].updateCalls.Count; j++)
                        {
                            // When the same delegate was attached more than once, one call removes
                            // one copy.
                            if (mCalls[i].updateCalls[j] == updateCall)
                            {
                                mCalls[i].updateCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    // A known id with no matching delegate returns silently; only an unknown id
                    // logs an error.
                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveGUI

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for GUI callbacks.
    /// </summary>
    public void RemoveGUI(string id, Func<bool> guiCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].guiCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].guiCalls.Count; j++)
                        {
                            if (mCalls[i].guiCalls[j] == guiCall)
                            {
                                mCalls[i].guiCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveFixedUpdate

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for fixed-update callbacks.
    /// </summary>
    public void RemoveFixedUpdate(string id, Func<float, bool> fixedUpdateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].fixedUpdateCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].fixedUpdateCalls.Count; j++)
                        {
                            if (mCalls[i].fixedUpdateCalls[j] == fixedUpdateCall)
                            {
                                mCalls[i].fixedUpdateCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveLateUpdate

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for late-update callbacks.
    /// </summary>
    public void RemoveLateUpdate(string id, Func<float, bool> lateUpdateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].lateUpdateCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].lateUpdateCalls.Count; j++)
                        {
                            if (mCalls[i].lateUpdateCalls[j] == lateUpdateCall)
                            {
                                mCalls[i].lateUpdateCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveCollisionEnter

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for collision-enter callbacks.
    /// </summary>
    public void RemoveCollisionEnter(string id, Func<Collision, bool> collisionEnterCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].collisionEnterCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].collisionEnterCalls.Count; j++)
                        {
                            if (mCalls[i].collisionEnterCalls[j] == collisionEnterCall)
                            {
                                mCalls[i].collisionEnterCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveCollisionStay

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for collision-stay callbacks.
    /// </summary>
    public void RemoveCollisionStay(string id, Func<Collision, bool> collisionStayCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].collisionStayCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].collisionStayCalls.Count; j++)
                        {
                            if (mCalls[i].collisionStayCalls[j] == collisionStayCall)
                            {
                                mCalls[i].collisionStayCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveCollisionExit

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for collision-exit callbacks.
    /// </summary>
    public void RemoveCollisionExit(string id, Func<Collision, bool> collisionExitCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].collisionExitCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].collisionExitCalls.Count; j++)
                        {
                            if (mCalls[i].collisionExitCalls[j] == collisionExitCall)
                            {
                                mCalls[i].collisionExitCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveTriggerEnter

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for trigger-enter callbacks.
    /// </summary>
    public void RemoveTriggerEnter(string id, Func<Collider, bool> triggerEnterCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].triggerEnterCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].triggerEnterCalls.Count; j++)
                        {
                            if (mCalls[i].triggerEnterCalls[j] == triggerEnterCall)
                            {
                                mCalls[i].triggerEnterCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveTriggerStay

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for trigger-stay callbacks.
    /// </summary>
    public void RemoveTriggerStay(string id, Func<Collider, bool> triggerStayCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].triggerStayCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].triggerStayCalls.Count; j++)
                        {
                            if (mCalls[i].triggerStayCalls[j] == triggerStayCall)
                            {
                                mCalls[i].triggerStayCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveTriggerExit

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for trigger-exit callbacks.
    /// </summary>
    public void RemoveTriggerExit(string id, Func<Collider, bool> triggerExitCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].triggerExitCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].triggerExitCalls.Count; j++)
                        {
                            if (mCalls[i].triggerExitCalls[j] == triggerExitCall)
                            {
                                mCalls[i].triggerExitCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveCallStart

    /// <summary>
    /// Removes a stored activate hook; unlike AddCallActivate it does nothing for the entry's
    /// current activation.
    /// </summary>
    public void RemoveCallActivate(string id, Action callActivateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].callActivateCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].callActivateCalls.Count; j++)
                        {
                            if (mCalls[i].callActivateCalls[j] == callActivateCall)
                            {
                                mCalls[i].callActivateCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region RemoveCallEnd

    /// <summary>
    /// Once the queue has run, the hook is no longer called when this entry ends.
    /// </summary>
    public void RemoveCallDeactivate(string id, Action callDeactivateCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].callDeactivateCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].callDeactivateCalls.Count; j++)
                        {
                            if (mCalls[i].callDeactivateCalls[j] == callDeactivateCall)
                            {
                                mCalls[i].callDeactivateCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region AddCallRemoved

    /// <summary>
    /// Same queued lookup-and-remove as RemoveUpdate, for removed hooks.
    /// </summary>
    public void RemoveCallRemoved(string id, Action callRemovedCall)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    if (mCalls[i].callRemovedCalls != null)
                    {
                        for (int j = 0; j < mCalls[i].callRemovedCalls.Count; j++)
                        {
                            if (mCalls[i].callRemovedCalls[j] == callRemovedCall)
                            {
                                mCalls[i].callRemovedCalls.RemoveAt(j);
                                return;
                            }
                        }
                    }

                    return;
                }
            }

            Debug.LogError("non-declared call name: " + id);
        });

    }

    #endregion

    #region PermitCall

    /// <summary>
    /// Queues setting the permit bit of the first entry with this id, letting DecideStep select it
    /// in this frame's pass even if its condition is false. The bit is cleared at the end of that
    /// same PreProcess, and it still cannot displace an active entry that stands in front of it.
    /// </summary>
    public void PermitCall(string id)
    {
        if (reflects == null)
        {
            reflects = new List<Action>();
        }

        reflects.Add(() =>
        {
            for (int i = 0; i < mCalls.Count; i++)
            {
                if (mCalls[i].id == id)
                {
                    permitFlag |= 1 << (i - 1);
                    return;
                }
            }

            // An unknown id is ignored here without the error log that the other queued methods
            // write.
            return;

        });
    }

    #endregion

    #endregion
}
