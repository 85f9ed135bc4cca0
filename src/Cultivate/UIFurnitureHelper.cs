/*
 * Fills the furniture panel for one category with a button per piece, each of which buys its piece
 * through PurchaseHandler. On close it may place the category's free piece, then reports through
 * OnFurnitureHelperCancel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cultivate
{
    // The furniture chooser: a button per piece.
    public class UIFurnitureHelper : MonoBehaviour
    {
        public static event Action<int, bool, bool> OnFurnitureHelperCancel;

        [SerializeField]
        private GameObject close;
        private int categoryId;
        private List<GameObject> items = new List<GameObject>();

        private void Awake()
        {
            UIEventListener.Get(close).onClick = Close;
        }

        public void Set(int id)
        {
            categoryId = id;
            // Buttons from the previous category are destroyed before the new set is built.
            items.ForEach(Destroy);
            items.Clear();
            foreach (Furniture furniture in Blackboard.Instance.GetCategory(id).furnitures)
            {
                int furnitureId = furniture.id;
                GameObject item = NGUITools.AddChild(gameObject);
                item.name = "Furniture_" + furnitureId;
                // Each click uses its own furnitureId copy together with the category passed to
                // Set.
                UIEventListener.Get(item).onClick = go => PurchaseHandler.Instance.PurchaseFurniture(id, furnitureId);
                items.Add(item);
            }
        }

        // Closing an empty category keeps its free piece: a free choice.
        private void Close(GameObject go)
        {
            gameObject.SetActive(false);
            // Only the first Free piece counts. It is placed only when nothing in the category is
            // placed yet, and in that case the event carries isFree as true.
            Furniture free = Blackboard.Instance.GetCategory(categoryId).furnitures.Find(f => f.dataType == DataType.Free);
            bool isFree = free != null && !DataBase.Instance.HasFurnitureCatecogyPlaced(categoryId);
            if (isFree)
            {
                DataBase.Instance.Place(categoryId, free.id);
            }
            if (OnFurnitureHelperCancel != null)
            {
                OnFurnitureHelperCancel(categoryId, isFree, true);
            }
        }
    }
}
