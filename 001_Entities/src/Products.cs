/*
 * Lazily creates the product's Order_Details collection as a FixupCollection whose change handler
 * keeps every held order line's Products link pointing at this product. Adding a line sets its
 * link. Removing a line resets the link to null, but only while the line still points here, so a
 * line that has moved to another product keeps the new one. Assigning a different collection
 * detaches the handler from the old collection and attaches it to the new one, if that one is a
 * FixupCollection.
 */
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Entities
{
    public class Products
    {
        public virtual int ProductID { get; set; }

        public virtual ICollection<Order_Details> Order_Details
        {
            get
            {
                if (_order_Details == null)
                {
                    var newCollection = new FixupCollection<Order_Details>();
                    newCollection.CollectionChanged += FixupOrder_Details;
                    _order_Details = newCollection;
                }
                return _order_Details;
            }
            set
            {
                if (!object.ReferenceEquals(_order_Details, value))
                {
                    var previousValue = _order_Details as FixupCollection<Order_Details>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupOrder_Details;
                    }
                    _order_Details = value;
                    var newValue = value as FixupCollection<Order_Details>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixupOrder_Details;
                    }
                }
            }
        }

        private void FixupOrder_Details(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Order_Details item in e.NewItems)
                {
                    item.Products = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Order_Details item in e.OldItems)
                {
                    // The reference check lets a line that now belongs to another product leave
                    // this list without losing that product.
                    if (object.ReferenceEquals(item.Products, this))
                    {
                        item.Products = null;
                    }
                }
            }
        }

        private ICollection<Order_Details> _order_Details;
    }
}
