using System;
using UnityEngine;

namespace Cultivate
{
    // Its child is named after the placed furniture, none while empty.
    public class FurnitureModel : MonoBehaviour
    {
        public static event Action<int> OnFurnitureModelClick;

        public int categoryId;
        private GameObject piece;

        private void Update()
        {
            int placed = DataBase.Instance.GetPlaced(categoryId);
            string name = "Furniture_" + placed;
            if (piece != null ? piece.name == name : placed == 0)
            {
                return;
            }
            Destroy(piece);
            piece = new GameObject(name);
            piece.transform.SetParent(transform);
        }

        // Only a bought category has something to tap.
        private void OnClick()
        {
            if (OnFurnitureModelClick != null && DataBase.Instance.HasFurnitureCatecogyPurchased(categoryId))
            {
                OnFurnitureModelClick(categoryId);
            }
        }
    }
}
