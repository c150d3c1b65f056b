/*
 * Flags whether a unit is out and reports release or arrival through two public callbacks that
 * start as empty lambdas, so invoking them needs no subscriber.
 */
using System;
using UnityEngine;

namespace RTS.DataModel
{
    public class Creature
    {
        public bool IsActive { get; private set; } = false;
        public Action OnReleased = () => { };
        public Action<ISettlement> OnReachedTarget = a => { };

        public void ReleaseCreature()
        {
            IsActive = true;
            OnReleased();
        }

        public void HideCreature(ISettlement settlementReached)
        {
            IsActive = false;
            OnReachedTarget(settlementReached);
        }

    }
}
