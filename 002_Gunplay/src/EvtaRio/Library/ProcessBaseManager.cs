/*
 * MonoBehaviour that owns a StateMachine keyed by TState. Subclasses create the machine with
 * base.Awake() and register their states in their own Awake. Start starts the machine at the state
 * given to SetInitialState, or at the enum's first value when none was given; Update runs the
 * machine every frame.
 */
using JALVEDOR.Library;
using UnityEngine;

namespace EvtaRio.Library
{
    public class ProcessBaseManager<TState> : MonoBehaviour
    {
        protected StateMachine<TState> stateMachine;
        private TState initialState;

        protected void Awake()
        {
            stateMachine = new StateMachine<TState>();
        }

        protected void Start()
        {
            stateMachine.StartMachine(initialState);
        }

        protected void Update()
        {
            stateMachine.UpdateMachine();
        }

        public void SetInitialState(TState pState)
        {
            initialState = pState;
        }

        public void ChangeState(TState pState)
        {
            stateMachine.ChangeToState(pState);
        }

        public IState GetState(TState pState)
        {
            return stateMachine.GetState(pState);
        }
    }
}
