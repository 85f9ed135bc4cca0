/*
 * A category button that records its category id, registers itself with UIDecorateSystem and
 * reports clicks through a static event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cultivate
{
    public class UIFurnitureCategory : MonoBehaviour
    {
        public static event Action<UIFurnitureCategory> OnUIFurnitureCategoryClick;

        public int CategoryID;

        public void Init(int categoryId)
        {
            CategoryID = categoryId;
            UIDecorateSystem.Instance.Add(this);
        }

        private void OnDestroy()
        {
            Dictionary<int, UIFurnitureCategory> all = UIDecorateSystem.Instance.UIFurnitureCategories;
            UIFurnitureCategory registered;
            // Removes the entry only if it still points at this button. Destroy is deferred, so
            // when UILowerDecorate rebuilds its list, the new button for the same id registers
            // before the old one is destroyed.
            if (all.TryGetValue(CategoryID, out registered) && registered == this)
            {
                all.Remove(CategoryID);
            }
        }

        private void OnClick()
        {
            if (OnUIFurnitureCategoryClick != null)
            {
                OnUIFurnitureCategoryClick(this);
            }
        }
    }
}
