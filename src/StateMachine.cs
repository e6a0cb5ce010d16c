/*
 * Runs string-named states as delegates. AddState stores a state's per-frame delegate under its
 * name, and optional enter and exit delegates under the name plus "_Enter" and "_Exit".
 * TargetState calls the old state's exit, then the new state's enter, and points Run at the new
 * state's delegate; StateUpdate calls Run. TargetState must run at least once after states are
 * added, because StateUpdate invokes Run without a null check.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StateMachine
{
    [Space(5f)]
    [Header("Character States")]
    public Dictionary<string, DelegateMethod> stateList = new Dictionary<string, DelegateMethod>();

    public string activeState;
    public string previousState;

    public delegate void DelegateMethod ();
    public DelegateMethod Run;

    public void StateUpdate ()
    {
        // With no states, Run is only replaced by a logging delegate and is not called, so nothing
        // runs this frame.
        if (stateList.Count <= 0) 
        {
            Run = delegate
            {
                Debug.Log("State Machine is Empty!");
            };
        } 
        else
        {
            Run();
        }
    }

    public void AddState(string key, DelegateMethod stateUpdate, DelegateMethod stateEnter = null, DelegateMethod stateExit = null)
    {
        if(stateList == null)
        {
            stateList = new Dictionary<string,DelegateMethod>();
        }

        // Dictionary.Add throws on a key already present, so adding a state twice fails. Adding a
        // state whose name equals another state's "_Enter" or "_Exit" entry also fails.
        stateList.Add(key, stateUpdate);

        if (stateEnter != null)
        {
            stateList.Add(key + "_Enter", stateEnter);
        }

        if (stateExit != null)
        {
            stateList.Add(key + "_Exit", stateExit);
        }
    }

    public void TargetState(string targetState)
    {
        if (stateList.Count > 0)
        {
            if (HasState(targetState))
            {
                // Retargeting the current state skips exit and enter, but Run is still reassigned
                // below.
                if(targetState != activeState)
                {
                    // On the first transition there is no previous state to exit.
                    if(string.IsNullOrEmpty(activeState) == false)
                    {
                        ExitState();
                    }

                    previousState = activeState;
                    activeState = targetState;

                    EnterState();
                }

                Run = stateList[activeState];
            }
            else
            {
                Debug.Log(targetState + " does not exist in state machine");
            }
        }
        else
        {
            Debug.Log("State Machine is Empty");
        }
    }

    /** Returns if the current state is the target state. **/
    public bool IsState(string state)
    {
        if (activeState == state)
        {
            return true;
        }

        return false;
    }

    /** Returns if the target state already exist in the list. **/
    public bool HasState(string state)
    {
        if (stateList.ContainsKey(state))
        {
            return true;
        }

        return false;
    }

    public void EnterState()
    {
        if (stateList.ContainsKey(activeState + "_Enter"))
        {
            stateList[activeState + "_Enter"]();
        }
        else
        {
            Debug.Log(activeState +" does not have enter state.");
        }
    }

    public void ExitState()
    {
        if (stateList.ContainsKey(activeState + "_Exit"))
        {
            stateList[activeState + "_Exit"]();
        }
        else
        {
            Debug.Log(activeState + " does not have exit state.");
        }
    }    
}
