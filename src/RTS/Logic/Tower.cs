/*
 * Ties a scene tower to its Settlement: grows its garrison on a timer while owned, spawns pooled
 * units from the gate on release, and counts entering enemy units against the garrison. Clicks
 * select own towers or send selected towers' units, and conquests move the settlement between the
 * players' lists.
 */
using RTS.Logic;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RTS.Logic
{
    public class Tower : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private GameManager gameManager;

        [SerializeField]
        private StartOptions start;

        [SerializeField]
        private Transform gate;

        public DataModel.Settlement Settlement { get { return settlement; } }

        private RTS.DataModel.Settlement settlement;

        public Vector3 TargetTower { get; set; }
        public bool IsPlaying { get; set; } = false;

        public GameManager GameManager
        {
            get => gameManager;
        }

        /// <summary>
        /// Selected settlements among the player's conquered list; they form the attack group when
        /// another tower is clicked.
        /// </summary>
        List<DataModel.ISettlement> MySettlements
        {
            get
            {
                return gameManager.Player.ConqueredSettlements
                    .Where(tower => tower.Selected)
                    .ToList();
            }
        }

        bool IsOwner
        {
            get
            {
                // False until a settlement and owner exist; only the human player's towers count,
                // so AI and neutral towers take the attack branch on click.
                if(settlement == null || settlement.Owner == null)
                {
                    return false;
                }
                return Settlement.Owner == GameManager.Player;
            }
        }

        void Awake()
        {
            // Built in Awake so components that subscribe in Start, such as the UI and material
            // controllers, find it ready.
            settlement = new DataModel.Settlement(transform.position.ToPosition());
            settlement.OnMinionsReleased += Settlement_OnMinionsReleased;
            settlement.OnConquered += Settlement_OnConquered;
            start.OnStarted += Start_OnStarted;
            Start_OnStarted();
        }

        private void Settlement_OnConquered(DataModel.IPlayer obj)
        {
            if (!IsPlaying)
            {
                return;
            }
            // Nothing is recorded until both players exist, which is why GameManager adds the
            // player's first tower itself.
            if (gameManager.AI != null && gameManager.Player != null)
            {
                if (gameManager.AI == obj)
                {
                    if(gameManager.Player.ConqueredSettlements.Contains(Settlement))
                    {
                        gameManager.Player.ConqueredSettlements.Remove(Settlement);
                    }
                }
                else if (gameManager.Player == obj)
                {
                    if (gameManager.AI.ConqueredSettlements.Contains(Settlement))
                    {
                        gameManager.AI.ConqueredSettlements.Remove(Settlement);
                    }
                }
                obj.ConqueredSettlements.Add(Settlement);
            }
        }

        private void Start_OnStarted()
        {
            IsPlaying = true;
            // Stopping the named coroutine first keeps a repeated start from running two
            // generation loops.
            StopCoroutine("CreateMinion");
            StartCoroutine("CreateMinion");
        }

        private void Settlement_OnMinionsReleased(int count)
        {
            StartCoroutine(ReleaseMinions(count));
        }

        private IEnumerator ReleaseMinions(int count)
        {
            Debug.Log("COUNT -> " + count, gameObject);
            for (int i = 0; i < count; i++)
            {
                // The pool is looked up per unit, so it follows the current owner; one unit leaves
                // per frame, heading from the gate to the settlement's TargetTower.
                gameManager.GetPooleableBehaviour(Settlement.Owner).Get().GetComponent<Creature>().CallToArms(gate.position, Settlement.TargetTower.ToVector3());
                yield return new WaitForEndOfFrame();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsOwner)
            {
                settlement.Selected = !settlement.Selected;
            } else
            {
                TargetTower = transform.position;
                // Any other tower: every selected player tower targets this one and releases all
                // but one unit.
                MySettlements.ForEach(s =>
                {
                    s.TargetTower = transform.position.ToPosition();
                    s.ReleaseAllMinions();
                });
                
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if(other.tag == "Minion")
            {
                Creature creature = other.GetComponent<Creature>();
                // AI units count for the AI; any other owner for the player.
                var player = creature.Owner == Creature.CreatureOwner.AI ? gameManager.AI : gameManager.Player;
                // Units of the current owner pass through; an enemy unit is deactivated, which
                // returns it to its pool, and costs the garrison one unit.
                if (Settlement.Owner != player)
                {
                    other.gameObject.SetActive(false);
                    Settlement.PlaceMinion(player);

                }
            }
        }

        IEnumerator CreateMinion()
        {
            while (IsPlaying)
            {
                yield return new WaitForSeconds(settlement.MinionGenerationTime);
                // Neutral towers wait without growing; the owner is checked each tick, so growth
                // starts right after a conquest.
                if (settlement.Owner != DataModel.Player.Neutral)
                {
                    settlement.GenerateMinion();
                }
            }
        }
    }
}
