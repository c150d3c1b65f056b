/*
 * Models a settlement's owner, unit count and selection, raising an event for each change.
 * GenerateMinion grows the count up to MaxCapacity, ReleaseMinions sends units out, and
 * PlaceMinion removes one per enemy arrival, conquering at zero. Tower drives these calls while UI
 * and selection components listen.
 */
using Global.DataModel;
using System;
using UnityEngine;

namespace RTS.DataModel
{
    public class Settlement : ISettlement, ISelectable, IPositionable
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does nothing.
        /// </summary>
        public event Action OnEmpty = () => { };
        public event Action OnFull = () => { };
        public event Action<IPlayer> OnConquered = a => { };
        public event Action OnBuffTimedOut = () => { };
        public event Action OnBuffReloaded = () => { };
        public event Action<int> OnMinionsReleased=a => { };
        public event Action OnSelected = () => { };
        public event Action OnDeselected = () => { };
        public event Action OnMaxCapacityReached = () => { };
        public event Action<int> OnCurrentCapacityChanged=a => { };
        public event Action OnMinionReleased=() => { };

        public IPlayer Owner { get; set; }
        public IBuff Buff { get; set; }
        public int CurrentCapacity { get; set; }
        public int MaxCapacity { get; protected set; }
        public float MinionGenerationTime { get; protected set; }
        private bool selected;
        public bool Selected
        {
            get => selected;
            // Raises OnSelected or OnDeselected on every assignment, even when the value is
            // unchanged.
            set
            {
                selected = value;
                if (selected)
                {
                    OnSelected();
                }
                else
                {
                    OnDeselected();
                }
            }
        }

        public Position Position { get; set; }
        public RTS.DataModel.Position TargetTower { get; set; }

        public Settlement(Position pos, IPlayer player = null, int maxCapacity = 150, float minionGenerationTime = 1.0f)
        {
            if (player == null)
            {
                player = Player.Neutral;
            }
            Position = pos;
            CurrentCapacity = 10;
            Owner = player;
            MaxCapacity = maxCapacity;
            MinionGenerationTime = minionGenerationTime;
        }

        public void GenerateMinion()
        {
            // A full settlement stays at MaxCapacity and raises OnMaxCapacityReached on each
            // further tick instead.
            if (CurrentCapacity < MaxCapacity)
            {
                CurrentCapacity++;
                OnCurrentCapacityChanged(CurrentCapacity);
            }
            else
            {
                OnMaxCapacityReached();
            }
        }

        public void ReleaseAllMinions()
        {
            // One unit stays home: with 10 units, 9 leave and 1 remains.
            ReleaseMinions(CurrentCapacity - 1);

        }

        public void ReleaseMinions(int minionsCount)
        {
            // A request larger than the count is cut to one less than it, so asking 20 of 10
            // releases 9; asking exactly 10 releases all.
            if (minionsCount > CurrentCapacity)
            {
                minionsCount = CurrentCapacity - 1;            
            }
            // A settlement left with no units releases none, rather than a negative count.
            minionsCount = Math.Max(minionsCount, 0);
            // Listeners get the count before it is subtracted; Tower spawns that many units.
            OnMinionsReleased(minionsCount);
            CurrentCapacity -= minionsCount;
            OnCurrentCapacityChanged(CurrentCapacity);

        }

        public void Conquer(IPlayer player)
        {
            Owner = player;
            OnConquered(player);
        }

        public void PlaceMinion(IPlayer player)
        {
            // With 1 unit left, one enemy arrival takes the count to 0 and hands the settlement to
            // that player before the new count is announced.
            if (--CurrentCapacity <= 0)
            {
                Conquer(player);
            }
            OnCurrentCapacityChanged(CurrentCapacity);

        }
    }
}
