/*
 * Holds a customer type's ID and description plus a collection of related Customers, and keeps
 * that link two-sided. Adding or removing a customer in the collection adds or removes this
 * demographic in that customer's own CustomerDemographics collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Entities
{

    public class CustomerDemographics
    {
        public virtual String CustomerTypeID { get; set; }
        public virtual String CustomerDesc { get; set; }

        private ICollection<Customers> _customers;
        public virtual ICollection<Customers> Customers
        {
            get
            {
                if (_customers == null)
                {
                    // Created on first read, so the getter never returns null and the new
                    // collection is already wired for syncing.
                    var newCollection = new FixupCollection<Customers>();
                    newCollection.CollectionChanged += FixupCustomers;
                    _customers = newCollection;
                }
                return _customers;
            }
            set
            {
                if (!ReferenceEquals(_customers, value))
                {
                    // Unhooks the replaced collection so later edits to it no longer touch
                    // customers; only FixupCollection values are hooked, so other collection types
                    // get no syncing.
                    var previousValue = _customers as FixupCollection<Customers>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupCustomers;
                    }
                    _customers = value;
                    var newValue = value as FixupCollection<Customers>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixupCustomers;
                    }
                }
            }
        }

        private void FixupCustomers(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Customers item in e.NewItems)
                {
                    // Skips the add when the link already exists, so the customer never lists this
                    // demographic twice.
                    if (!item.CustomerDemographics.Contains(this))
                    {
                        item.CustomerDemographics.Add(this);
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (Customers item in e.OldItems)
                {
                    // Only removes a link that is present on the customer's side.
                    if (item.CustomerDemographics.Contains(this))
                    {
                        item.CustomerDemographics.Remove(this);
                    }
                }
            }
        }
    }
}
