/*
 * Shows a tower's selection by scale: it grows to 110% of its starting scale when selected,
 * shrinks back when deselected, and shakes when units are released.
 */
using DG.Tweening;
using UnityEngine;

namespace RTS.Logic
{
    public class TowerSelectionController : MonoBehaviour
    {

        [SerializeField]
        private Tower tower;

        private Vector3 currentScale;

        // Start is called before the first frame update
        void Start()
        {
            tower.Settlement.OnSelected += Settlement_OnSelected;
            tower.Settlement.OnDeselected += Settlement_OnDeselected;
            tower.Settlement.OnMinionsReleased += Settlement_OnMinionsReleased;
            // Captured once in Start, so repeated selection never compounds the scale.
            currentScale = transform.localScale;
        }

        private void Settlement_OnMinionsReleased(int obj)
        {
            // Deselecting when the shake ends clears the attack group after each release and
            // triggers the shrink.
            transform.DOShakeScale(0.5f, 1, 10).OnComplete(() =>
            {
                tower.Settlement.Selected = false;
            }) ;
        }

        private void Settlement_OnDeselected()
        {
            transform.DOScale(currentScale, 0.25f);
        }

        private void Settlement_OnSelected()
        {
            transform.DOScale(currentScale * 1.1f, 0.25f);

        }
    }
}
