/*
 * Base for components that run one method on a chosen Unity event: Awake, Start, OnEnable or
 * every Update.
 */
using UnityEngine;

namespace VALRABEX.Utils
{
    public abstract class RunOnState : MonoBehaviour
    {
        public enum RunState { Awake, Start, OnEnable, Update }

        public RunState runOn = RunState.Update;

        public abstract void RunMethod();

        public void Awake()
        {
            Run(RunState.Awake);
        }

        protected void Start()
        {
            Run(RunState.Start);
        }

        protected void OnEnable()
        {
            Run(RunState.OnEnable);
        }

        protected void Update()
        {
            Run(RunState.Update);
        }

        private void Run(RunState state)
        {
            if (runOn == state)
            {
                RunMethod();
            }
        }
    }
}
