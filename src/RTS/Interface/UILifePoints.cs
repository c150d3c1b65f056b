/*
 * Shows a tower's unit count as current/max, refreshed by the settlement's capacity event, and
 * hides the label whenever the tower is not playing.
 */
using RTS.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace RTS.Interface
{
    public class UILifePoints : MonoBehaviour
    {
        [SerializeField]
        private Tower tower;

        [SerializeField]
        private Text text;

        void Start()
        {
            tower.Settlement.OnCurrentCapacityChanged += Settlement_OnCurrentCapacityChanged;
            // Set once here because the event only fires on later changes.
            text.text = string.Format("{0}/{1}", tower.Settlement.CurrentCapacity, tower.Settlement.MaxCapacity);

        }

        private void Settlement_OnCurrentCapacityChanged(int count)
        {
            text.text = string.Format("{0}/{1}", count, tower.Settlement.MaxCapacity);

        }

        void Update()
        {
            text.gameObject.SetActive(tower.IsPlaying);
        }
    }

}
