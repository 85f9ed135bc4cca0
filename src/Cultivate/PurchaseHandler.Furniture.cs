/*
 * Buys furniture categories and single pieces for the decorate screen. It takes coins or keys
 * through PayFurniture, records the bought id in DataBase, then raises a success event. A category
 * is bought once, while a piece already owned is recorded again at no cost. When a payment fails,
 * the balances and DataBase are left unchanged.
 */
using System;
using Cultivate;

// The decorate half: categories and furniture are paid by their DataType.
public partial class PurchaseHandler
{
    public event Action<DataType, int> OnFurnitureCategoryPurchaseSuccess;
    public event Action<DataType, int, int> OnFurniturePurchaseSuccess;

    public void PurchaseFurnitureCategory(int categoryId)
    {
        FurnitureCategory category = Blackboard.Instance.GetCategory(categoryId);
        DataBase db = DataBase.Instance;
        // An already bought category returns without charging; a short balance also returns with
        // nothing recorded.
        if (db.HasFurnitureCatecogyPurchased(categoryId) || !PayFurniture(category))
        {
            return;
        }
        db.Add(db.data.categories, categoryId);
        if (OnFurnitureCategoryPurchaseSuccess != null)
        {
            // Listeners get the category's own data type, telling them what was paid.
            OnFurnitureCategoryPurchaseSuccess(category.dataType, categoryId);
        }
    }

    // A piece bought before is placed again for free.
    public void PurchaseFurniture(int categoryId, int furnitureId)
    {
        Furniture furniture = Blackboard.Instance.GetCategory(categoryId).furnitures.Find(f => f.id == furnitureId);
        DataBase db = DataBase.Instance;
        // Ownership is checked before payment, so buying again a piece already in the list costs
        // nothing and its event reports DataType.Free.
        DataType dataType = db.data.furnitures.Contains(furnitureId) ? DataType.Free : furniture.dataType;
        // A piece whose own type is Free skips payment as well.
        if (dataType != DataType.Free && !PayFurniture(furniture))
        {
            return;
        }
        db.Add(db.data.furnitures, furnitureId);
        if (OnFurniturePurchaseSuccess != null)
        {
            OnFurniturePurchaseSuccess(dataType, categoryId, furnitureId);
        }
    }

    /// <summary>
    /// Charges the price in coins or keys according to the item's type; any other type costs
    /// nothing and succeeds. A balance equal to the price is enough and leaves zero.
    /// </summary>
    private bool PayFurniture(Furniture item)
    {
        GameDataInfo info = GameDataInfo.Instance;
        if (item.dataType == DataType.Coin)
        {
            if (info.amountOfCoins < item.price)
            {
                return false;
            }
            info.amountOfCoins -= item.price;
        }
        else if (item.dataType == DataType.Key)
        {
            if (info.amountOfKeys < item.price)
            {
                return false;
            }
            info.amountOfKeys -= item.price;
        }
        // A free item adds no dirty mark of its own, so it causes no write here.
        info.SaveIfDirty();
        return true;
    }
}
