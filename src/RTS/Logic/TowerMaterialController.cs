/*
 * Paints every renderer under the tower with the neutral material at Start, then repaints them on
 * each conquest: neutral for Player.Neutral, the AI material for the AI, and the player material
 * for any other owner.
 */
using RTS.DataModel;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RTS.Logic
{
    public class TowerMaterialController : MonoBehaviour
    {
        [SerializeField]
        private Tower tower;
        [SerializeField]
        private Material playerMaterial;
        [SerializeField]
        private Material aiMaterial;
        [SerializeField]
        private Material neutralMaterial;

        List<Renderer> renderers;

        // Start is called before the first frame update
        void Start()
        {
            tower.Settlement.OnConquered += Settlement_OnConquered;

            // Renderers are collected once, so ones added to the tower later are not repainted.
            renderers = tower.GetComponentsInChildren<Renderer>().ToList();
            renderers.ForEach(renderer => renderer.material = neutralMaterial);
        }

        private void Settlement_OnConquered(IPlayer obj)
        {
            renderers.ForEach(renderer =>
            renderer.material =
            (obj == Player.Neutral) ? neutralMaterial :
            (obj == tower.GameManager.AI ? aiMaterial : playerMaterial));
        }
    }
}
