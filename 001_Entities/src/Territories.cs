/*
 * Keeps a territory's Region reference, its RegionID key and the region's Territories list in
 * agreement. Setting Region moves the territory between lists and copies the region's key. Setting
 * a different RegionID drops a Region that no longer matches.
 */
namespace Entities
{
    public class Territories
    {
        public virtual string TerritoryID { get; set; }

        public virtual int RegionID
        {
            get
            {
                return _regionID;
            }
            set
            {
                if (_regionID != value)
                {
                    // The new key is kept even though the link is dropped. For example, a
                    // territory in region 1 set to RegionID 2 ends with Region null and RegionID
                    // 2.
                    if (Region != null && Region.RegionID != value)
                    {
                        Region = null;
                    }
                    _regionID = value;
                }
            }
        }

        public virtual Region Region
        {
            get
            {
                return _region;
            }
            set
            {
                if (!object.ReferenceEquals(_region, value))
                {
                    var previousValue = _region;
                    _region = value;
                    FixupRegion(previousValue);
                }
            }
        }

        private void FixupRegion(Region previousValue)
        {
            if (previousValue != null && previousValue.Territories.Contains(this))
            {
                previousValue.Territories.Remove(this);
            }

            // Setting Region to null leaves RegionID unchanged.
            if (Region != null)
            {
                if (!Region.Territories.Contains(this))
                {
                    Region.Territories.Add(this);
                }
                if (RegionID != Region.RegionID)
                {
                    RegionID = Region.RegionID;
                }
            }
        }

        private int _regionID;
        private Region _region;
    }
}
