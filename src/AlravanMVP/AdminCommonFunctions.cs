/*
 * Gives the admin pages reads and writes for the product list, each product's features and each
 * product's sizes, all through the shared DataAccess, whose values bind to @p0, @p1, ... in the
 * order passed. Features form two sibling groups per product, split by IsOptional, and sizes form
 * one group per master product. Reads order by SortOrder and then by the key, so rows with equal
 * SortOrder still come back in a fixed order. An insert takes one more than the group's highest
 * SortOrder, and ChangeOrder renumbers a whole group as 0, 1, 2, ... after moving one row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MVPClassLib.DataAccess;

namespace AlravanMVP.General
{
    /// <summary>
    /// The product list and a product's features and sizes. A save with the id -1 adds a row at the
    /// end of its siblings (same product, and for features the same IsOptional); any other id
    /// updates that row.
    /// </summary>
    public class AdminCommonFunctions
    {
        /// <summary>
        /// Each DataAccess call opens and closes its own connection, so no connection or
        /// transaction is held between the calls made here.
        /// </summary>
        private readonly DataAccess _db;

        public AdminCommonFunctions(DataAccess db)
        {
            _db = db;
        }

        public DataTable GetProductsMaster()
        {
            return _db.GetDataTable("SELECT * FROM ProductMaster ORDER BY Product");
        }

        public DataSet GetProductFeatureMaster(int ProductId)
        {
            DataSet ds = new DataSet();
            // The one table holds the features for both IsOptional values together, each ordered
            // by SortOrder and then id.
            ds.Tables.Add(_db.GetDataTable("SELECT * FROM ProductFeatureMaster WHERE ProductID=@p0 ORDER BY SortOrder, ProductFeaturesID", ProductId));
            return ds;
        }

        /// <summary>The sizes of a product; each size row is keyed by its own ProductID column.</summary>
        public DataTable GetHasSizesProducts(int ProductId)
        {
            return _db.GetDataTable("SELECT * FROM ProductHasSizes WHERE MasterProductID=@p0 ORDER BY SortOrder, ProductID", ProductId);
        }

        public void SaveProductFeatureMaster(int ProductFeaturesID, int ProductId, bool IsOptional, string ImagePath, string Description)
        {
            if (ProductFeaturesID == -1)
            {
                // MAX over an empty group is NULL, and the aggregate SELECT still yields exactly
                // one row, so COALESCE gives the first feature SortOrder 0; a group at 0, 1, 2
                // gets 3.
                _db.ExecuteNonQuery("INSERT INTO ProductFeatureMaster (ProductID, IsOptional, ImagePath, Description, SortOrder) " +
                    "SELECT @p0, @p1, @p2, @p3, COALESCE(MAX(SortOrder) + 1, 0) FROM ProductFeatureMaster WHERE ProductID=@p0 AND IsOptional=@p1",
                    ProductId, IsOptional, ImagePath, Description);
            }
            else
            {
                // ProductID, IsOptional and SortOrder are left as they are, so an edited row keeps
                // its group and position, and the ProductId and IsOptional arguments go unused
                // here.
                _db.ExecuteNonQuery("UPDATE ProductFeatureMaster SET ImagePath=@p0, Description=@p1 WHERE ProductFeaturesID=@p2", ImagePath, Description, ProductFeaturesID);
            }
        }

        public void SaveProductFeatureMasterIsOptional(int ProductFeaturesID, int ProductId, bool IsOptional, string ImagePath, string Description)
        {
            SaveProductFeatureMaster(ProductFeaturesID, ProductId, IsOptional, ImagePath, Description);
        }

        public void SaveHasSizeaProducts(int ProductHasSizeID, int ProductId, string Product, string ProductCode, string Size, int Guage, int PackQty, string UsedForImage, string UsedForText, string Feature)
        {
            // One array feeds both statements, so positions must not change: @p0 is the master
            // product and @p9 the size row's own ProductID. The insert ignores @p9, and the update
            // skips @p0 so that a size never changes master.
            object[] values = { ProductId, Product, ProductCode, Size, Guage, PackQty, UsedForImage, UsedForText, Feature, ProductHasSizeID };
            if (ProductHasSizeID == -1)
            {
                _db.ExecuteNonQuery("INSERT INTO ProductHasSizes (MasterProductID, Product, ProductCode, Size, Guage, PackQty, UsedForImage, UsedForText, Feature, SortOrder) " +
                    "SELECT @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, COALESCE(MAX(SortOrder) + 1, 0) FROM ProductHasSizes WHERE MasterProductID=@p0", values);
            }
            else
            {
                _db.ExecuteNonQuery("UPDATE ProductHasSizes SET Product=@p1, ProductCode=@p2, Size=@p3, Guage=@p4, PackQty=@p5, UsedForImage=@p6, UsedForText=@p7, Feature=@p8 WHERE ProductID=@p9", values);
            }
        }

        public void DeleteProductFeaturesID(int ProductFeaturesID)
        {
            // Deletes do not renumber, so a group can have gaps in SortOrder until the next
            // ChangeOrder; inserts still append after the highest value.
            _db.ExecuteNonQuery("DELETE FROM ProductFeatureMaster WHERE ProductFeaturesID=@p0", ProductFeaturesID);
        }

        public void DeleteHasSizesProductById(int ProductHasSizeID)
        {
            // Size rows are keyed by their own ProductID column, so the id is matched there and
            // not against MasterProductID.
            _db.ExecuteNonQuery("DELETE FROM ProductHasSizes WHERE ProductID=@p0", ProductHasSizeID);
        }

        public void ChangeOrderProductFeatureMaster(int ProductFeaturesID, int ProductId, bool IsOptional, int NewOrder)
        {
            // The extra values bind in order to the sibling filter, so ProductId is @p0 and
            // IsOptional is @p1.
            ChangeOrder("ProductFeatureMaster", "ProductFeaturesID", "ProductID=@p0 AND IsOptional=@p1", ProductFeaturesID, NewOrder, ProductId, IsOptional);
        }

        public void ChangeOrderProductHasSizes(int ProductHasSizeID, int ProductId, int NewOrder)
        {
            ChangeOrder("ProductHasSizes", "ProductID", "MasterProductID=@p0", ProductHasSizeID, NewOrder, ProductId);
        }

        /// <summary>Moves the row to the 0-based position NewOrder among its siblings, and numbers them all again.</summary>
        private void ChangeOrder(string table, string key, string siblings, int id, int NewOrder, params object[] values)
        {
            List<int> ids = new List<int>();
            foreach (DataRow row in _db.GetDataTable("SELECT " + key + " FROM " + table + " WHERE " + siblings + " ORDER BY SortOrder, " + key, values).Rows)
            {
                ids.Add(Convert.ToInt32(row[0]));
            }
            // Example: ids [5, 8, 9] with id 9 and NewOrder 0 become [5, 8] and then [9, 5, 8].
            // NewOrder must lie between 0 and the count left after removal, or Insert throws
            // ArgumentOutOfRangeException.
            ids.Remove(id);
            ids.Insert(NewOrder, id);
            // Every sibling is written, not just the moved one, so any gaps or ties in SortOrder
            // are gone afterwards.
            for (int i = 0; i < ids.Count; i++)
            {
                _db.ExecuteNonQuery("UPDATE " + table + " SET SortOrder=@p0 WHERE " + key + "=@p1", i, ids[i]);
            }
        }
    }
}
