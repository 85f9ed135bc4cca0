/*
 * Holds state shared across the decoration UI in one instance, created on first use. It keeps the
 * isAnimating flag that the decoration screen's tweens set and clear, two string constants, and a
 * table of furniture-category UI elements keyed by CategoryID.
 */
using System.Collections.Generic;

namespace Cultivate
{
    public class UIDecorateSystem
    {
        #region 属性

        /// <summary>
        /// Created on first access and then kept for the rest of the process.
        /// </summary>
        public static UIDecorateSystem Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIDecorateSystem();
                }
                return _instance;
            }
        }

        #endregion

        #region 字段
        /// <summary>
        /// Set while the decoration screen's tweens or guide steps run.
        /// </summary>
        public bool isAnimating = false;
        public const string coin = "jinbi";
        public const string star = "diamond";
        private static UIDecorateSystem _instance;

        public Dictionary<int, UIFurnitureCategory> UIFurnitureCategories = new Dictionary<int, UIFurnitureCategory>();

        /// <summary>
        /// The first element registered for a CategoryID wins; later ones with the same id are
        /// ignored instead of making Dictionary.Add throw.
        /// </summary>
        public void Add(UIFurnitureCategory UIFurnitureCategory)
        {
            if (UIFurnitureCategories.ContainsKey(UIFurnitureCategory.CategoryID))
            {
                return;
            }
            UIFurnitureCategories.Add(UIFurnitureCategory.CategoryID, UIFurnitureCategory);
        }
        #endregion
    }
}
