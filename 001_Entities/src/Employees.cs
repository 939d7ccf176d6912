/*
 * Lazily creates the employee's Orders collection as a FixupCollection and keeps each order's
 * Employees link pointing at the collection that holds it. Added orders are set to this employee,
 * and removed orders are reset to null only if they still point here. Assigning a new collection
 * moves the change handler onto it, and a collection that is not a FixupCollection gets no
 * handler.
 */
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Entities
{
    public class Employees
    {
        public virtual int EmployeeID { get; set; }

        public virtual ICollection<Orders> Orders
        {
            get
            {
                if (_orders == null)
                {
                    var newCollection = new FixupCollection<Orders>();
                    newCollection.CollectionChanged += FixupOrders;
                    _orders = newCollection;
                }
                return _orders;
            }
            set
            {
                if (!object.ReferenceEquals(_orders, value))
                {
                    var previousValue = _orders as FixupCollection<Orders>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupOrders;
                    }
                    _orders = value;
                    var newValue = value as FixupCollection<Orders>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixupOrders;
                    }
                }
            }
        }

        private void FixupOrders(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Orders item in e.NewItems)
                {
                    item.Employees = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Orders item in e.OldItems)
                {
                    // An order that another employee has already taken over keeps its link, so
                    // removal from this list cannot undo that move.
                    if (object.ReferenceEquals(item.Employees, this))
                    {
                        item.Employees = null;
                    }
                }
            }
        }

        private ICollection<Orders> _orders;
    }
}
