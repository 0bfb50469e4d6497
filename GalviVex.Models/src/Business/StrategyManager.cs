/*
 * Stores named strategy records and caches them by name in a global SiteCache table. GetStrategy
 * reads through the cache and loads from the database on a miss. SetStrategy inserts or updates,
 * then drops the cached entry so that the next read reloads it. The Shop variants fix the name to
 * "Shop" and wrap the record in a ShopStrategy, which ShareFileManager consults for allowed upload
 * extensions.
 */
using IBatisNet.DataMapper;
using Castle.Services.Transaction;
using Castle.Facilities.IBatisNetIntegration;
using GalviVex.Models.Model;
using SiteAPI.Model;
using SiteAPI;

namespace GalviVex.Models.Business
{
    public class StrategyManager
    {
        private static readonly string StrategyByNameKey = "Name-{0}";
        private static readonly string StrategyTableKey = SiteGlobalKey.Global("StrategyCacheTable");

        private SqlMapper _mapper;
        public StrategyManager(SqlMapper mapper)
        {
            this._mapper = mapper;
        }

        public StrategyBase GetStrategy(string name)
        {
            string key=string.Format(StrategyByNameKey,name);
            StrategyBase s = SiteCache.GetByTable(StrategyTableKey, key) as StrategyBase;
            if (s == null)
            {
                s=_mapper.QueryForObject("GetStrategy",name) as StrategyBase;
                // A missing strategy is not cached, so every lookup of an unknown name reaches the
                // database.
                if (s != null)
                {
                    SiteCache.SetByTable(StrategyTableKey, key, s);
                }
            }
            return s;
        }

        public void SetStrategy(StrategyBase strategy)
        {
            // Existence is checked through GetStrategy, which may cache the old record; the
            // RemoveByTable call below discards that entry.
            StrategyBase s = GetStrategy(strategy.StrategyName);
            if (s!= null)
            {
                _mapper.Update("UpdateStrategy", strategy);                
            }
            else
            {
                _mapper.Insert("InsertStrategy", strategy);
            }
            string key = string.Format(StrategyByNameKey, strategy.StrategyName);
            SiteCache.RemoveByTable(StrategyTableKey, key);
        }

        public ShopStrategy GetShopStrategy()
        {
            StrategyBase s = GetStrategy("Shop");
            if (s!= null)
            {
                return new ShopStrategy(s);
            }
            else
            {
                // With no stored "Shop" record a default ShopStrategy is returned, so callers
                // never receive null.
                return new ShopStrategy();
            }
        }
        public void SetShopStrategy(ShopStrategy strategy)
        {
            strategy.StrategyName = "Shop";
            SetStrategy(strategy);
        }
    }
}
