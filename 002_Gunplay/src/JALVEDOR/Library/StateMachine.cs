/*
 * Holds states registered under ids and moves between them one step per UpdateMachine call: a
 * start or change request only records the next state, the following update exits the old state
 * and enters the new one, and later updates run the current state's OnProcess. Four events bracket
 * each exit and entry so observers can act around the state's own hooks. internalState tracks
 * whether the machine is idle, running or has a change pending.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALVEDOR.Library
{
    /// <summary>
    /// Implements a simple state machine.
    /// Use an enum like object as the pStateId type.
    /// The state machine will not change state unless it is run for the first time using StartMachine or unless ChangeState is called.
    /// Events for entering and leaving states in case you need to do some general initialization or cleanup.
    /// </summary>
    public class StateMachine<TStateId>
    {
        /// <summary>
        /// None means not started or disposed, Changing means nextState is waiting to be entered,
        /// and Processing means the current state runs on each update.
        /// </summary>
        private enum InternalState
        {
            None,
            Processing,
            Changing,
        }

        public delegate void StateChangeEventCallback(IState pState);

        public event StateChangeEventCallback EnteringState;
        public event StateChangeEventCallback StateEntered;
        public event StateChangeEventCallback LeavingState;
        public event StateChangeEventCallback StateLeft;

        public StateMachine()
        {
            stateMap = new Dictionary<TStateId, IState>();
            internalState = InternalState.None;
            currentState = null;
            nextState = null;
        }

        /// <summary>
        /// Stays null until the first UpdateMachine after StartMachine.
        /// </summary>
        public IState CurrentState { get { return currentState; } }
        /// <summary>
        /// Call this when you are done with the state machine. The dispose methods of all the states will be called and the machine will stop.
        /// </summary>
        public void Dispose()
        {
            foreach (var state in stateMap.Values)
            {
                state.Dispose();
            }

            // States stay in the map after their Dispose, and the machine returns to None, so
            // StartMachine is accepted again.
            internalState = InternalState.None;
            currentState = null;
            nextState = null;
        }

        /// <summary>
        /// True in every state but Processing, including before the machine has started.
        /// </summary>
        public bool IsChangingState { get { return !(internalState == InternalState.Processing); } }
        /// <summary>
        /// Real time, unaffected by Time.timeScale, and captured only when StartMachine succeeds.
        /// </summary>
        public float StartTimestamp { get; private set; }
        /// <summary>
        /// Adds a new state which can be retrieved using using its id.
        /// </summary>
        public void AddState(TStateId pStateId, IState pState)
        {
            // The assert only reports a duplicate; the indexer then replaces the earlier state
            // under that id.
            Debug.Assert(!stateMap.ContainsKey(pStateId), "A state already exists with ID " + pStateId);
            stateMap[pStateId] = pState;
        }

        /// <summary>
        /// This will start the machine. It will not process until its first run.
        /// </summary>
        public void StartMachine(TStateId pStateId)
        {
            Debug.Assert(internalState == InternalState.None, "State Machine was already started.");
            bool exists = stateMap.ContainsKey(pStateId);
            if (exists)
            {
                nextState = stateMap[pStateId];
                internalState = InternalState.Changing;
                StartTimestamp = Time.realtimeSinceStartup;
            }
            else
            {
                // internalState stays None here, so updates do nothing until a later start
                // succeeds.
                Debug.LogError("Can't start the machine with state " + pStateId
                    + ". It does not exist. StateMachine will not start");
            }
        }

        /// <summary>
        /// Get a state object
        /// </summary>
        public IState GetState(TStateId pStateId)
        {
            if (stateMap.ContainsKey(pStateId))
            {
                return stateMap[pStateId];
            }

            return null;
        }

        /// <summary>
        /// Change to a new state by using the id. The change will not be executed until the state machine is updated.
        /// </summary>
        public void ChangeToState(TStateId pStateId)
        {
            // The assert only reports; a known id still sets Changing, so an unstarted machine
            // begins running from this state without StartTimestamp being set.
            Debug.Assert(!(internalState == InternalState.None), "State Machine Was not Started.");
            bool exists = stateMap.ContainsKey(pStateId);
            if (exists)
            {
                // Requests made before the next update overwrite each other; only the last one is
                // entered.
                nextState = stateMap[pStateId];
                internalState = InternalState.Changing;
            }
            else
            {
                Debug.LogError("Can't change state. State with ID " + pStateId + " does not exist. Discarding change.");
            }
        }

        /// <summary>
        /// Used to update the state machine and the current state. OnEnter and OnExit methods will be called for states that are entered or exited.
        /// </summary>
        public void UpdateMachine()
        {
            // None matches no case, so an unstarted machine does nothing.
            switch (internalState)
            {
                case InternalState.Changing:
                    {
                        if (currentState != null)
                        {
                            // On a change the order is LeavingState, OnExit, StateLeft, then
                            // EnteringState, OnEnter, StateEntered; the new state's OnProcess
                            // first runs on the following update.
                            OnLeavingState(currentState);
                            currentState.OnExit();
                            OnStateLeft(currentState);
                        }

                        currentState = nextState;
                        nextState = null;
                        // Set to Processing before OnEnter, so a ChangeToState call from inside
                        // OnEnter marks Changing again and is carried out on the next update
                        // instead of being lost.
                        internalState = InternalState.Processing;

                        if (currentState != null)
                        {
                            OnEnteringState(currentState);
                            currentState.OnEnter();
                            OnStateEntered(currentState);
                        }
                        break;
                    }
                case InternalState.Processing:
                    {
                        if (currentState != null)
                        {
                            currentState.OnProcess();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Each raiser checks for null because an event with no subscribers is null.
        /// </summary>
        private void OnEnteringState(IState pState)
        {
            if (EnteringState != null)
            {
                EnteringState(pState);
            }
        }

        private void OnStateEntered(IState pState)
        {
            if (StateEntered != null)
            {
                StateEntered(pState);
            }
        }

        private void OnLeavingState(IState pState)
        {
            if (LeavingState != null)
            {
                LeavingState(pState);
            }
        }

        private void OnStateLeft(IState pState)
        {
            if (StateLeft != null)
            {
                StateLeft(pState);
            }
        }

        private Dictionary<TStateId, IState> stateMap;
        private InternalState internalState;
        private IState currentState;
        private IState nextState;
    }
}
