/*
 * Sets up a match and watches for its end. Start resets every tower to neutral and empty, gives
 * the player and the AI one different random tower with 10 units each, and maps each side to its
 * unit pool; Update loads the win or loss scene.
 */
using RTS.DataModel;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RTS.Logic
{
    public class GameManager : MonoBehaviour
    {
        public IPlayer Player { get; private set; }
        [SerializeField] private PooleableBehaviour humans;
        [SerializeField] private PooleableBehaviour orcs;

        [SerializeField]
        private List<Tower> settlements = new List<Tower>();

        public IPlayer AI { get; private set; }

        private Dictionary<IPlayer, PooleableBehaviour> players = new Dictionary<IPlayer, PooleableBehaviour>();
        // Start is called before the first frame update
        void Start()
        {
            foreach (Tower settlement in settlements)
            {
                settlement.Settlement.Owner = RTS.DataModel.Player.Neutral;
                settlement.Settlement.CurrentCapacity = 0;

            }

            Player = new RTS.DataModel.Player(Color.blue.ToString());
            // Shuffle reorders the serialized list itself, so the tower order changes for the rest
            // of the match.
            Tower MyTower = settlements.Shuffle().FirstOrDefault();
            // Recorded by hand because AI is still null here, so Tower's conquest handler skips
            // its list bookkeeping for this tower.
            Player.ConqueredSettlements.Add(MyTower.Settlement);
            MyTower.Settlement.Conquer(Player);
            MyTower.Settlement.CurrentCapacity = 10;
            AI = new RTS.DataModel.Player(Color.red.ToString());

            Tower OtherTower =
                settlements.Shuffle()
                .Where(t => t != MyTower)
                .FirstOrDefault();
            // The tower adds itself to the AI's list when conquered, now that both players exist.
            OtherTower.Settlement.Conquer(AI);
            OtherTower.Settlement.CurrentCapacity = 10;


            players.Add(Player, humans);
            players.Add(AI, orcs);
        }

        public PooleableBehaviour GetPooleableBehaviour(IPlayer player)
        {
            // Only the player and AI are keys; any other owner, Neutral included, makes the lookup
            // throw KeyNotFoundException.
            return players[player];
        }

        // Update is called once per frame
        void Update()
        {
            int enemyTowers = settlements.Count(t => t.Settlement.Owner == AI);
            int myTowers = settlements.Count(t => t.Settlement.Owner == Player);

            // The win check runs first, so if both counts are zero in one frame the win scene
            // loads.
            if (enemyTowers == 0)
            {
                LoadYouWin();
            } else if(myTowers == 0)
            {
                LoadGameOver();
            }
        }
        /// <summary>
        /// ContextMenu lets each scene load be triggered from the component's menu in the editor.
        /// </summary>
        [ContextMenu("GameOver")]
        private void LoadGameOver()
        {
            SceneManager.LoadScene(2);
        }
        [ContextMenu("YouWin")]
        private void LoadYouWin()
        {
            SceneManager.LoadScene(3);
        }
    }
}
