/*
 * Region entity whose Territories collection keeps each territory's Region reference pointing back
 * at it. The collection is created lazily as a FixupCollection with a change handler. Additions
 * set the territory's Region to this region, and removals clear it only if it still points here.
 */
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Entities
{
    public class Region
    {
        public Region()
        {
        }

        public virtual int RegionID { get; set; }
        public virtual string RegionDescription { get; set; }

        public virtual ICollection<Territories> Territories
        {
            get
            {
                // The handler is attached at creation, so territories added through the getter are
                // linked.
                if (_territories == null)
                {
                    var newCollection = new FixupCollection<Territories>();
                    newCollection.CollectionChanged += FixupTerritories;
                    _territories = newCollection;
                }
                return _territories;
            }
            set
            {
                if (!object.ReferenceEquals(_territories, value))
                {
                    // Only FixupCollection instances get the handler moved; territories already in
                    // either collection keep their Region reference.
                    var previousValue = _territories as FixupCollection<Territories>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupTerritories;
                    }
                    _territories = value;
                    var newValue = value as FixupCollection<Territories>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixupTerritories;
                    }
                }
            }
        }

        private void FixupTerritories(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Territories item in e.NewItems)
                {
                    item.Region = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Territories item in e.OldItems)
                {
                    // A territory already reassigned to another region keeps that region when it
                    // leaves this collection.
                    if (object.ReferenceEquals(item.Region, this))
                    {
                        item.Region = null;
                    }
                }
            }
        }

        private ICollection<Territories> _territories;
    }
}
