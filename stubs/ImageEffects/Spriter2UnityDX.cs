// Stand-in for Spriter2UnityDX's Spriter2UnityDX.EntityRenderer: keeps the sorting order and passes it to the sprites below it.
using UnityEngine;

namespace Spriter2UnityDX
{
    public class EntityRenderer : MonoBehaviour
    {
        int sortingOrder;

        public int SortingOrder
        {
            get => sortingOrder;
            set
            {
                sortingOrder = value;
                foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>(true)) r.sortingOrder = value;
            }
        }
    }
}
