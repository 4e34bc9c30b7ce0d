/*
 * Copies one ProductMaster row into the view and writes the view's fields back, with the view's
 * ProductId choosing between insert and update. The constructor reads the database only on a first
 * load, so on later requests the view keeps what the user entered. Save reads every field from the
 * view at the moment it is called.
 */
using System;
using System.Data;
using AlravanMVP.View;
using MVPClassLib.DataAccess;

namespace AlravanMVP.Presenters
{
    public class ProductDetailsPresenter
    {
        private readonly IProductDetailsView _view;
        private readonly DataAccess _db;

        /// <summary>On the first load of an existing product (ProductId not 0) the view is filled from the database.</summary>
        public ProductDetailsPresenter(IProductDetailsView view, DataAccess db, bool firstLoad)
        {
            _view = view;
            _db = db;
            // ProductId 0 stands for a product not yet saved, so there is no row to read.
            if (firstLoad && _view.ProductId != 0)
            {
                Load();
            }
        }

        private void Load()
        {
            DataTable dt = _db.GetDataTable("SELECT * FROM ProductMaster WHERE ProductId=@p0", _view.ProductId);
            // An id with no row leaves every view field as it was.
            if (dt.Rows.Count == 0)
            {
                return;
            }
            DataRow row = dt.Rows[0];
            _view.Product = row["Product"].ToString();
            _view.ProductCode = row["ProductCode"].ToString();
            // These four columns must hold values, because Convert.ToInt32 and Convert.ToBoolean
            // throw on DBNull, while the string columns turn DBNull into an empty string through
            // ToString.
            _view.ParentId = Convert.ToInt32(row["ParentID"]);
            _view.IsFastMovers = Convert.ToBoolean(row["IsFastMovers"]);
            _view.HasChild = Convert.ToBoolean(row["HasChild"]);
            _view.HasSize = Convert.ToBoolean(row["HasSize"]);
            _view.Description = row["Description"].ToString();
            _view.Uses = row["Uses"].ToString();
            _view.Features = row["Features"].ToString();
            _view.OptionalFeatures = row["OptionalFeatures"].ToString();
            _view.productMainImage = row["ProductMainImage"].ToString();
        }

        /// <summary>
        /// ProductId 0 inserts the product and hands it the features and sizes that were saved under
        /// ProductID 0 while it was new; any other id updates that product.
        /// </summary>
        public void Save()
        {
            // The order matches @p0 to @p11; ProductId as @p11 is used only by the update.
            object[] values = { _view.Product, _view.ProductCode, _view.ParentId, _view.IsFastMovers, _view.HasChild, _view.HasSize,
                _view.Description, _view.Uses, _view.Features, _view.OptionalFeatures, _view.productMainImage, _view.ProductId };
            if (_view.ProductId == 0)
            {
                // The three statements run as one command on one connection, so LAST_INSERT_ID()
                // in both updates gives the id of the product just inserted, and the features and
                // sizes stored under 0 move to it.
                _db.ExecuteNonQuery("INSERT INTO ProductMaster (Product, ProductCode, ParentID, IsFastMovers, HasChild, HasSize, Description, Uses, Features, OptionalFeatures, ProductMainImage) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10); " +
                    "UPDATE ProductFeatureMaster SET ProductID=LAST_INSERT_ID() WHERE ProductID=0; " +
                    "UPDATE ProductHasSizes SET MasterProductID=LAST_INSERT_ID() WHERE MasterProductID=0", values);
            }
            else
            {
                // Only the master row changes; the features and sizes of an existing product are
                // left alone.
                _db.ExecuteNonQuery("UPDATE ProductMaster SET Product=@p0, ProductCode=@p1, ParentID=@p2, IsFastMovers=@p3, HasChild=@p4, HasSize=@p5, " +
                    "Description=@p6, Uses=@p7, Features=@p8, OptionalFeatures=@p9, ProductMainImage=@p10 WHERE ProductId=@p11", values);
            }
        }
    }
}
