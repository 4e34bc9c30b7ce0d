namespace AlravanMVP.View
{
    /// <summary>The master page's buttons, answered by the page that it holds.</summary>
    public interface IButtonEvents
    {
        bool AddButtonClicked();
        bool EditButtonClicked();
        bool DeleteButtonClicked();
        bool SaveButtonClicked();
        bool CancelButtonClicked();
    }

    /// <summary>The product's fields, as the presenter reads and fills them.</summary>
    public interface IView
    {
        int ProductId { get; }
        string Product { get; set; }
        string ProductCode { get; set; }
        int ParentId { get; set; }
        bool IsFastMovers { get; set; }
        bool HasChild { get; set; }
        bool HasSize { get; set; }
        string Description { get; set; }
        string Uses { get; set; }
        string Features { get; set; }
        string OptionalFeatures { get; set; }
        string productMainImage { get; set; }
    }

    public interface IProductDetailsView : IButtonEvents, IView
    {
    }
}
