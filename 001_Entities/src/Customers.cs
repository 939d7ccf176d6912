/*
 * Keeps both relationship sides of a customer consistent in memory. The Orders and
 * CustomerDemographics collections are created on first read as FixupCollection instances, and
 * their CollectionChanged events run the matching Fixup handler. Adding an order points that order
 * back at this customer, and removing it clears that link. Adding or removing a demographic
 * mirrors the change into that demographic's own Customers collection. The handlers are attached
 * only to FixupCollection instances, so a collection of another type assigned through a setter
 * changes with no back-link upkeep.
 */
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Entities
{
    public class Customers
    {
        public virtual string CustomerID { get; set; }

        /// <summary>
        /// Created lazily, so reading Orders never gives null: even after null is assigned through
        /// the setter, the next read builds a fresh collection.
        /// </summary>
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
                // The handler moves from the old collection to the new one, so the replaced
                // collection no longer changes this customer's orders.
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

        public virtual ICollection<CustomerDemographics> CustomerDemographics
        {
            get
            {
                if (_customerDemographics == null)
                {
                    var newCollection = new FixupCollection<CustomerDemographics>();
                    newCollection.CollectionChanged += FixupCustomerDemographics;
                    _customerDemographics = newCollection;
                }
                return _customerDemographics;
            }
            set
            {
                if (!object.ReferenceEquals(_customerDemographics, value))
                {
                    var previousValue = _customerDemographics as FixupCollection<CustomerDemographics>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupCustomerDemographics;
                    }
                    _customerDemographics = value;
                    var newValue = value as FixupCollection<CustomerDemographics>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixupCustomerDemographics;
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
                    item.Customers = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Orders item in e.OldItems)
                {
                    // Clears only an order that still points here, so an order already moved to
                    // another customer keeps its new link.
                    if (object.ReferenceEquals(item.Customers, this))
                    {
                        item.Customers = null;
                    }
                }
            }
        }

        private void FixupCustomerDemographics(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CustomerDemographics item in e.NewItems)
                {
                    // The Contains checks stop a mirrored add or remove from being done twice,
                    // since the demographic's collection mirrors its own changes back into this
                    // one, as EntityTests checks.
                    if (!item.Customers.Contains(this))
                    {
                        item.Customers.Add(this);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (CustomerDemographics item in e.OldItems)
                {
                    if (item.Customers.Contains(this))
                    {
                        item.Customers.Remove(this);
                    }
                }
            }
        }

        private ICollection<Orders> _orders;
        private ICollection<CustomerDemographics> _customerDemographics;
    }
}
