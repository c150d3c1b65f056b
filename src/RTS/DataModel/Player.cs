/*
 * Holds a side's color string, score and owned settlements; one shared Neutral instance, compared
 * by reference, stands for unowned settlements.
 */
using System.Collections.Generic;

namespace RTS.DataModel
{
    public class Player : IPlayer
    {
        public static readonly Player Neutral = new Player("#ffffff");
        public int Score { get; protected set; }
        public string Color { get; protected set; }

        protected List<ISettlement> conqueredSettlements = new List<ISettlement>();
        public List<ISettlement> ConqueredSettlements { 
            // Returns the live list, which callers edit directly.
            get => conqueredSettlements; 
        }

        public Player(string color)
        {
            Score = 0;
            Color = color;
            conqueredSettlements = new List<ISettlement>();
        }
    }
}
