/*
 * Defines a base state bound to an owner of type T, whose enable, create, enter, update and exit
 * hooks do nothing until a subclass overrides them. It also defines a holder that maps
 * CharacterStates values to such states, one state per value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelviRio
{
    public class SMState<T>
    {
        public T owner;

        public bool triggerInput;

        public SMState(T newOwner)
        {
            owner = newOwner;
        }

        public virtual void EnableState()
        {

        }

        public virtual void CreateState()
        {

        }

        public virtual void StateEnter()
        {

        }

        public virtual void StateUpdate()
        {

        }

        public virtual void StateExit()
        {

        }
    }

    public class SMStateData<T>
    {
        public Dictionary<CharacterStates, SMState<T>> stateList = new Dictionary<CharacterStates, SMState<T>>();
        bool showDebugWarnings;

        public SMStateData(T owner)
        {
        }
    }
}
