/*
 * Wraps a data-model creature in a scene object that, once switched on by CallToArms, steers its
 * NavMeshAgent toward TargetPosition each frame while the model reports it active. Each enable
 * builds a fresh model, subscribes to its events, releases it and schedules deactivation after ten
 * seconds; disabling clears the target and drops the model.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using RTS.DataModel;
using TMPro;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace RTS.Logic
{
    public class Creature : MonoBehaviour
    {
        public enum CreatureOwner { AI, Player}

        private RTS.DataModel.Creature creature;
        private NavMeshAgent navMeshAgent;

        [SerializeField] private CreatureOwner owner;

        public Vector3 TargetPosition { get; set; }

        public CreatureOwner Owner { get { return owner; } }

        private void OnEnable()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();

            // The model exists only while the object is enabled, because OnDisable sets it to
            // null.
            creature = new RTS.DataModel.Creature();
            creature.OnReachedTarget -= Creature_OnReachedTarget;
            creature.OnReleased -= Creature_OnReleased;
            creature.OnReachedTarget += Creature_OnReachedTarget;
            creature.OnReleased += Creature_OnReleased;
            creature.ReleaseCreature();

            // The string must match Deactivate's name for the ten-second timeout to fire.
            Invoke("Deactivate", 10);
        }

        public void CallToArms(Vector3 originPosition, Vector3 position){
            // Placement and target are set before activation, so the first Update already steers
            // toward the new target.
            transform.position = originPosition;
            TargetPosition = position;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            if (creature.IsActive)
            {
                if (navMeshAgent != null)
                    navMeshAgent.SetDestination(TargetPosition);
            }
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            TargetPosition = Vector3.zero;
            creature.OnReachedTarget -= Creature_OnReachedTarget;
            creature.OnReleased -= Creature_OnReleased;
            creature = null;
        }

        public void ReachedTarget(ISettlement settlement)
        {
            creature.HideCreature(settlement);
        }

        private void Creature_OnReleased()
        {
        }

        private void Creature_OnReachedTarget(ISettlement settlement)
        {
        }
    }
}
