namespace SiteAPI.Json
{
    /// <summary>
    /// JSON實體註記：實作此介面的物件以其Properties輸出為JSON物件
    /// </summary>
    public interface IJsonEntity
    {
    }
}
